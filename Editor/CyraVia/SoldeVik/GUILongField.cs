/*
 * Draws a 64-bit integer input element that edits Value. Display returns when disabled. It then
 * picks a fixed-rect or auto-layout draw from PositionType and a default or named style from
 * MyStyleName, and writes the entered number back into Value. During a designer drag only a
 * labelled box is drawn. checkEvents runs after every enabled draw, and the default data-source
 * overrides bind Value.
 */
using System;
using UnityEngine;
using UnityEditor;

namespace CyraVia.SoldeVik
{
	[Serializable]
	[ElementInformation(typeof(GUILongField), "GUILongField", "valleMex", ElementGroups.GroupTypes.EDITOR_GUI)]
    public class GUILongField : XGUIElement, IGUIItem
    {
		/// <summary>
		/// Defaults to 0; the long type holds numbers beyond the int range, up to
		/// 9223372036854775807.
		/// </summary>
		public DataField<long> Value;
		
		
		protected static string _elementName = "Long Field";
		protected static  bool _AllowChildren = false;
		protected static  bool _UsesGUIContent = false;
		protected static  bool _canUseAbsolutePosition = true;
		protected static  ElementGroups.GroupTypes _elementGroup = ElementGroups.GroupTypes.EDITOR_GUI;
		protected static  bool _RequiresAbsolutePosition = false;
		protected static  bool _RequiresAutoPosition = false;
		protected static  bool _UsesStyle = true;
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
		
		public GUILongField ()
		{
			Value = new DataField<long>(this, "Value", 0L);
		}
		// display the editor drawer
		public override void Display(bool showDraggable = false)
		{
			if (!Enabled) return;

			if (this.PositionType == XGUI.ElementPositionType.Specify)
			{
				if (showDraggable)
				{
					GUI.Box( rect(), "Long Field" );
				}
				else
				{
					// Only the absolute-rect calls take a label argument, set to an empty string
					// here; the layout calls below take none.
					if(string.IsNullOrEmpty(MyStyleName))
						Value.Value = EditorGUI.LongField(rect(), "", Value.Value);
					else
						Value.Value = EditorGUI.LongField(rect(), "", Value.Value, getStyle());
				}
			}
			else
			{
				// The layout form adds getLayoutOptions to either call, sizing the field when no
				// rect is fixed.
				if(string.IsNullOrEmpty(MyStyleName))
					Value.Value = EditorGUILayout.LongField(Value.Value, getLayoutOptions());
				else
					Value.Value = EditorGUILayout.LongField(Value.Value, getStyle(), getLayoutOptions());
			}

			checkEvents();
		}

		// over-ride the default get source to help minimize confusion
		public override void SetDefaultGetSource(DataSource dataSource)
		{
			// Routes reads of Value through the given source and marks the field as source-driven.
			Value.DataSource_Get = dataSource;
			Value.UseGet = true;
			Value.Source = SourceType.DataSource;
		}
		
		// over-ride the default set source to help minimize confusion
		public override void SetDefaultSetSource(DataSource dataSource)
		{
			Value.DataSource_Set = dataSource;
			Value.UseSet = true;
			Value.Source = SourceType.DataSource;
		}
    }
	
}
