/*
 * Draws an editable multi-line text box whose text lives in the Value data field. PositionType
 * decides between absolute drawing at rect() and automatic GUILayout placement. In each mode the
 * styled overload is used only when MyStyleName is set. The text Unity returns replaces Value
 * every frame, which is how edits are kept. In absolute mode with showDraggable set, a labelled
 * box is drawn instead of the editor. SetDefaultGetSource and SetDefaultSetSource bind Value to a
 * data source for reading or writing.
 */
using System;
using CyraVia.SoldeVik;
using UnityEngine;

namespace CyraVia.SoldeVik
{
    [Serializable]
    [ElementInformation(typeof (GUITextArea), "GUITextArea", "Example Vendor",
        ElementGroups.GroupTypes.GUI)]
    public class GUITextArea : XGUIElement, IGUIItem
    {
        /// <summary>
        /// Capability flags read only through the property overrides below; being static, a change
        /// applies to every GUITextArea.
        /// </summary>
        protected static string _elementName = "TextArea";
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
        /// Text shown and edited; it starts as an empty string.
        /// </summary>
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

        public GUITextArea()
        {
            Value = new DataField<string>(this, "Value", "");
        }

        public override void Display(bool showDraggable = false)
        {
            // Specify places the element at the absolute rect(); any other position type falls
            // through to GUILayout, which sizes it from the layout options instead.
            if (PositionType == XGUI.ElementPositionType.Specify)
            {
                if (showDraggable)
                {
                    // While dragging is shown, the placeholder box replaces the text area, so no
                    // text can be typed and Value stays unchanged.
                    GUI.Box(rect(), "Text Area");
                }
                else
                {
                    // A null or empty style name selects the unstyled overload; otherwise
                    // getStyle() supplies the style.
                    if (string.IsNullOrEmpty(MyStyleName))
                        Value.Value = GUI.TextArea(rect(), Value.Value);
                    else
                        Value.Value = GUI.TextArea(rect(), Value.Value, getStyle());
                }
            }
            else
            {
                if (string.IsNullOrEmpty(MyStyleName))
                    Value.Value = GUILayout.TextArea(Value.Value, getLayoutOptions());
                else
                    Value.Value = GUILayout.TextArea(Value.Value, getStyle(), getLayoutOptions());
            }
            // Runs after drawing in both modes, including the placeholder case.
            checkEvents();
        }

        /// <summary>
        /// Both default-source methods set Value's Source to DataSource, so calling only one of
        /// them still moves the field off its literal value.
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
