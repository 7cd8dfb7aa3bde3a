/*
 * Draws a toggle whose on/off state is held in the boolean Value data field. Unlike the text
 * elements it has no style branch, and it always passes getContent() as the label. PositionType
 * chooses between absolute drawing at rect() for Specify and GUILayout placement with layout
 * options. The bool Unity returns is written back to Value each frame. The default-source methods
 * bind Value to a data source for reading or writing.
 */
using System;
using CyraVia.SoldeVik;
using UnityEngine;

namespace CyraVia.SoldeVik
{
    [Serializable]
    [ElementInformation(typeof (GUIToggle), "GUIToggle", "Example Vendor",
        ElementGroups.GroupTypes.GUI)]
    public class GUIToggle : XGUIElement, IGUIItem
    {
        /// <summary>
        /// Capability flags read only through the property overrides below; being static, they are
        /// shared by every GUIToggle.
        /// </summary>
        protected static string _elementName = "Toggle Field";
        protected static bool _AllowChildren = false;
        protected static bool _UsesGUIContent = false;
        protected static bool _canUseAbsolutePosition = true;
        protected static ElementGroups.GroupTypes _elementGroup = ElementGroups.GroupTypes.GUI;
        protected static bool _RequiresAbsolutePosition = false;
        protected static bool _RequiresAutoPosition = false;
        protected static bool _UsesStyle = false;
        protected static bool _UsesGUIColors = true;
        protected static bool _UsesCustomSettings = true;
        protected static bool _UsesLayoutOptions = true;

        /// <summary>
        /// Toggle state; it starts unchecked (false).
        /// </summary>
        public DataField<bool> Value;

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

        public GUIToggle()
        {
            Value = new DataField<bool>(this, "Value",false);
        }

        public override void Display(bool showDraggable = false)
        {
            if (PositionType == XGUI.ElementPositionType.Specify)
            {
                if (showDraggable)
                {
                    // Shown while dragging in the editor: a labelled box that cannot be clicked,
                    // so Value keeps its state.
                    GUI.Box(rect(), "Toggle Field");
                }
                else
                {
                    // GUI.Toggle returns the flipped state on the frame it is clicked and the same
                    // state otherwise, so this assignment changes nothing until the user clicks.
                    Value.Value = GUI.Toggle(rect(), Value.Value, getContent());
                }
            }
            else
            {
                Value.Value = GUILayout.Toggle(Value.Value, getContent(), getLayoutOptions());
            }
            // Runs for both placement modes and for the placeholder.
            checkEvents();
        }


        /// <summary>
        /// Binds reads of Value to dataSource and marks the field as data-sourced; the setter
        /// counterpart below sets the same Source.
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
