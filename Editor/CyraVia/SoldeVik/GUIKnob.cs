/*
 * Draws a rotary knob element through EditorGUILayout.Knob, editing a float Value between MinValue
 * and MaxValue. The knob's size, unit text, colours and value label all come from DataFields, so
 * each can be set on the element. Absolute positioning is off and auto positioning is required,
 * and Display uses only the layout call, ignoring PositionType and showDraggable. After drawing,
 * checkEvents runs; the default data-source overrides bind only Value.
 */
using System;
using UnityEngine;
using UnityEditor;

namespace CyraVia.SoldeVik
{
	[Serializable]
	[ElementInformation(typeof(GUIKnob), "GUIKnob", "valleMex", ElementGroups.GroupTypes.EDITOR_GUI)]
    public class GUIKnob : XGUIElement, IGUIItem
    {
		/// <summary>
		/// Width and height handed to Knob; the default is 64 by 64.
		/// </summary>
		public DataField<Vector2> KnobSize;
		public DataField<float> MinValue;
		public DataField<float> Value;
		public DataField<float> MaxValue;
		/// <summary>
		/// Unit text passed to Knob next to the value; empty by default.
		/// </summary>
		public DataField<string> Unit;
		public DataField<Color> KnobBgColor;
		public DataField<Color> KnobActiveColor;
		public DataField<bool> ShowValue;
		
		
		protected static string _elementName = "Knob";
		protected static  bool _AllowChildren = false;
		protected static  bool _UsesGUIContent = false;
		/// <summary>
		/// The knob is drawn only in its layout form here, so the element cannot take an absolute
		/// rect and must be auto positioned.
		/// </summary>
		protected static  bool _canUseAbsolutePosition = false;
		protected static  ElementGroups.GroupTypes _elementGroup = ElementGroups.GroupTypes.EDITOR_GUI;
		protected static  bool _RequiresAbsolutePosition = false;
		protected static  bool _RequiresAutoPosition = true;
		protected static  bool _UsesStyle = false;
		protected static  bool _UsesGUIColors = true;
		protected static  bool _UsesCustomSettings = true;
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
		
		public GUIKnob()
		{
			MinValue = new DataField<float>(this, "MinValue", 0.0f);
			Value = new DataField<float>(this, "Value", 0.5f);
			MaxValue = new DataField<float>(this, "MaxValue", 1.0f);
			Unit = new DataField<string>(this, "Unit", "");
			KnobSize = new DataField<Vector2>(this, "KnobSize", new Vector2(64, 64));
			KnobBgColor = new DataField<Color>(this, "KnobBgColor", new Color(0.2f, 0.2f, 0.2f, 1));
			KnobActiveColor = new DataField<Color>(this, "KnobActiveColor", Color.white);
			ShowValue = new DataField<bool>(this, "ShowValue", true);
		}

		// display the editor drawer
		public override void Display(bool showDraggable = false)
		{
			if (!Enabled) return;

			// Knob returns the current value, which is written back to Value every frame whether
			// or not the user turned the knob.
			Value.Value = EditorGUILayout.Knob(KnobSize.Value, Value.Value,  MinValue.Value, MaxValue.Value, Unit.Value, KnobBgColor.Value, KnobActiveColor.Value, ShowValue.Value, getLayoutOptions());

			checkEvents();
		}

		// over-ride the default get source to help minimize confusion
		public override void SetDefaultGetSource(DataSource dataSource)
		{
			// Only Value is bound; the bounds, size and colours keep their element settings.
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
