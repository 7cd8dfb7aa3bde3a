/*
 * Draws a vertical slider whose position and range come from three float data fields. Display uses
 * GUI at rect() for Specify placement and GUILayout otherwise. When MyStyleName is set, it passes
 * getStyle() for both the track and the thumb. The value Unity returns after input replaces Value
 * each frame. Only Value is bound by the default-source methods; MinValue and MaxValue keep their
 * own sources.
 */
using System;
using CyraVia.SoldeVik;
using UnityEngine;

namespace CyraVia.SoldeVik
{
    [Serializable]
    [ElementInformation(typeof (GUIVerticalSlider), "GUIVerticalSlider", "Example Vendor",
        ElementGroups.GroupTypes.GUI)]
    public class GUIVerticalSlider : XGUIElement, IGUIItem
    {
        /// <summary>
        /// Capability flags read only through the property overrides below; static, so shared by
        /// every GUIVerticalSlider.
        /// </summary>
        protected static string _elementName = "Vertical Slider";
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

        /// <summary>
        /// Unity treats these as the top and bottom values, so MinValue sits at the top and
        /// MaxValue at the bottom. With the defaults 0, 0.5 and 1, the thumb starts halfway.
        /// </summary>
        public DataField<float> MinValue;
        public DataField<float> Value;
        public DataField<float> MaxValue;

        public override string ElementName
        {
            get { return _elementName; }
        }

        public override bool AllowChildren
        {
            get { return _AllowChildren; }
        }

        public override bool UsesGUIContent
        {
            get { return _UsesGUIContent; }
        }

        public override bool canUseAbsolutePosition
        {
            get { return _canUseAbsolutePosition; }
        }

        public override ElementGroups.GroupTypes ElementGroup
        {
            get { return _elementGroup; }
        }

        public override bool RequiresAbsolutePosition
        {
            get { return _RequiresAbsolutePosition; }
        }

        public override bool RequiresAutoPosition
        {
            get { return _RequiresAutoPosition; }
        }

        public override bool UsesStyle
        {
            get { return _UsesStyle; }
        }

        public override bool UsesGUIColors
        {
            get { return _UsesGUIColors; }
        }

        public override bool UsesCustomSettings
        {
            get { return _UsesCustomSettings; }
        }
        public override bool UsesLayoutOptions
        {
            get { return _UsesLayoutOptions; }
        }


        public GUIVerticalSlider()
        {
            MinValue = new DataField<float>(this, "MinValue", 0f);
            Value = new DataField<float>(this, "Value", .5f);
            MaxValue = new DataField<float>(this, "MaxValue", 1);
        }

        public override void Display(bool showDraggable = false)
        {
            if (PositionType == XGUI.ElementPositionType.Specify)
            {
                if (showDraggable)
                {
                    // Editor placeholder: a labelled box replaces the slider, and Value is left
                    // unchanged.
                    GUI.Box(rect(), "Vertical Slider");
                }
                else
                {
                    // Dragging to the bottom of a slider with default range returns 1, and
                    // dragging to the top returns 0.
                    if (string.IsNullOrEmpty(MyStyleName))
                       Value.Value  = GUI.VerticalSlider(rect(), Value.Value, MinValue.Value, MaxValue.Value);
                    else
                       Value.Value =  GUI.VerticalSlider(rect(), Value.Value, MinValue.Value, MaxValue.Value, getStyle(), getStyle());
                }
            }
            else
            {
                {
                    // Layout branch: the slider is sized by the layout options rather than by
                    // rect().
                    if (string.IsNullOrEmpty(MyStyleName))
                        Value.Value = GUILayout.VerticalSlider(Value.Value, MinValue.Value, MaxValue.Value, getLayoutOptions());
                    else
                        Value.Value = GUILayout.VerticalSlider(Value.Value, MinValue.Value, MaxValue.Value, getStyle(), getStyle(), getLayoutOptions());
                }
            }
            checkEvents();
        }


        /// <summary>
        /// Only Value gets the data source; its reads come from dataSource once UseGet is on and
        /// Source is DataSource.
        /// </summary>
        public override void SetDefaultGetSource(DataSource dataSource)
        {
            Value.DataSource_Get = dataSource;
            Value.UseGet = true;
            Value.Source = SourceType.DataSource;
        }

        public override void SetDefaultSetSource(DataSource dataSource)
        {
            Value.DataSource_Set = dataSource;
            Value.UseSet = true;
            Value.Source = SourceType.DataSource;
        }
    }
}
