/*
 * Edits a Vector2 through Unity's two-component field and stores the result in Value. Display
 * branches on PositionType. Specify draws at rect() and shows a labelled placeholder box while
 * showDraggable is set; every other type uses layout with the element's layout options. Each
 * enabled pass ends with checkEvents. The default-source methods bind Value to a data source for
 * reading and for writing.
 */
using UnityEditor;
using UnityEngine;
using System;

namespace CyraVia.SoldeVik
{
    [Serializable]
    [ElementInformation(typeof(GUIVector2Field), "GUIVector2Field", "valleMex",  ElementGroups.GroupTypes.EDITOR_GUI)]
    public class GUIVector2Field : XGUIElement, IGUIItem
    {
        /// <summary>
        /// Starts as Vector2.zero, and each enabled live draw replaces it with what the field
        /// returns.
        /// </summary>
        public DataField<Vector2> Value;

        protected static string _elementName = "Vector2 Field";

        protected static bool _AllowChildren = false;
        protected static bool _UsesGUIContent = false;
        /// <summary>
        /// True because Display has a rect() branch for PositionType Specify.
        /// </summary>
        protected static bool _canUseAbsolutePosition = true;
        protected static ElementGroups.GroupTypes _elementGroup = ElementGroups.GroupTypes.EDITOR_GUI;

        protected static bool _RequiresAbsolutePosition = false;
        protected static bool _RequiresAutoPosition = false;

        protected static bool _UsesStyle = false;
        protected static bool _UsesGUIColors = true;
        protected static bool _UsesCustomSettings = true;
        /// <summary>
        /// Used only in the layout branch; the absolute branch takes its size from rect() alone.
        /// </summary>
        protected static bool _UsesLayoutOptions = true;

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

        public GUIVector2Field()
        {
            Value = new DataField<Vector2>(this, "Value", Vector2.zero);
        }


        public override void Display(bool showDraggable = false)
        {
            if (!Enabled) return;

            if (PositionType == XGUI.ElementPositionType.Specify)
            {
                if (showDraggable)
                {
                    // In the preview only a box is drawn and Value is not reassigned, so dragging
                    // the element cannot alter the stored vector.
                    GUI.Box(rect(), "Vector2 Field");
                }
                else
                {
                    // An empty label string is passed, so no caption text is drawn in front of the
                    // components.
                    if(string.IsNullOrEmpty(MyStyleName))
                        Value.Value = EditorGUI.Vector2Field(rect(), "", Value.Value);
                    else
                        Value.Value = EditorGUI.Vector2Field(rect(), "", Value.Value);
                }
            }
            else
            {
                // In the layout branch, getLayoutOptions() controls sizing. showDraggable has no
                // effect here, so the live field also appears in preview.
                if (string.IsNullOrEmpty(MyStyleName))
                    Value.Value = EditorGUILayout.Vector2Field("", Value.Value,getLayoutOptions());
                else
                    Value.Value = EditorGUILayout.Vector2Field("", Value.Value, getLayoutOptions());
            }
            // Runs once per enabled pass, after Value has taken the field's result.
            checkEvents();
        }


        /// <summary>
        /// Read binding: Value pulls from the data source. Source is set to DataSource.
        /// </summary>
        public override void SetDefaultGetSource(DataSource dataSource)
        {
            Value.DataSource_Get = dataSource;
            Value.UseGet = true;
            // Sets the same Source value as the write method, so the two methods can be called in
            // either order.
            Value.Source = SourceType.DataSource;
        }

        /// <summary>
        /// Write binding: edits to Value are pushed to the data source.
        /// </summary>
        public override void SetDefaultSetSource(DataSource dataSource)
        {
            Value.DataSource_Set = dataSource;
            // The get-binding fields are left untouched, so an earlier read binding stays in
            // place.
            Value.UseSet = true;
            Value.Source = SourceType.DataSource;
        }

    }
}
