/*
 * Shows Unity's editor enum popup as a catalogue element whose selection is a boxed System.Enum
 * held in a DataField<Enum>. The overridden capability properties return static fields, and this
 * element reports UsesLayoutOptions as false. Display draws a placeholder box, an absolutely
 * placed popup or a layout-placed popup. It passes getStyle() when MyStyleName is set and writes
 * the chosen member back into Value before checkEvents(). The SetDefault methods bind a DataSource
 * to Value's read or write side.
 */
using UnityEngine;
using UnityEditor;
using System;

namespace CyraVia.SoldeVik
{
	/// <summary>
	/// Registered in the EDITOR_GUI group; this type carries no Serializable attribute.
	/// </summary>
	[ElementInformation(typeof(GUIEnumPopup), "GUIEnumPopup", "valleMex", ElementGroups.GroupTypes.EDITOR_GUI)]
    public class GUIEnumPopup : XGUIElement,IGUIItem
    {
        /// <summary>
        /// ElementName returns "Enum Popup". The ElementInformation attribute registers
        /// "GUIEnumPopup".
        /// </summary>
        protected static string _elementName = "Enum Popup";

        /// <summary>
        /// These flags are static and shared by all GUIEnumPopup instances. Style, colours and
        /// custom settings are on, and UsesLayoutOptions is false.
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
        protected static bool _UsesLayoutOptions = false;

        /// <summary>
        /// Typed as System.Enum, so it can hold a member of any enum type. Unity's EnumPopup lists
        /// the members of whatever enum type the current value has.
        /// </summary>
        public DataField<System.Enum> Value;

        /// <summary>
        /// These overrides return the static fields and nothing more.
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


        /// <summary>
        /// Starts on KeyCode.None, so the popup has choices to list until a source supplies a
        /// value.
        /// </summary>
        public GUIEnumPopup()
            : base()
        {
            Value = new DataField<Enum>(this, "Value", KeyCode.None);
        }

        /// <summary>
        /// There is no Enabled guard, so the popup draws in any enabled state.
        /// </summary>
        public override void Display(bool showDraggable = false)
		{
            // Specify places the popup at rect(). Other position types go through EditorGUILayout.
            if (PositionType == XGUI.ElementPositionType.Specify)
			{
				// In drag mode a box labelled "Popup Field" replaces the popup, and Value is left
				// alone.
				if(showDraggable)
				{
					GUI.Box(rect(),"Popup Field");
				}
				else
				{
					// A null or empty MyStyleName uses the overload without a style; any other
					// name passes getStyle(). Either way the selected member replaces Value.Value
					// on every pass.
					if(string.IsNullOrEmpty(MyStyleName))
						Value.Value =  EditorGUI.EnumPopup(rect(), Value.Value);
					else Value.Value =  EditorGUI.EnumPopup(rect(), Value.Value, getStyle());
				}
			}
			else 
			{
				// The layout path still passes getLayoutOptions() and makes the same style choice.
				// It always draws the live popup.
				if(string.IsNullOrEmpty(MyStyleName))
					Value.Value =  EditorGUILayout.EnumPopup( Value.Value, getLayoutOptions());
				else Value.Value =  EditorGUILayout.EnumPopup( Value.Value,getStyle(), getLayoutOptions());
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
