/*
 * Shows a horizontal float slider whose range and current value come from three data fields. Each
 * frame Display draws it in a fixed rectangle or through GUILayout, writes the slider's result
 * straight back into Value and then runs the event checks. In the designer's drag mode a
 * placeholder box is drawn and the value stays untouched. The two SetDefault methods tie only
 * Value to a data source.
 */
using UnityEngine;
using System;

namespace CyraVia.SoldeVik
{
    [global::System.Serializable]
    [global::ElementInformation(typeof(GUIHorizontalSlider), "GUIHorizontalSlider", "valleMex",
    		ElementGroups.GroupTypes.GUI)]
    public class GUIHorizontalSlider : XGUIElement, IGUIItem
    {
    	protected static string _elementName = "Horizontal Slider";
    	protected static bool _AllowChildren = false;
    	protected static bool _UsesGUIContent = false;
    	protected static bool _canUseAbsolutePosition = true;
    	protected static ElementGroups.GroupTypes _elementGroup = ElementGroups.GroupTypes.GUI;
    	protected static bool _RequiresAbsolutePosition = false;
    	protected static bool _RequiresAutoPosition = false;
    	protected static bool _UsesStyle = true;
    	protected static bool _UsesGUIColors = true;
    	protected static bool _UsesCustomSettings = true;
    	protected static bool _UsesLayoutOptions = true;
    	
    	public override string ElementName {get{return _elementName;}}
    	public override bool AllowChildren {get{return _AllowChildren;}}
    	public override bool UsesGUIContent {get{return _UsesGUIContent;}}
    	public override bool canUseAbsolutePosition {get{return _canUseAbsolutePosition;}}
    	public override ElementGroups.GroupTypes ElementGroup {get{return _elementGroup;}}
    	public override bool RequiresAbsolutePosition {get{return _RequiresAbsolutePosition;}}
    	public override bool RequiresAutoPosition {get{return _RequiresAutoPosition;}}
    	public override bool UsesStyle {get{return _UsesStyle;}}
    	public override bool UsesGUIColors {get{return _UsesGUIColors;}}
    	public override bool UsesCustomSettings { get { return _UsesCustomSettings; } }
    	public override bool UsesLayoutOptions { get { return _UsesLayoutOptions; } }

        /// <summary>
        /// The bounds are passed to the slider as they are on each frame; nothing here checks their
        /// order.
        /// </summary>
        public DataField<float> MinValue;
        public DataField<float> Value;
        public DataField<float> MaxValue;

        #region constructors

        public GUIHorizontalSlider()
        {
            MinValue = new DataField<float>(this, "MinValue", 0.0f);
            // The defaults give the range 0 to 1, starting in the middle at 0.5.
            Value = new DataField<float>(this, "Value", 0.5f);
            MaxValue = new DataField<float>(this, "MaxValue", 1.0f);
        }
        #endregion

        public override void Display(bool showDraggable = false)
        {
            if (Enabled == false) return;

            // Specify places the slider at rect(); any other position type uses the GUILayout
            // calls below.
            if (PositionType == XGUI.ElementPositionType.Specify)
            {
                if (showDraggable)
                {
                    GUI.Box(rect(), "Horizontal Slider");
                }
                else
                {
                    // The same style is passed as both the slider and thumb style.
                    if (String.IsNullOrEmpty(MyStyleName))
                        Value.Value = GUI.HorizontalSlider(rect(), Value.Value, MinValue.Value, MaxValue.Value);
                    else
                        Value.Value = GUI.HorizontalSlider(rect(), Value.Value, MinValue.Value, MaxValue.Value, getStyle(), getStyle());
                }
            }
            else
            {
                // showDraggable is not checked in automatic layout, so the slider stays
                // interactive in the designer.
                if (String.IsNullOrEmpty(MyStyleName))
                    Value.Value = GUILayout.HorizontalSlider(Value.Value, MinValue.Value, MaxValue.Value, getLayoutOptions());
                else
                    Value.Value = GUILayout.HorizontalSlider(Value.Value, MinValue.Value, MaxValue.Value, getStyle(), getStyle(), getLayoutOptions());
            }

            // Event checks run after Value has been written, whether or not the slider moved.
            checkEvents();
        }

        /// <summary>
        /// Only Value is bound. The range limits are not changed.
        /// </summary>
        public override void SetDefaultGetSource(DataSource dataSource)
        {
            // The source, its enabling flag and the Source kind are set as one step, so Value
            // reads from the data source.
            Value.DataSource_Get = dataSource;
            Value.UseGet = true;
            Value.Source = SourceType.DataSource;
        }

        /// <summary>
        /// Sets only the write side; when given the same source as SetDefaultGetSource, Value both
        /// reads from it and writes to it.
        /// </summary>
        public override void SetDefaultSetSource(DataSource dataSource)
        {
            Value.DataSource_Set = dataSource;
            Value.UseSet = true;
            Value.Source = SourceType.DataSource;
        }
    }
}
