/*
 * Presents Unity's editor animation-curve control as a serialisable catalogue element whose curve
 * is held in a DataField<AnimationCurve>. Static fields carry the element's fixed capabilities,
 * and the overridden properties return them unchanged. Display shows a placeholder box in drag
 * mode when the element is absolutely placed. Otherwise it draws the curve control, at rect() or
 * through layout, and assigns the returned curve back to Value before calling checkEvents(). The
 * SetDefault methods attach a DataSource to Value for reading or writing.
 */
using UnityEngine;
using UnityEditor;
using System;

namespace CyraVia.SoldeVik
{
    [Serializable]
    [ElementInformation(typeof(GUICurveField), "GUICurveField", "valleMex", ElementGroups.GroupTypes.EDITOR_GUI)]
    public class GUICurveField : XGUIElement, IGUIItem
    {
        /// <summary>
        /// ElementName returns this name. The ElementInformation attribute passes "GUICurveField"
        /// instead.
        /// </summary>
        protected static string _elementName = "Curve Field";

        /// <summary>
        /// These flags are static and therefore shared by all GUICurveField instances. They turn on
        /// colours, custom settings and layout options, and leave style and children off.
        /// </summary>
        protected static bool _AllowChildren = false;
        protected static bool _UsesGUIContent = false;
        protected static bool _canUseAbsolutePosition = true;
        protected static ElementGroups.GroupTypes _elementGroup = ElementGroups.GroupTypes.EDITOR_GUI;
        protected static bool _RequiresAbsolutePosition = false;
        protected static bool _RequiresAutoPosition = false;
        protected static bool _UsesStyle = false;
        protected static bool _UsesGUIColors = true;
        protected static bool _UsesCustomSettings = true;
        protected static bool _UsesLayoutOptions = true;

        /// <summary>
        /// Starts as null rather than as an AnimationCurve instance, and nothing in this class
        /// creates one.
        /// </summary>
        public DataField<AnimationCurve> Value;

        

        /// <summary>
        /// Every override here returns the static field of the same name.
        /// </summary>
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


        public GUICurveField()
            : base()
        {
            Value = new DataField<AnimationCurve>(this, "Value", null);
        }

        /// <summary>
        /// Display has no Enabled guard, so a disabled curve field is still drawn.
        /// </summary>
        public override void Display(bool showDraggable = false)
        {
            // Specify uses the rectangle from rect(). Any other position type lets EditorGUILayout
            // place the control with getLayoutOptions().
            if (PositionType == XGUI.ElementPositionType.Specify)
            {
                // Drag mode draws a labelled box instead of the control, so Value is not
                // reassigned for that pass.
                if (showDraggable)
                {
                    GUI.Box(rect(), "Curve Field");
                }
                else
                {
                    // The returned curve is stored on every pass, whether or not it was edited.
                    Value.Value = EditorGUI.CurveField(rect(), content, Value.Value);
                }
            }
            else
            {
                // The layout path has no placeholder case and always draws the live control.
                Value.Value = EditorGUILayout.CurveField(content, Value.Value, getLayoutOptions());
            }
            // Called after drawing on every path, including the placeholder box.
            checkEvents();
        }

        /// <summary>
        /// Sets the read binding and switches the value's Source to DataSource.
        /// </summary>
        public override void SetDefaultGetSource(DataSource dataSource)
        {
            Value.DataSource_Get = dataSource;
            Value.UseGet = true;
            Value.Source = SourceType.DataSource;

        }

        /// <summary>
        /// Sets the write binding and switches the value's Source to DataSource.
        /// </summary>
        public override void SetDefaultSetSource(DataSource dataSource)
        {
            Value.DataSource_Set = dataSource;
            Value.UseSet = true;
            Value.Source = SourceType.DataSource;
        }
    }
}
