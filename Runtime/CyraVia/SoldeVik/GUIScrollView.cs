/*
 * Draws a GUILayout scroll view that wraps child elements and keeps its scroll position in a bound
 * data field. The static flags, exposed through the overriding properties, mark the element as
 * accepting children, needing automatic layout and acting as a clip region. Display opens the view
 * at the current position, lets Layout draw the children inside it, then closes it. The position
 * Unity returns is written back, so scrolling persists from frame to frame. HasErrors and
 * GetErrorMessage flag the element when ScrollPos is a plain value rather than a data source.
 */
using System;
using CyraVia.SoldeVik;
using UnityEngine;

namespace CyraVia.SoldeVik
{
    [Serializable]
    [ElementInformation(typeof (GUIScrollView), "GUIScrollView", "Example Vendor",
        ElementGroups.GroupTypes.GUI)]
    public class GUIScrollView : XGUIElement, IGUIItem, IClipElement
    {
        /// <summary>
        /// Capability flags read only through the property overrides below; because they are
        /// static, changing one at runtime changes it for every GUIScrollView.
        /// </summary>
        protected static string _elementName = "ScrollView";
        protected static bool _AllowChildren = true;
        protected static bool _UsesGUIContent = false;
        protected static bool _canUseAbsolutePosition = false;
        protected static ElementGroups.GroupTypes _elementGroup = ElementGroups.GroupTypes.GUI;
        protected static bool _RequiresAbsolutePosition = false;
        protected static bool _RequiresAutoPosition = true;
        protected static bool _UsesStyle = false;
        protected static bool _UsesGUIColors = true;
        protected static bool _UsesCustomSettings = true;
        protected static bool _UsesLayoutOptions = true;
        protected static bool _IsClipRegion = true;

        /// <summary>
        /// Current scroll offset, read and overwritten on each Display call; the error check
        /// requires it to come from a data source.
        /// </summary>
        public DataField<Vector2> ScrollPos;
        public DataField<bool> AlwaysShowVertical;
        public DataField<bool> AlwaysShowHorizontal; 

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
        public override bool UsesLayoutOptions {
            get { return _UsesLayoutOptions; }
        }

        public override bool IsClipRegion
        {
            get { return _IsClipRegion; }
        }

        /// <summary>
        /// Returns the scroll offset unchanged, so it matches the position stored by the most
        /// recent Display call.
        /// </summary>
        public Vector2 InnerOffset
        {
            get { return ScrollPos.Value;}
        }
        public GUIScrollView(): base()
        {
            ScrollPos = new DataField<Vector2>(this, "ScrollPos", SourceType.DataSource, true);
            AlwaysShowVertical = new DataField<bool>(this,"AlwaysShowVertical", true);
            AlwaysShowHorizontal = new DataField<bool>(this, "AlwaysShowHorizontal", true);
        }

        public override void Display(bool showDraggable = false)
        {
            if (!Enabled)
                return;
            // BeginScrollView returns the position after this frame's input, and assigning it back
            // is what makes dragging stick; in this overload the horizontal flag comes before the
            // vertical one.
            ScrollPos.Value = GUILayout.BeginScrollView(ScrollPos.Value, AlwaysShowHorizontal.Value, AlwaysShowVertical.Value, getLayoutOptions());
            // Children are drawn between BeginScrollView and EndScrollView, so they are laid out
            // and clipped inside the scroll area.
            Layout.DisplayElementChildren(this,showDraggable);
            GUILayout.EndScrollView();
        }

        public override bool HasErrors()
        {
            // A literal value cannot take the position written back in Display, so only a
            // data-sourced ScrollPos passes.
            if(ScrollPos.Source == SourceType.Value)
                return true;
            return false;
        }

        public override string GetErrorMessage()
        {
            if(ScrollPos.Source == SourceType.Value)
                return "ScrollPos must be a datasource not a value type";
            return "";
        }

    }

}
