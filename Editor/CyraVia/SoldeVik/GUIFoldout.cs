/*
 * Presents Unity's editor foldout arrow as a serialisable catalogue element whose expanded state
 * is a DataField<bool>. Unlike the value fields, it reports UsesGUIContent as true and takes its
 * label from getContent(). UsesStyle and UsesLayoutOptions are both false. Display returns early
 * when the element is disabled. Otherwise it draws a placeholder box or the foldout at rect() or
 * through layout, stores the toggled state in Value, and then calls checkEvents(). The SetDefault
 * methods attach a DataSource to Value's read or write side.
 */
using UnityEngine;
using UnityEditor;
using System;

namespace CyraVia.SoldeVik
{
    [Serializable]
    [ElementInformation(typeof(GUIFoldout), "GUIFoldout", "valleMex", ElementGroups.GroupTypes.EDITOR_GUI)]
    public class GUIFoldout : XGUIElement,IGUIItem
    {

        /// <summary>
        /// ElementName returns "Foldout", while the ElementInformation attribute registers
        /// "GUIFoldout".
        /// </summary>
        protected static string _elementName = "Foldout";

        /// <summary>
        /// These flags are static and shared by every GUIFoldout. GUI content is on, style and
        /// layout options are off, and AllowChildren is false.
        /// </summary>
        protected static bool _AllowChildren = false;
        protected static bool _UsesGUIContent = true;
        protected static bool _canUseAbsolutePosition = true;
        protected static ElementGroups.GroupTypes _elementGroup = ElementGroups.GroupTypes.EDITOR_GUI;
        protected static bool _RequiresAbsolutePosition = false;
        protected static bool _RequiresAutoPosition = false;
        protected static bool _UsesStyle = false;
        protected static bool _UsesGUIColors = true;
        protected static bool _UsesCustomSettings = true;
        protected static bool _UsesLayoutOptions = false;

        /// <summary>
        /// The constructor sets this to false, so the foldout starts collapsed.
        /// </summary>
        public DataField<bool> Value;
        
        /// <summary>
        /// These overrides only return the static flags.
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


        public GUIFoldout()
            : base()
        {
            Value = new DataField<bool>(this, "Value", false);
        }

        /// <summary>
        /// Display checks Enabled first, unlike the colour and curve fields.
        /// </summary>
        public override void Display(bool showDraggable = false)
		{
			// When disabled, nothing is drawn and checkEvents() is skipped.
			if(!Enabled) return;

			// Specify uses rect(); any other position type leaves placement to EditorGUILayout.
			if (PositionType == XGUI.ElementPositionType.Specify)
			{
				// In drag mode a labelled box replaces the arrow, and the expanded state is not
				// reassigned.
				if(showDraggable)
				{
					GUI.Box(rect(),"Foldout");
				}
				else
				{
                    // getContent() supplies the label. Clicking the arrow flips the returned bool,
                    // which is stored into Value on every pass.
                    Value.Value = EditorGUI.Foldout(rect(), Value.Value, getContent());
				}
			}
			else 
			{
                // No layout options are passed here, which matches UsesLayoutOptions being false.
                // showDraggable has no effect on this path.
                Value.Value = EditorGUILayout.Foldout(Value.Value, getContent());
			}
            // Runs after every drawn path, placeholder included.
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
