/*
 * Draws a SerializedProperty that GetFieldSource supplies, together with its children, and hands
 * it to SetFieldSource after the user edits it. Value keeps nothing of its own between frames,
 * because each Display call fetches it again from the get source before drawing. The edit is
 * wrapped in a change check, so the set source is called only on frames where something changed.
 * Absolute placement draws into rect() and shows a placeholder while dragging, while automatic
 * layout passes the layout options on.
 */
using System;
using UnityEngine;
using UnityEditor;

namespace CyraVia.SoldeVik
{
	[Serializable]
	[ElementInformation(typeof(GUIPropertyField), "GUIPropertyField", "valleMex", ElementGroups.GroupTypes.EDITOR_GUI)]
    public class GUIPropertyField : XGUIElement, IGUIItem
    {
		/// <summary>
		/// Any value assigned here from outside lasts only until the next Display, which overwrites
		/// it from GetFieldSource.
		/// </summary>
		public SerializedProperty Value = null;
		/// <summary>
		/// While this is null, the element draws nothing at all.
		/// </summary>
		public DataSource GetFieldSource;
		/// <summary>
		/// While this is null, edits still reach the property but are not forwarded anywhere.
		/// </summary>
		public DataSource SetFieldSource;
		
		protected static string _elementName = "Property Field";
		protected static  bool _AllowChildren = false;
		protected static  bool _UsesGUIContent = false;
		protected static  bool _canUseAbsolutePosition = true;
		protected static  ElementGroups.GroupTypes _elementGroup = ElementGroups.GroupTypes.EDITOR_GUI;
		protected static  bool _RequiresAbsolutePosition = false;
		protected static  bool _RequiresAutoPosition = false;
		protected static  bool _UsesStyle = false;
		protected static  bool _UsesGUIColors = true;
		protected static  bool _UsesCustomSettings = true;
		protected static  bool _UsesLayoutOptions = true;
		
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
		
		/// <summary>
		/// No fields are created, so both sources start null and nothing is drawn until
		/// GetFieldSource is set.
		/// </summary>
		public GUIPropertyField ()
		{

		}


		// display the editor settings
		public override void OnInspector()
		{
		}

		public override void Display(bool showDraggable = false)
		{
			if (!Enabled) return;
			// Without a get source there is no property to show, so nothing is drawn.
			if (GetFieldSource == null) return;

			// Fetching again each frame makes the field follow whatever property the source
			// currently supplies.
			Value = GetFieldSource.GetValue<SerializedProperty>(null);

			EditorGUI.BeginChangeCheck();

			if (PositionType == XGUI.ElementPositionType.Specify)
			{
				if (showDraggable)
				{
					GUI.Box( rect(), "Property Field" );
				}
				else
				{
					// Passing true also draws the property's children.
					EditorGUI.PropertyField(rect(), Value, true);
				}
			}
			else
			{
				// Layout options apply only here, because absolute placement sizes the field with
				// rect().
				EditorGUILayout.PropertyField(Value, true, getLayoutOptions());
			}

			// The property is handed to SetFieldSource only after a user edit in this frame.
			if (EditorGUI.EndChangeCheck())
				if (SetFieldSource != null) SetFieldSource.SetValue(Value);

			// The early returns above skip this call, so handlers do not run while the element is
			// disabled or has no get source.
			checkEvents();
		}
    }
	
}
