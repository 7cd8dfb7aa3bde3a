/*
 * Groups child elements in a vertical GUILayout column and can also build a matching canvas
 * hierarchy. It defaults to the Box style, so the column is framed unless MyStyleName is cleared.
 * Display opens the vertical group and draws the children through Layout on a white background. It
 * then restores the caller's colour, closes the group and runs checkEvents. createCanvasElement
 * instantiates a vertical-layout prefab under the given parent and recurses into each child,
 * passing the offset returned by setBaseCanvasData.
 */
using System;
using CyraVia.SoldeVik;
using UnityEngine;

namespace CyraVia.SoldeVik
{
    [Serializable]
    [ElementInformation(typeof (GUIVerticalLayout), "GUIVerticalLayout", "Example Vendor",
        ElementGroups.GroupTypes.GUI)]
    public class GUIVerticalLayout : XGUIElement, IGUIItem
    {
        /// <summary>
        /// Static flags shared by every instance. The element must be auto-positioned and has no
        /// absolute mode, since BeginVertical is a GUILayout group that takes no rect.
        /// </summary>
        protected static string _elementName = "Vertical Layout";
        protected static bool _AllowChildren = true;
        protected static bool _UsesGUIContent = false;
        protected static bool _canUseAbsolutePosition = false;
        protected static ElementGroups.GroupTypes _elementGroup = ElementGroups.GroupTypes.GUI;
        protected static bool _RequiresAbsolutePosition = false;
        protected static bool _RequiresAutoPosition = true;
        protected static bool _UsesStyle = true;
        protected static bool _UsesGUIColors = true;
        protected static bool _UsesCustomSettings = false;
        protected static bool _UsesLayoutOptions = true;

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

        public GUIVerticalLayout()
        {
            // Clearing this to null or empty makes Display fall back to the unstyled BeginVertical
            // overload.
            MyStyleName = "Box";
        }

        public override void Display(bool showDraggable = false)
        {
            // Returning here skips both BeginVertical and EndVertical, which keeps the group calls
            // balanced, and hides every child.
            if (!Enabled)
                return;

            if (string.IsNullOrEmpty(MyStyleName))
            {
                GUILayout.BeginVertical(getLayoutOptions());
            }
            else
            {
                GUILayout.BeginVertical(getStyle(),getLayoutOptions());
            }

            // Children are drawn with a white background colour; the previous colour is saved in
            // t and restored after them.
            Color t = GUI.backgroundColor;
            GUI.backgroundColor = Color.white;

            Layout.DisplayElementChildren(this,showDraggable);
            GUI.backgroundColor = t;

            // Must pair with the BeginVertical above on every path that opened it.
            GUILayout.EndVertical();

            checkEvents();

        }

        public override void createCanvasElement(Vector2 offset, GameObject parent)
        {
            // Resources.Load needs this prefab under a Resources folder at that path; each call
            // instantiates a new copy.
            GameObject canvasElement = GameObject.Instantiate(Resources.Load<GameObject>("canvas-prefabs/xgui_canvas_vertical_layout_group"));
            canvasElement.transform.SetParent(parent.transform);
            // The offset returned here, not the one passed in, is handed to every child, so the
            // children receive this element's adjusted offset.
            offset = setBaseCanvasData(offset,canvasElement);
            SetCanvasImageFromStyle(canvasElement);
            for (int i = 0; i < _children.Count; i++)
            {
                _children[i].createCanvasElement(offset,canvasElement);
            }
        }
    }
}
