/*
 * Shows a horizontal slider whose value is kept as a whole number between a minimum and a maximum
 * read from data fields. Display draws it either in a fixed rectangle or through GUILayout, casts
 * the float result back to int, writes it into Value each frame and then runs the event checks. In
 * the designer's drag mode it draws a placeholder box instead, so the value is not edited there.
 * The two SetDefault methods bind only Value to a data source, one for reading and one for
 * writing.
 */
using UnityEngine;
using System;

namespace CyraVia.SoldeVik
{
    [global::System.Serializable]
    [global::ElementInformation(typeof(GUIHorizontalIntSlider), "GUIHorizontalIntSlider", "valleMex",
    		ElementGroups.GroupTypes.GUI)]
    public class GUIHorizontalIntSlider : XGUIElement, IGUIItem
    {
    	protected static string _elementName = "Horizontal Int Slider";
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
        /// The bounds are read again on every Display, so a change to them takes effect on the next
        /// draw.
        /// </summary>
        public DataField<int> MinValue;
        public DataField<int> Value;
        public DataField<int> MaxValue;

        #region constructors

        public GUIHorizontalIntSlider()
        {
            MinValue = new DataField<int>(this, "MinValue", 0);
            // The defaults give the range 0 to 10, starting at 1.
            Value = new DataField<int>(this, "Value", 1);
            MaxValue = new DataField<int>(this, "MaxValue", 10);
        }
        #endregion

        public override void Display(bool showDraggable = false)
        {
            if (Enabled == false) return;

            // Specify draws in rect() for absolute placement; any other position type goes through
            // the GUILayout branch below.
            if (PositionType == XGUI.ElementPositionType.Specify)
            {
                if (showDraggable)
                {
                    // The placeholder text is the same one the float slider uses.
                    GUI.Box(rect(), "Horizontal Slider");
                }
                else
                {
                    // The float slider result is cast to int, which truncates toward zero. For
                    // example, dragging to 3.7 stores 3, and only reaching 10.0 stores 10.
                    if (String.IsNullOrEmpty(MyStyleName))
                        Value.Value = (int)GUI.HorizontalSlider(rect(), Value.Value, MinValue.Value, MaxValue.Value);
                    else
                        Value.Value = (int)GUI.HorizontalSlider(rect(), Value.Value, MinValue.Value, MaxValue.Value, getStyle(), getStyle());
                }
            }
            else
            {
                // Automatic layout has no draggable preview, so here the slider stays live even
                // when showDraggable is true. Value.Value is widened from int to float for the
                // slider call.
                if (String.IsNullOrEmpty(MyStyleName))
                    Value.Value = (int)GUILayout.HorizontalSlider(Value.Value, MinValue.Value, MaxValue.Value, getLayoutOptions());
                else
                    Value.Value = (int)GUILayout.HorizontalSlider(Value.Value, MinValue.Value, MaxValue.Value, getStyle(), getStyle(), getLayoutOptions());
            }

            // Event checks run after Value has been written, whether or not the slider moved.
            checkEvents();
        }

        /// <summary>
        /// Only Value is bound to the data source. MinValue and MaxValue keep their own sources.
        /// </summary>
        public override void SetDefaultGetSource(DataSource dataSource)
        {
            // The data source, the flag that turns it on and the Source kind are set together;
            // assigning only DataSource_Get would leave UseGet as it was.
            Value.DataSource_Get = dataSource;
            Value.UseGet = true;
            Value.Source = SourceType.DataSource;
        }

        /// <summary>
        /// Setting Source here applies to Value as a whole. A later call to SetDefaultGetSource or
        /// SetDefaultSetSource sets it again to the same value.
        /// </summary>
        public override void SetDefaultSetSource(DataSource dataSource)
        {
            // Mirrors SetDefaultGetSource using the Set members, so the same data source can be
            // passed to both methods.
            Value.DataSource_Set = dataSource;
            Value.UseSet = true;
            Value.Source = SourceType.DataSource;
        }
    }
}
