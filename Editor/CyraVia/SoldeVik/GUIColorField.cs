/*
 * Wraps Unity's editor colour picker as a serialisable catalogue element that holds its colour in
 * a DataField<Color>. Fixed capabilities are kept in static fields and handed back by the
 * overridden properties. Display chooses between a placeholder box, a control placed at an
 * absolute position and a control placed by layout. In the two live cases it stores the picker's
 * result back into Value before calling checkEvents(). The SetDefault methods connect a DataSource
 * to Value's read side or write side.
 */
using UnityEngine;
using UnityEditor;
using System;

namespace CyraVia.SoldeVik
{
    [Serializable]
    [ElementInformation(typeof(GUIColorField), "GUIColorField", "valleMex", ElementGroups.GroupTypes.EDITOR_GUI)]
    public class GUIColorField : XGUIElement,IGUIItem
    {
        /// <summary>
        /// ElementName returns this name, which differs from the "GUIColorField" string given in
        /// the ElementInformation attribute.
        /// </summary>
        protected static string _elementName = "Color Field";

        /// <summary>
        /// These flags are static, so all GUIColorField instances share them. Colours, custom
        /// settings and layout options are on; style and children are off.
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
        /// The constructor sets this to default(Color), which is 0,0,0,0: black with zero alpha.
        /// </summary>
        public DataField<Color> Value;

        
        /// <summary>
        /// These overrides only return the static fields above.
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


        public GUIColorField()
            : base()
        {
            Value = new DataField<Color>(this, "Value", default(Color));
        }

        /// <summary>
        /// There is no Enabled check, so the element draws and runs checkEvents() whatever its
        /// enabled state.
        /// </summary>
        public override void Display(bool showDraggable = false)
        {
            // Specify places the control at rect(). Every other position type goes through
            // EditorGUILayout with getLayoutOptions().
            if (PositionType == XGUI.ElementPositionType.Specify)
            {
                // In drag mode a labelled box stands in for the picker, and Value is left
                // untouched for that pass.
                if (showDraggable)
                {
                    GUI.Box(rect(), "Color Field");
                }
                else
                {
                    // The picker's return value replaces Value.Value on every pass, changed or
                    // not.
                    Value.Value = EditorGUI.ColorField(rect(), content, Value.Value);
                }
            }
            else
            {
                // The layout path ignores showDraggable and always draws the live picker.
                Value.Value = EditorGUILayout.ColorField(content, Value.Value, getLayoutOptions());
            }
            // Reached on all three paths, including the placeholder box.
            checkEvents();
        }

        /// <summary>
        /// Binds the read side to the source and sets the value's Source to DataSource.
        /// </summary>
        public override void SetDefaultGetSource(DataSource dataSource)
        {
            Value.DataSource_Get = dataSource;
            Value.UseGet = true;
            Value.Source = SourceType.DataSource;

        }

        /// <summary>
        /// Binds the write side to the source; calling both setters leaves Source as DataSource
        /// either way.
        /// </summary>
        public override void SetDefaultSetSource(DataSource dataSource)
        {
            Value.DataSource_Set = dataSource;
            Value.UseSet = true;
            Value.Source = SourceType.DataSource;
        }
    }
}
