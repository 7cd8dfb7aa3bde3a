/*
 * Draws an integer slider element that edits Value between MinValue and MaxValue. Display returns
 * early while the element is disabled. Otherwise it draws into rect() or through GUILayout,
 * depending on PositionType, and writes the slider result back into Value each frame before
 * checkEvents runs. The default data-source overrides bind only Value, so the bounds stay as set
 * on the element.
 */
using System;
using UnityEngine;
using UnityEditor;

namespace CyraVia.SoldeVik
{
	[Serializable]
	[ElementInformation(typeof(GUIIntSlider), "GUIIntSlider", "valleMex", ElementGroups.GroupTypes.EDITOR_GUI)]
    public class GUIIntSlider : XGUIElement, IGUIItem
    {
		/// <summary>
		/// The lower bound is passed straight to the slider; with the defaults 0, 1 and 2 the
		/// handle starts in the middle.
		/// </summary>
		public DataField<int> MinValue;
		public DataField<int> Value;
		public DataField<int> MaxValue;
		
		
		protected static string _elementName = "Int Slider";
		protected static  bool _AllowChildren = false;
		protected static  bool _UsesGUIContent = false;
		protected static  bool _canUseAbsolutePosition = true;
		protected static  ElementGroups.GroupTypes _elementGroup = ElementGroups.GroupTypes.EDITOR_GUI;
		protected static  bool _RequiresAbsolutePosition = false;
		protected static  bool _RequiresAutoPosition = false;
		/// <summary>
		/// Style is off, so neither slider call takes a GUIStyle.
		/// </summary>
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
		
		public GUIIntSlider ()
		{
			MinValue = new DataField<int>(this, "MinValue", 0);
			Value = new DataField<int>(this, "Value", 1);
			MaxValue = new DataField<int>(this, "MaxValue", 2);
		}
		
		// display the editor drawer
		public override void Display(bool showDraggable = false)
		{
			// A disabled element draws nothing and skips checkEvents, so its events do not fire
			// that frame.
			if (!Enabled) return;

			if (this.PositionType == XGUI.ElementPositionType.Specify)
			{
				if (showDraggable)
				{
					GUI.Box( rect(), "Int Slider" );
				}
				else
				{
					// IntSlider clamps to the bounds, so a stored Value of 5 with bounds 0 and 2
					// is written back as 2 on the next draw.
					Value.Value = EditorGUI.IntSlider(rect(), Value.Value, MinValue.Value, MaxValue.Value);
				}
			}
			else
			{
				// Only the layout call takes getLayoutOptions, because in the other branch rect()
				// fixes the size.
				Value.Value = EditorGUILayout.IntSlider(Value.Value, MinValue.Value, MaxValue.Value, getLayoutOptions());
			}
			checkEvents();
		}

		// over-ride the default get source to help minimize confusion
		public override void SetDefaultGetSource(DataSource dataSource)
		{
			// Only Value reads from the source; MinValue and MaxValue keep their own settings.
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
