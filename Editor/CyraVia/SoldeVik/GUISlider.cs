/*
 * Edits a float Value with a slider bounded by MinValue and MaxValue, and stores the result back
 * on every enabled GUI pass. Display uses PositionType to choose between drawing at rect() and
 * drawing through automatic layout. With absolute placement and showDraggable set, it draws a
 * labelled box instead of the live control. checkEvents runs at the end of each enabled pass. The
 * two default-source methods bind only Value to a data source, for reading, for writing, or both.
 */
using UnityEditor;
using UnityEngine;
using System;

namespace CyraVia.SoldeVik
{
    [Serializable]
    [ElementInformation(typeof(GUISlider), "GUISlider", "valleMex",  ElementGroups.GroupTypes.EDITOR_GUI)]
    public class GUISlider : XGUIElement, IGUIItem
    {
        /// <summary>
        /// This is the only field the default data sources bind. MinValue and MaxValue keep
        /// whatever source they were given separately.
        /// </summary>
        public DataField<float> Value;
        public DataField<float> MinValue;
        public DataField<float> MaxValue;

        protected static string _elementName = "Slider";

        protected static bool _AllowChildren = false;
        protected static bool _UsesGUIContent = false;
        /// <summary>
        /// True because Display has a rect()-based branch for PositionType Specify.
        /// </summary>
        protected static bool _canUseAbsolutePosition = true;
        protected static ElementGroups.GroupTypes _elementGroup = ElementGroups.GroupTypes.EDITOR_GUI;

        protected static bool _RequiresAbsolutePosition = false;
        protected static bool _RequiresAutoPosition = false;

        protected static bool _UsesStyle = false;
        protected static bool _UsesGUIColors = true;
        protected static bool _UsesCustomSettings = true;
        /// <summary>
        /// False, and the layout branch of Display passes no layout options, so the two agree.
        /// </summary>
        protected static bool _UsesLayoutOptions = false;

        public override string ElementName
        {
            get
            {
                return _elementName;
            }
        }
        public override bool AllowChildren
        {
            get
            {
                return _AllowChildren;
            }
        }
        public override bool UsesGUIContent
        {
            get
            {
                return _UsesGUIContent;
            }
        }
        public override bool canUseAbsolutePosition
        {
            get
            {
                return _canUseAbsolutePosition;
            }
        }
        public override ElementGroups.GroupTypes ElementGroup
        {
            get
            {
                return _elementGroup;
            }
        }
        public override bool RequiresAbsolutePosition
        {
            get
            {
                return _RequiresAbsolutePosition;
            }
        }
        public override bool RequiresAutoPosition
        {
            get
            {
                return _RequiresAutoPosition;
            }
        }

        public override bool UsesStyle
        {
            get
            {
                return _UsesStyle;
            }
        }
        public override bool UsesGUIColors
        {
            get
            {
                return _UsesGUIColors;
            }
        }
        public override bool UsesCustomSettings
        {
            get
            {
                return _UsesCustomSettings;
            }
        }

        public override bool UsesLayoutOptions
        {
            get
            {
                return _UsesLayoutOptions;
            }
        }

        public GUISlider()
        {
            // All three fields start at 1, so a new slider has min 1 and max 1 and an empty range
            // until MinValue or MaxValue gets another value.
            Value = new DataField<float>(this, "Value", 1);
            MinValue = new DataField<float>(this, "MinValue", 1);
            MaxValue = new DataField<float>(this, "MaxValue", 1);
        }


        public override void Display(bool showDraggable = false)
        {
            if (!Enabled) return;

            // Specify means absolute placement and uses rect() for the area. Any other position
            // type goes to the layout call, which does not read rect().
            if (PositionType == XGUI.ElementPositionType.Specify)
            {
                if (showDraggable)
                {
                    // In the preview only a box is drawn and Value is not assigned, so moving the
                    // element cannot change the stored number.
                    GUI.Box(rect(), "Slider");
                }
                else
                {
                    // Unity returns the value it was given unless the user drags. For example,
                    // Value 0.5 with range 0 to 1 stays 0.5 until the slider is moved.
                    Value.Value = EditorGUI.Slider(rect(), Value.Value, MinValue.Value, MaxValue.Value);
                }
            }
            else
            {
               // showDraggable has no effect in this branch, so the live slider is also drawn in
               // preview.
               Value.Value = EditorGUILayout.Slider(Value.Value, MinValue.Value, MaxValue.Value);
            }
            // Runs after Value has been updated, so anything it reads from Value sees this pass's
            // result.
            checkEvents();
           
        }

        /// <summary>
        /// Binds only Value for reading from the data source. Source is set to DataSource, which
        /// replaces any earlier source type.
        /// </summary>
        public override void SetDefaultGetSource(DataSource dataSource)
        {
            Value.DataSource_Get = dataSource;
            Value.UseGet = true;
            Value.Source = SourceType.DataSource;
        }

        /// <summary>
        /// This mirrors the get binding for writing. Calling both methods gives a two-way binding
        /// to the source.
        /// </summary>
        public override void SetDefaultSetSource(DataSource dataSource)
        {
            Value.DataSource_Set = dataSource;
            Value.UseSet = true;
            // Source gets the same value here as in the get method, so the two calls can come in
            // either order with the same outcome.
            Value.Source = SourceType.DataSource;
        }

    }
}
