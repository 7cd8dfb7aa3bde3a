/*
 * Draws an editor popup over the Values labels and stores the chosen position in the list in
 * SelectedID. It draws either into an absolute rect() or through automatic layout, and shows a
 * placeholder box while the designer is dragging. The static flags tell the host which settings
 * apply: a style and GUI colours are used, while children and layout options are not. Display
 * writes the returned index back on every frame and then runs checkEvents.
 */
using UnityEngine;
using UnityEditor;

namespace CyraVia.SoldeVik
{
	[ElementInformation(typeof(GUIPopup), "GUIPopup", "valleMex", ElementGroups.GroupTypes.EDITOR_GUI)]
    public class GUIPopup : XGUIElement, IGUIItem
    {
		/// <summary>
		/// SelectedID is a position in Values, so 0 picks the first label and 2 picks the third.
		/// </summary>
		public DataField<int> SelectedID;
		/// <summary>
		/// Labels are listed in array order, so reordering or shortening Values changes which label
		/// a stored SelectedID points at.
		/// </summary>
		public DataField<string[]> Values;

		protected static string _elementName = "Popup Menu";
		protected static  bool _AllowChildren = false;
		protected static  bool _UsesGUIContent = false;
		protected static  bool _canUseAbsolutePosition = true;
		protected static  ElementGroups.GroupTypes _elementGroup = ElementGroups.GroupTypes.EDITOR_GUI;
		protected static  bool _RequiresAbsolutePosition = false;
		protected static  bool _RequiresAutoPosition = false;
		protected static  bool _UsesStyle = true;
		protected static  bool _UsesGUIColors = true;
		protected static  bool _UsesCustomSettings = true;
		/// <summary>
		/// Layout options are reported as unused, and the layout branch passes none to
		/// EditorGUILayout.Popup.
		/// </summary>
		protected static  bool _UsesLayoutOptions = false;

		public override string ElementName
		{
			get {
			return _elementName;
			}
		}
		public override bool AllowChildren
		{
			get {
			return _AllowChildren;
			}
		}
		public override bool UsesGUIContent
		{
			get {
			return _UsesGUIContent;
			}
		}
		public override bool canUseAbsolutePosition
		{
			get {
			return _canUseAbsolutePosition;
			}
		}
		public override ElementGroups.GroupTypes ElementGroup
		{
			get {
			return _elementGroup;
			}
		}
		public override bool RequiresAbsolutePosition
		{
			get {
			return _RequiresAbsolutePosition;
			}
		}
		public override bool RequiresAutoPosition
		{
			get {
			return _RequiresAutoPosition;
			}
		}
		public override bool UsesStyle
		{
			get {
			return _UsesStyle;
			}
		}
		public override bool UsesGUIColors
		{
			get {
			return _UsesGUIColors;
			}
		}
		public override bool UsesCustomSettings
		{
			get {
			return _UsesCustomSettings;
			}
		}
		public override bool UsesLayoutOptions
		{
			get {
			return _UsesLayoutOptions;
			}
		}

		public GUIPopup ()
		{
			// -1 selects no entry.
			SelectedID = new DataField<int>(this, "SelectedID", -1);
			// The list starts empty, so there is nothing to choose until Values is filled.
			Values = new DataField<string[]>(this, "Values", new string[] {});
		}

		public override void Display(bool showDraggable = false)
		{
			// A disabled popup draws nothing and keeps its selection.
			if (!Enabled) return;

			// Specify mode draws into rect(), and every other position type falls through to
			// automatic layout.
			if (this.PositionType == XGUI.ElementPositionType.Specify)
			{
				if (showDraggable)
				{
					// In drag mode a placeholder is drawn and the selection is untouched.
					GUI.Box( rect(), "Popup Field" );
				}
				else
				{
					// An empty style name uses the default popup style.
					if(string.IsNullOrEmpty(MyStyleName))
						SelectedID.Value = EditorGUI.Popup(rect(), SelectedID.Value, Values.Value);
					else
						SelectedID.Value = EditorGUI.Popup(rect(), SelectedID.Value, Values.Value, getStyle());
				}
			}
			else
			{
				if(string.IsNullOrEmpty(MyStyleName))
					SelectedID.Value = EditorGUILayout.Popup(SelectedID.Value, Values.Value);
				else
					SelectedID.Value = EditorGUILayout.Popup(SelectedID.Value, Values.Value, getStyle());
			}
			// Handlers run after the new index has been stored.
			checkEvents();
		}
	}
	
}
