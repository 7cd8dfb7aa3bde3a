/*
 * Draws a separator in the automatic editor layout and has no other behaviour. Each static flag is
 * returned by the matching property override. Together they declare that the element takes no
 * children, GUI content, style, colours, custom settings or layout options, and cannot be placed
 * at an absolute position. Display makes one EditorGUILayout.Separator call when the element is
 * enabled, so it has to run during a GUI pass in which layout calls are valid.
 */
using UnityEditor;
using UnityEngine;
using System;

namespace CyraVia.SoldeVik
{
    [Serializable]
    [ElementInformation(typeof(GUISeperator), "GUISeperator", "valleMex",  ElementGroups.GroupTypes.EDITOR_GUI)]
    public class GUISeperator : XGUIElement, IGUIItem
    {
        /// <summary>
        /// Static, so every separator instance shares this one name, which ElementName returns.
        /// </summary>
        protected static string _elementName = "Seperator";

        protected static bool _AllowChildren = false;
        protected static bool _UsesGUIContent = false;
        protected static bool _canUseAbsolutePosition = false;
        protected static ElementGroups.GroupTypes _elementGroup = ElementGroups.GroupTypes.EDITOR_GUI;

        protected static bool _RequiresAbsolutePosition = false;
        protected static bool _RequiresAutoPosition = false;

        protected static bool _UsesStyle = false;
        protected static bool _UsesGUIColors = false;
        protected static bool _UsesCustomSettings = false;
        protected static bool _UsesLayoutOptions = false;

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
        /// <summary>
        /// False because Display only ever makes the layout call and never reads rect(), so a
        /// specified position would have nothing to act on.
        /// </summary>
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

        public GUISeperator()
        {
        }


        /// <summary>
        /// showDraggable is not read, so the separator looks the same in preview and in live use.
        /// </summary>
        public override void Display(bool showDraggable = false)
        {
            // A disabled separator emits nothing, so the controls around it close up.
            if (!Enabled) return;

            EditorGUILayout.Separator();
        }


    }
}
