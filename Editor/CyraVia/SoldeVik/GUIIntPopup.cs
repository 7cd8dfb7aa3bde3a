/*
 * Draws an integer popup element for the editor GUI builder and keeps the chosen option value in
 * SelectedID. Values supplies the labels and OptionValues the integers returned for them, matched
 * by index. Display picks a fixed-rect or an auto-layout draw from PositionType, and the default
 * or a named style from MyStyleName. It then calls checkEvents after drawing.
 */
using UnityEngine;
using UnityEditor;

namespace CyraVia.SoldeVik
{
    [ElementInformation(typeof(GUIIntPopup), "GUIIntPopup", "valleMex", ElementGroups.GroupTypes.EDITOR_GUI)]
    public class GUIIntPopup : XGUIElement, IGUIItem
    {
		/// <summary>
		/// Holds the OptionValues entry of the last picked label, not an index into Values. The
		/// default of -1 matches none of the default OptionValues.
		/// </summary>
		public DataField<int> SelectedID;
		public DataField<string[]> Values;
		/// <summary>
		/// Parallel to Values: entry i is what IntPopup returns when label i is picked, so with the
		/// defaults picking "2" stores 1.
		/// </summary>
		public DataField<int[]> OptionValues;

		protected static string _elementName = "Int Popup";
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
		/// Layout options are off for this element, and neither IntPopup layout call below passes
		/// any.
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

		public GUIIntPopup()
		{
			SelectedID = new DataField<int>(this, "SelectedID", -1);
			Values = new DataField<string[]>(this, "Values", new string[] {"1","2","3"});
			OptionValues = new DataField<int[]>(this, "OptionValues", new int[] { 0,1,2 });
		}

		public override void Display(bool showDraggable = false)
		{
			if (this.PositionType == XGUI.ElementPositionType.Specify)
			{
				// During a designer drag only a labelled box is drawn, so SelectedID keeps its
				// value that frame.
				if (showDraggable)
				{
					GUI.Box( rect(), "Popup Field" );
				}
				else
				{
					// An empty style name falls back to the editor's default popup style;
					// otherwise getStyle supplies the named one.
					if(string.IsNullOrEmpty(MyStyleName))
						SelectedID.Value = EditorGUI.IntPopup(rect(), SelectedID.Value, Values.Value, OptionValues.Value);
					else
						SelectedID.Value = EditorGUI.IntPopup(rect(), SelectedID.Value, Values.Value, OptionValues.Value, getStyle());
				}
			}
			else
			{
				// In the auto-positioned branch GUILayout reserves the space, and showDraggable
				// has no effect here.
				if(string.IsNullOrEmpty(MyStyleName))
					SelectedID.Value = EditorGUILayout.IntPopup(SelectedID.Value, Values.Value, OptionValues.Value);
				else
					SelectedID.Value = EditorGUILayout.IntPopup(SelectedID.Value, Values.Value, OptionValues.Value, getStyle());
			}
			checkEvents();
		}
	}
	
}
