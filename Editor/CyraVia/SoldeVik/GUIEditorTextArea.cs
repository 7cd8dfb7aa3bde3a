/*
 * Exposes Unity's editor multi-line text area as a serialisable catalogue element whose text lives
 * in a DataField<string>. Static fields hold the element's fixed capabilities and are returned by
 * the overridden properties. Display draws a placeholder box, an absolutely placed area or a
 * layout-placed area. MyStyleName decides whether getStyle() is passed. After a live draw the
 * edited text is written back into Value, and checkEvents() follows. The SetDefault methods bind a
 * DataSource to Value for reading or writing.
 */
using UnityEngine;
using UnityEditor;
using System;

namespace CyraVia.SoldeVik
{
    [Serializable]
    [ElementInformation(typeof(GUIEditorTextArea), "GUIEditorTextArea", "valleMex", ElementGroups.GroupTypes.EDITOR_GUI)]
    public class GUIEditorTextArea : XGUIElement,IGUIItem
    {
		/// <summary>
		/// ElementName returns "Text Area". The ElementInformation attribute uses
		/// "GUIEditorTextArea".
		/// </summary>
		protected static string _elementName = "Text Area";

        /// <summary>
        /// These flags are static, so every GUIEditorTextArea shares them. Style, colours, custom
        /// settings and layout options are enabled; children are not.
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
		/// The constructor starts this as an empty string, not null.
		/// </summary>
		public DataField<string> Value;



        /// <summary>
        /// These overrides return the static flags unchanged.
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


        public GUIEditorTextArea()
            : base()
        {
			Value = new DataField<string>(this,"Value","");
        }

        /// <summary>
        /// There is no Enabled guard, so the area is drawn even when the element is disabled.
        /// </summary>
        public override void Display(bool showDraggable = false)
		{
			// Specify draws into rect(). Any other position type uses EditorGUILayout, which also
			// gets getLayoutOptions().
			if (PositionType == XGUI.ElementPositionType.Specify)
			{
				// Drag mode shows a labelled box instead of the editable area, and Value stays as
				// it was.
				if(showDraggable)
				{
					GUI.Box(rect(),"Text Area");
				}
				else
				{
					// An empty or null MyStyleName uses the area's default look; any other name
					// passes getStyle(). No label overload is used.
					if(string.IsNullOrEmpty(MyStyleName))
						Value.Value = EditorGUI.TextArea(rect(), Value.Value);
					else Value.Value = EditorGUI.TextArea(rect(), Value.Value, getStyle());
				}
			}
			else 
			{
				// Layout mode makes the same style choice plus getLayoutOptions(), and always
				// draws the live area regardless of showDraggable.
				if(string.IsNullOrEmpty(MyStyleName))
					Value.Value = EditorGUILayout.TextArea( Value.Value, getLayoutOptions());
				else Value.Value =  EditorGUILayout.TextArea( Value.Value,getStyle(), getLayoutOptions());
			}
            // Follows the draw on all paths, placeholder included.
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
