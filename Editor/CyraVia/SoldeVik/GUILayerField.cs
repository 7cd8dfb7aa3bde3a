/*
 * Draws a layer picker element that stores the chosen layer index in an int Value. Display skips
 * drawing when disabled, otherwise uses the auto-layout form with getLayoutOptions, writes the
 * picked index back, then runs checkEvents. Reset rebuilds Value after the base reset, and the
 * default data-source overrides bind Value to a get or set source.
 */
using System;
using UnityEngine;
using UnityEditor;

namespace CyraVia.SoldeVik
{
	[Serializable]
	[ElementInformation(typeof(GUILayerField), "GUILayerField", "valleMex", ElementGroups.GroupTypes.EDITOR_GUI)]
    public class GUILayerField : XGUIElement, IGUIItem
    {
		public DataField<int> Value;

		protected static string _elementName = "Layer Field";
		protected static  bool _AllowChildren = false;
		protected static  bool _UsesGUIContent = false;
		/// <summary>
		/// Only the layout form of LayerField is used, so absolute placement is off and auto
		/// positioning is required.
		/// </summary>
		protected static  bool _canUseAbsolutePosition = false;
		protected static  ElementGroups.GroupTypes _elementGroup = ElementGroups.GroupTypes.EDITOR_GUI;
		protected static  bool _RequiresAbsolutePosition = false;
		protected static  bool _RequiresAutoPosition = true;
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
		
		public GUILayerField ()
		{
			Value = new DataField<int>(this, "Value", 1);
		}

		public override void Reset ()
		{
			base.Reset ();
			// A fresh DataField replaces the old one, so any get or set source bound to Value is
			// dropped and the default of 1 comes back.
			Value = new DataField<int>(this, "Value", 1);
		}

		// display the editor drawer
		public override void Display(bool showDraggable = false)
		{
			if (!Enabled) return;

			// LayerField returns the index of the picked layer, not a bit mask, and that index is
			// stored each frame.
			Value.Value = EditorGUILayout.LayerField(Value.Value, getLayoutOptions());

			checkEvents();
		}

		// over-ride the default get source to help minimize confusion
		public override void SetDefaultGetSource(DataSource dataSource)
		{
			// Marks Value to read through the given source instead of its stored number.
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
