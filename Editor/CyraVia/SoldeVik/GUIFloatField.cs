/*
 * Wraps Unity's editor float field as a serialisable catalogue element backed by a
 * DataField<float>. Its fixed capabilities are static fields returned through the overridden
 * properties. Display returns at once when the element is disabled. Otherwise it draws a
 * placeholder box, an absolutely placed field or a layout-placed field, passing getStyle() only
 * when MyStyleName is set. After a live draw the parsed float is written back into Value, and
 * checkEvents() is then called. The SetDefault methods attach a DataSource to Value for reading or
 * writing.
 */
using UnityEngine;
using UnityEditor;
using System;

namespace CyraVia.SoldeVik
{
    [Serializable]
    [ElementInformation(typeof(GUIFloatField), "GUIFloatField", "valleMex", ElementGroups.GroupTypes.EDITOR_GUI)]
    public class GUIFloatField : XGUIElement,IGUIItem
    {
        /// <summary>
        /// ElementName returns "Float Field". The ElementInformation attribute uses
        /// "GUIFloatField".
        /// </summary>
        protected static string _elementName = "Float Field";

        /// <summary>
        /// These flags are static, so they are common to all GUIFloatField instances. Style,
        /// colours, custom settings and layout options are enabled; children are not.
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
        /// Starts at 0f, set in the constructor.
        /// </summary>
        public DataField<float> Value;
        

        /// <summary>
        /// Each override returns its static field.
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


        public GUIFloatField()
            : base()
        {
            Value = new DataField<float>(this, "Value", 0f);
        }

        /// <summary>
        /// Unlike the double field, this element checks Enabled before drawing.
        /// </summary>
        public override void Display(bool showDraggable = false)
		{
			// A disabled element returns before drawing, so neither the field nor checkEvents()
			// runs.
			if(!Enabled) return;

			// Specify draws into rect(). All other position types use EditorGUILayout with
			// getLayoutOptions().
			if (PositionType == XGUI.ElementPositionType.Specify)
			{
				// Drag mode shows a labelled box in place of the field, and Value keeps its
				// number.
				if(showDraggable)
				{
					GUI.Box(rect(),"Float Field");
				}
				else
				{
					// A null or empty MyStyleName picks the overload without a style; any other
					// name passes getStyle(). The field is drawn without a label.
					if(string.IsNullOrEmpty(MyStyleName))
						Value.Value = EditorGUI.FloatField(rect(), Value.Value);
					else Value.Value = EditorGUI.FloatField(rect(), Value.Value, getStyle());
				}
			}
			else 
			{
				// Same style choice as the absolute path, plus layout options. This path draws the
				// live field even when showDraggable is set.
				if(string.IsNullOrEmpty(MyStyleName))
					Value.Value =  EditorGUILayout.FloatField( Value.Value, getLayoutOptions());
				else Value.Value =  EditorGUILayout.FloatField( Value.Value, getStyle(), getLayoutOptions());
			}
            // Reached on every path that passes the Enabled check.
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
