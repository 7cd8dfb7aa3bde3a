/*
 * Turns Unity's editor double-precision number field into a serialisable catalogue element backed
 * by a DataField<double>. The overridden capability properties return static fields. Unlike the
 * Bounds, Color and Curve fields, UsesStyle is true here, and Display honours a named style when
 * MyStyleName is set. Display draws a placeholder, an absolutely placed field or a layout-placed
 * field. In the two live cases it writes the parsed number back into Value, and it then calls
 * checkEvents(). The SetDefault methods bind a DataSource to Value's read or write side.
 */
using UnityEngine;
using UnityEditor;
using System;

namespace CyraVia.SoldeVik
{
    [Serializable]
    [ElementInformation(typeof(GUIDoubleField), "GUIDoubleField", "valleMex", ElementGroups.GroupTypes.EDITOR_GUI)]
    public class GUIDoubleField : XGUIElement, IGUIItem
    {
        /// <summary>
        /// ElementName returns this name, while the ElementInformation attribute registers
        /// "GUIDoubleField".
        /// </summary>
        protected static string _elementName = "Double Field";

        /// <summary>
        /// These flags are static and shared by every GUIDoubleField. UsesStyle is true, so a style
        /// name can apply; children stay disabled.
        /// </summary>
        protected static bool _AllowChildren = false;
        protected static bool _UsesGUIContent = false;
        protected static bool _canUseAbsolutePosition = true;
        protected static ElementGroups.GroupTypes _elementGroup = ElementGroups.GroupTypes.EDITOR_GUI;
        protected static bool _RequiresAbsolutePosition = false;
        protected static bool _RequiresAutoPosition = false;
        protected static bool _UsesStyle = true;
        protected static bool _UsesGUIColors = true;
        protected static bool _UsesCustomSettings = true;
        protected static bool _UsesLayoutOptions = true;

        /// <summary>
        /// The constructor sets this to 0d.
        /// </summary>
        public DataField<double> Value;

        

        /// <summary>
        /// Each override returns the matching static field and nothing else.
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


        public GUIDoubleField()
            : base()
        {
            Value = new DataField<double>(this, "Value", 0d);
        }

        /// <summary>
        /// There is no Enabled check, so the field draws whatever its enabled state.
        /// </summary>
        public override void Display(bool showDraggable = false)
        {
            // Specify takes its rectangle from rect(). Other position types go through
            // EditorGUILayout with getLayoutOptions().
            if (PositionType == XGUI.ElementPositionType.Specify)
            {
                // In drag mode only a labelled box appears, and Value keeps its previous number.
                if (showDraggable)
                {
                    GUI.Box(rect(), "Double Field");
                }
                else
                {
                    // A null or empty MyStyleName selects the overload without a style; any other
                    // name routes through getStyle(). Neither overload takes a label, so the field
                    // is drawn without one.
                    if (string.IsNullOrEmpty(MyStyleName))
						Value.Value = EditorGUI.DoubleField(rect(), Value.Value);
					else Value.Value = EditorGUI.DoubleField(rect(), Value.Value, getStyle());
                }
            }
            else
            {
                // Makes the same style choice as the absolute path and adds getLayoutOptions().
                // showDraggable has no effect on this path.
                if (string.IsNullOrEmpty(MyStyleName))
					Value.Value =  EditorGUILayout.DoubleField( Value.Value, getLayoutOptions());
				else Value.Value =  EditorGUILayout.DoubleField( Value.Value, getStyle(), getLayoutOptions());
            }
            // Runs on every path, including the placeholder.
            checkEvents();
        }

        /// <summary>
        /// Binds the read side and sets the value's Source to DataSource.
        /// </summary>
        public override void SetDefaultGetSource(DataSource dataSource)
        {
            Value.DataSource_Get = dataSource;
            Value.UseGet = true;
            Value.Source = SourceType.DataSource;

        }

        /// <summary>
        /// Binds the write side and sets the value's Source to DataSource.
        /// </summary>
        public override void SetDefaultSetSource(DataSource dataSource)
        {
            Value.DataSource_Set = dataSource;
            Value.UseSet = true;
            Value.Source = SourceType.DataSource;
        }
    }
}
