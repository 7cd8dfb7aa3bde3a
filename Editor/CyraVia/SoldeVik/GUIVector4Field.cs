/*
 * Edits a Vector4 with Unity's four-component field and keeps the result in Value. Display uses
 * PositionType to choose between drawing at rect() for Specify and drawing through layout with the
 * element's layout options. The live field is drawn in either case, whatever showDraggable says.
 * checkEvents follows each enabled draw. The default-source methods bind Value to a data source
 * for reading, writing, or both.
 */
using UnityEditor;
using UnityEngine;
using System;

namespace CyraVia.SoldeVik
{
    [Serializable]
    [ElementInformation(typeof(GUIVector4Field), "GUIVector4Field", "valleMex",  ElementGroups.GroupTypes.EDITOR_GUI)]
    public class GUIVector4Field : XGUIElement, IGUIItem
    {
        /// <summary>
        /// Starts at Vector4.zero, and each enabled pass replaces it with the field's return.
        /// </summary>
        public DataField<Vector4> Value;

        protected static string _elementName = "Vector4 Field";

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
        /// Applies only to the layout branch; with Specify the size comes from rect().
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

        public GUIVector4Field()
        {
            Value = new DataField<Vector4>(this, "Value", Vector4.zero);
        }


        /// <summary>
        /// showDraggable is not read, so the live four-component field also draws in preview.
        /// </summary>
        public override void Display(bool showDraggable = false)
        {
            if (!Enabled) return;

            if (PositionType == XGUI.ElementPositionType.Specify)
            {
                // If the user types 2 into the W box of (0,0,0,0), the call returns (0,0,0,2) and
                // Value takes it. Otherwise the same vector comes back.
                Value.Value = EditorGUI.Vector4Field(rect(), "", Value.Value);
            }
            else
            {
                // Used for every PositionType other than Specify, with sizing taken from
                // getLayoutOptions().
                Value.Value = EditorGUILayout.Vector4Field("", Value.Value, getLayoutOptions());
            }
            // Runs after Value has been assigned, so it sees this pass's result.
            checkEvents();
        }


        /// <summary>
        /// Read binding: Value comes from the data source, and Source is set to DataSource.
        /// </summary>
        public override void SetDefaultGetSource(DataSource dataSource)
        {
            Value.DataSource_Get = dataSource;
            Value.UseGet = true;
            // Sets the same Source value as the write method, so the order of the two calls does
            // not matter.
            Value.Source = SourceType.DataSource;
        }

        /// <summary>
        /// Write binding: changes to Value go to the data source.
        /// </summary>
        public override void SetDefaultSetSource(DataSource dataSource)
        {
            Value.DataSource_Set = dataSource;
            // The read-binding fields are not touched here, so an earlier get binding remains
            // active.
            Value.UseSet = true;
            Value.Source = SourceType.DataSource;
        }

    }
}
