/*
 * Inserts a small gap into the automatic editor layout and holds no value or data binding. Its
 * static flags, each returned by the matching override, declare that it takes no children,
 * content, style, colours, custom settings or layout options, and cannot use absolute placement.
 * Display calls EditorGUILayout.Space when the element is enabled and then calls checkEvents, so
 * it must run inside a GUI layout pass.
 */
using UnityEditor;
using UnityEngine;
using System;

namespace CyraVia.SoldeVik
{
    [Serializable]
    [ElementInformation(typeof(GUISpace), "GUISpace", "valleMex",  ElementGroups.GroupTypes.EDITOR_GUI)]
    public class GUISpace : XGUIElement, IGUIItem
    {
        protected static string _elementName = "Space";

        protected static bool _AllowChildren = false;
        protected static bool _UsesGUIContent = false;
        /// <summary>
        /// False because Display has no rect() branch and always goes through layout.
        /// </summary>
        protected static bool _canUseAbsolutePosition = false;
        protected static ElementGroups.GroupTypes _elementGroup = ElementGroups.GroupTypes.EDITOR_GUI;

        protected static bool _RequiresAbsolutePosition = false;
        protected static bool _RequiresAutoPosition = false;

        protected static bool _UsesStyle = false;
        protected static bool _UsesGUIColors = false;
        protected static bool _UsesCustomSettings = false;
        /// <summary>
        /// False, since the Space call in Display is given no layout options.
        /// </summary>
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

        public GUISpace()
        {
        }


        /// <summary>
        /// showDraggable is not read, so the preview looks the same as the live view.
        /// </summary>
        public override void Display(bool showDraggable = false)
        {
            // A disabled space adds no gap and also skips checkEvents.
            if (!Enabled) return;


            EditorGUILayout.Space();
            // Called after the gap, so it runs once per enabled draw.
            checkEvents();
        }


    }
}
