/*
 * Draws a Rect editor element with x, y, width and height boxes that edit Value. Display skips
 * drawing when disabled. It uses the fixed-rect form when PositionType is Specify and the layout
 * form with getLayoutOptions otherwise, and writes the result back every frame before checkEvents.
 * The default data-source overrides bind Value to a get or set source.
 */
using System;
using UnityEngine;
using UnityEditor;

namespace CyraVia.SoldeVik
{
	[Serializable]
	[ElementInformation(typeof(GUIRectField), "GUIRectField", "valleMex", ElementGroups.GroupTypes.EDITOR_GUI)]
    public class GUIRectField : XGUIElement, IGUIItem
    {
		public DataField<Rect> Value;
		
		
		protected static string _elementName = "Rect Field";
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
		
		public GUIRectField ()
		{
			// Defaults to Rect.zero: position 0,0 with zero width and height.
			Value = new DataField<Rect>(this, "Value", Rect.zero);
		}
		
		// display the editor drawer
		public override void Display(bool showDraggable = false)
		{
			if (!Enabled) return;

			if (this.PositionType == XGUI.ElementPositionType.Specify)
			{
				// There is no showDraggable check here, so the editable field is drawn even during
				// a designer drag.
				Value.Value = EditorGUI.RectField(rect(), Value.Value);
			}
			else
			{
				// Layout options size the field only here; in the Specify branch rect() fixes its
				// size.
				Value.Value = EditorGUILayout.RectField(Value.Value, getLayoutOptions());
			}
			checkEvents();
		}

		// over-ride the default get source to help minimize confusion
		public override void SetDefaultGetSource(DataSource dataSource)
		{
			// Routes reads of Value through the source and marks the field as source-driven.
			Value.DataSource_Get = dataSource;
			Value.UseGet = true;
			Value.Source = SourceType.DataSource;
		}
		
		// over-ride the default set source to help minimize confusion
		public override void SetDefaultSetSource(DataSource dataSource)
		{
			// Routes writes of Value to the given source and marks it source-driven, as the get
			// override does for reads.
			Value.DataSource_Set = dataSource;
			Value.UseSet = true;
			Value.Source = SourceType.DataSource;
		}
    }
	
}
