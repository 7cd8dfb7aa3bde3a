/*
 * Defines a code-group element whose only enabled capabilities are holding variables and using
 * custom settings; it refuses children, style, colours, layout options, GUI content and event
 * handlers, and neither requires nor may use any positioning. Its Display method draws nothing.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
namespace CyraVia.SoldeVik
{
    /// <summary>
    /// Registered through ElementInformation under the display name "Local Variable" in the CODE
    /// group; each capability is a protected static field returned by an overriding property, so
    /// one value is shared by all instances.
    /// </summary>
    [Serializable]
    [ElementInformation(typeof(LocalVariable), "Local Variable", "Example Author", ElementGroups.GroupTypes.CODE)]
    public class LocalVariable : XGUIElement, IGUIItem
    {
        protected static string _elementName = "Local Variable";
        public override string ElementName
        {
            get
            {
                return _elementName;
            }
        }

        protected static bool _AllowChildren = false;
        public override bool AllowChildren
        {
            get
            {
                return _AllowChildren;
            }
        }

        /// <summary>
        /// Together with custom settings, the only capability this element turns on.
        /// </summary>
        protected static bool _AllowVariables = true;
        public override bool AllowVariables
        {
            get
            {
                return _AllowVariables;
            }
        }

        /// <summary>
        /// GUI content, style and colours are all off, in line with a Display that draws nothing.
        /// </summary>
        protected static bool _UsesGUIContent = false;
        public override bool UsesGUIContent
        {
            get
            {
                return _UsesGUIContent;
            }
        }

        protected static bool _canUseAbsolutePosition = false;
        public override bool canUseAbsolutePosition
        {
            get
            {
                return _canUseAbsolutePosition;
            }
        }

        protected static ElementGroups.GroupTypes _elementGroup = ElementGroups.GroupTypes.CODE;
        public override ElementGroups.GroupTypes ElementGroup
        {
            get
            {
                return _elementGroup;
            }
        }

        protected static bool _RequiresAbsolutePosition = false;
        public override bool RequiresAbsolutePosition
        {
            get
            {
                return _RequiresAbsolutePosition;
            }
        }

        protected static bool _RequiresAutoPosition = false;
        public override bool RequiresAutoPosition
        {
            get
            {
                return _RequiresAutoPosition;
            }
        }

        protected static bool _UsesStyle = false;
        public override bool UsesStyle
        {
            get
            {
                return _UsesStyle;
            }
        }

        protected static bool _UsesGUIColors = false;
        public override bool UsesGUIColors
        {
            get
            {
                return _UsesGUIColors;
            }
        }

        protected static bool _UsesCustomSettings = true;
        public override bool UsesCustomSettings
        {
            get
            {
                return _UsesCustomSettings;
            }
        }

        protected static bool _UsesLayoutOptions = false;
        public override bool UsesLayoutOptions
        {
            get
            {
                return _UsesLayoutOptions;
            }
        }

        /// <summary>
        /// Returns a constant false directly, unlike the other flags, which read a static field.
        /// </summary>
        public override bool UseEventHandlers
        {
            get
            {
                return false;
            }
        }

        public LocalVariable()
        {
        }

        /// <summary>
        /// Draws nothing, whatever showDraggable is.
        /// </summary>
        public override void Display(bool showDraggable = false)
        {
        }

    }
}
