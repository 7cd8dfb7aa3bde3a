/*
 * Draws a single-line editable text field bound to the Value data field; a disabled element draws
 * nothing. Placement follows PositionType: Specify draws at rect() through GUI, and any other type
 * lets GUILayout place the field using the layout options. In both cases a style is applied only
 * when MyStyleName is non-empty. The returned string overwrites Value each frame, which is how
 * typing is kept. The two default-source methods bind Value to a data source for getting or
 * setting.
 */
using System;
using CyraVia.SoldeVik;
using UnityEngine;

namespace CyraVia.SoldeVik
{
    [Serializable]
    [ElementInformation(typeof (GUITextField), "GUITextField", "Example Vendor",
        ElementGroups.GroupTypes.GUI)]
    public class GUITextField : XGUIElement, IGUIItem
    {
        /// <summary>
        /// Capability flags read only through the property overrides below; as statics, a change
        /// applies to every GUITextField.
        /// </summary>
        protected static string _elementName = "Text Field";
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

        public DataField<string> Value;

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

        public GUITextField()
        {
            Value = new DataField<string>(this, "Value", "");
        }

        public override void Display(bool showDraggable = false)
        {
            // Returning early also skips checkEvents, so a disabled field handles no events.
            if (!Enabled)
                return;

            if (PositionType == XGUI.ElementPositionType.Specify)
            {
                if (showDraggable)
                {
                    // Editor placeholder: a labelled box stands in for the field, and Value is not
                    // touched.
                    GUI.Box(rect(), "Text Field");
                }
                else
                {
                    // A null or empty style name uses the unstyled overload; otherwise the style
                    // from getStyle() is passed.
                    if (string.IsNullOrEmpty(MyStyleName))
                        Value.Value = GUI.TextField(rect(), Value.Value);
                    else
                        Value.Value = GUI.TextField(rect(), Value.Value, getStyle());
                
                }
            }
            else
            {
                if (string.IsNullOrEmpty(MyStyleName))
                    Value.Value = GUILayout.TextField(Value.Value, getLayoutOptions());
                else
                    Value.Value = GUILayout.TextField(Value.Value, getStyle(), getLayoutOptions());
            }
            checkEvents();
        }


        /// <summary>
        /// Assigning DataSource_Get and turning UseGet on makes the field read its text from
        /// dataSource; Source is then set so the field counts as data-bound.
        /// </summary>
        public override void SetDefaultGetSource(DataSource dataSource)
        {
            Value.DataSource_Get = dataSource;
            Value.UseGet = true;
            Value.Source = SourceType.DataSource;
        }

        /// <summary>
        /// Mirrors the getter binding for writes; both methods set the same Source, so after either
        /// one the field is no longer a literal value.
        /// </summary>
        public override void SetDefaultSetSource(DataSource dataSource)
        {
            Value.DataSource_Set = dataSource;
            Value.UseSet = true;
            Value.Source = SourceType.DataSource;
        }
    }
}
