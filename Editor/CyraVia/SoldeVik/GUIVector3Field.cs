/*
 * Edits a Vector3 with Unity's three-component field and keeps the result in Value. Display draws
 * at rect() when PositionType is Specify, and through layout with the element's layout options
 * otherwise. showDraggable is not read, so the live field is drawn in preview too. checkEvents
 * runs after drawing on each enabled pass. The two default-source methods tie Value to a data
 * source for reading and writing.
 */
using UnityEditor;
using UnityEngine;
using System;

namespace CyraVia.SoldeVik
{
    [Serializable]
    [ElementInformation(typeof(GUIVector3Field), "GUIVector3Field", "valleMex",  ElementGroups.GroupTypes.EDITOR_GUI)]
    public class GUIVector3Field : XGUIElement, IGUIItem
    {
        /// <summary>
        /// Starts at Vector3.zero and is overwritten with the field's return on each enabled pass.
        /// </summary>
        public DataField<Vector3> Value;

        protected static string _elementName = "Vector3 Field";

        protected static bool _AllowChildren = false;
        protected static bool _UsesGUIContent = false;
        /// <summary>
        /// True since Display reads rect() when PositionType is Specify.
        /// </summary>
        protected static bool _canUseAbsolutePosition = true;
        protected static ElementGroups.GroupTypes _elementGroup = ElementGroups.GroupTypes.EDITOR_GUI;

        protected static bool _RequiresAbsolutePosition = false;
        protected static bool _RequiresAutoPosition = false;

        protected static bool _UsesStyle = false;
        protected static bool _UsesGUIColors = true;
        protected static bool _UsesCustomSettings = true;
        /// <summary>
        /// Only the layout branch passes layout options; the absolute branch sizes the field from
        /// rect().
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

        public GUIVector3Field()
        {
            Value = new DataField<Vector3>(this, "Value", Vector3.zero);
        }


        public override void Display(bool showDraggable = false)
        {
            if (!Enabled) return;

            // Absolute branch: the field fills rect() and is given an empty label string.
            if (PositionType == XGUI.ElementPositionType.Specify)
            {
                if (string.IsNullOrEmpty(MyStyleName))
                    Value.Value = EditorGUI.Vector3Field(rect(), "", Value.Value);
                else
                    Value.Value = EditorGUI.Vector3Field(rect(), "", Value.Value);
            }
            else
            {
                // Layout branch: the field is sized by getLayoutOptions() and placed by the
                // surrounding layout.
                if (string.IsNullOrEmpty(MyStyleName))
                    Value.Value = EditorGUILayout.Vector3Field("", Value.Value, getLayoutOptions());
                else
                    Value.Value = EditorGUILayout.Vector3Field("", Value.Value, getLayoutOptions());
            }
            // Called after Value is updated, so it sees this pass's vector.
            checkEvents();
        }


        /// <summary>
        /// Read binding to the data source. It affects Value only.
        /// </summary>
        public override void SetDefaultGetSource(DataSource dataSource)
        {
            Value.DataSource_Get = dataSource;
            Value.UseGet = true;
            // Sets the same Source value as the write method, so the two calls can come in either
            // order.
            Value.Source = SourceType.DataSource;
        }

        /// <summary>
        /// Write binding to the data source. With the read binding, it gives a two-way link.
        /// </summary>
        public override void SetDefaultSetSource(DataSource dataSource)
        {
            Value.DataSource_Set = dataSource;
            // DataSource_Get and UseGet are left as they were, so an existing read binding
            // survives.
            Value.UseSet = true;
            Value.Source = SourceType.DataSource;
        }

    }
}
