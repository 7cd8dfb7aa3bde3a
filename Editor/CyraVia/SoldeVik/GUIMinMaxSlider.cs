/*
 * Draws a two-handle range slider element that edits MinValue and MaxValue within MinLimit and
 * MaxLimit. Display copies all four fields into locals and lets the slider move the two values by
 * reference. It writes them back only when EditorGUI's change check reports an edit. Either a
 * fixed-rect or an auto-layout slider is drawn, chosen by PositionType, and a designer drag shows
 * just a box. checkEvents runs after drawing.
 */
using System;
using UnityEngine;
using UnityEditor;

namespace CyraVia.SoldeVik
{
	[Serializable]
	[ElementInformation(typeof(GUIMinMaxSlider), "GUIMinMaxSlider", "valleMex", ElementGroups.GroupTypes.EDITOR_GUI)]
    public class GUIMinMaxSlider : XGUIElement, IGUIItem
    {
		/// <summary>
		/// MinLimit and MaxLimit bound the track, while MinValue and MaxValue are the handle
		/// positions, defaulting to 0.25 and 0.5 on a 0 to 1 track.
		/// </summary>
		public DataField<float> MinLimit;
		public DataField<float> MaxLimit;
		public DataField<float> MinValue;
		public DataField<float> MaxValue;
		
		
		protected static string _elementName = "MinMax Slider";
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
		
		public GUIMinMaxSlider ()
		{
			MinLimit = new DataField<float>(this, "MinLimit", 0.0f);
			MaxLimit = new DataField<float>(this, "MaxLimit", 1.0f);
			MinValue = new DataField<float>(this, "MinValue", 0.25f);
			MaxValue = new DataField<float>(this, "MaxValue", 0.5f);
		}
		
		// display the editor drawer
		public override void Display(bool showDraggable = false)
		{
			if (!Enabled) return;

			// Locals are used because the slider changes the two handle values through ref
			// parameters.
			float tMinLimit = MinLimit.Value;
			float tMaxLimit = MaxLimit.Value;
			float tMinValue = MinValue.Value;
			float tMaxValue = MaxValue.Value;

			// Starts tracking GUI changes, so a frame with no drag leaves the fields untouched.
			EditorGUI.BeginChangeCheck();

			if (this.PositionType == XGUI.ElementPositionType.Specify)
			{
				if (showDraggable)
				{
					GUI.Box( rect(), "Horizontal Slider" );
				}
				else
				{
					// The slider moves tMinValue and tMaxValue in place; the limits are only read.
					EditorGUI.MinMaxSlider(rect(), ref tMinValue, ref tMaxValue, tMinLimit, tMaxLimit);
				}
			}
			else
			{
				EditorGUILayout.MinMaxSlider(ref tMinValue, ref tMaxValue, tMinLimit, tMaxLimit, getLayoutOptions());
			}

			// All four fields are written, but the limits were passed by value, so they go back
			// unchanged.
			if(EditorGUI.EndChangeCheck())
            {
                MinLimit.Value = tMinLimit;
                MaxLimit.Value = tMaxLimit;
                MinValue.Value = tMinValue;
                MaxValue.Value = tMaxValue;
            }

			checkEvents();
		}
    }
	
}
