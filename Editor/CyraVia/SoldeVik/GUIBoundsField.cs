/*
 * Shows Unity's editor Bounds control as a catalogue element and keeps its current value in a
 * DataField<Bounds>. The element's fixed capabilities sit in static fields that the overridden
 * properties return, so the surrounding element system can query them without reading the value.
 * On each Display call the control is drawn either at rect() or through automatic layout,
 * depending on PositionType. Whatever the control returns is written back into Value before
 * checkEvents() runs. The two SetDefault methods attach a DataSource to the read side or the write
 * side of Value.
 */
using UnityEngine;
using UnityEditor;

namespace CyraVia.SoldeVik
{
    /// <summary>
    /// Registers the type with the element catalogue under the EDITOR_GUI group, so it appears only
    /// among editor-side elements.
    /// </summary>
    [ElementInformation(typeof(GUIBoundsField), "Bounds Field", "valleMex", ElementGroups.GroupTypes.EDITOR_GUI)]
    public class GUIBoundsField : XGUIElement
    {
        /// <summary>
        /// ElementName returns this name. It is static, like the flags below, so every
        /// GUIBoundsField shares it, and changing it at runtime changes it for all instances.
        /// </summary>
        protected static string _elementName = "Bounds Field";

        /// <summary>
        /// Capability set: no children and no custom style. Placement may be absolute or automatic,
        /// with neither one forced. GUI colours, custom settings and layout options are all
        /// enabled.
        /// </summary>
        protected static bool _AllowChildren = false;
        protected static bool _UsesGUIContent = false;
        protected static bool _canUseAbsolutePosition = true;
        protected static ElementGroups.GroupTypes _elementGroup = ElementGroups.GroupTypes.EDITOR_GUI;
        protected static bool _RequiresAbsolutePosition = false;
        protected static bool _RequiresAutoPosition = false;
        protected static bool _UsesStyle = false;
        protected static bool _UsesGUIColors = true;
        protected static bool _UsesCustomSettings = true;
        protected static bool _UsesLayoutOptions = true;

        /// <summary>
        /// Starts as new Bounds(), which has a zero centre and zero size, until the control or a
        /// bound source changes it.
        /// </summary>
        public DataField<Bounds> Value;

        

        /// <summary>
        /// Each override below only returns its matching static field and reads no instance state.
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


        public GUIBoundsField()
            : base()
        {
            Value = new DataField<Bounds>(this, "Value", new Bounds());
        }

        /// <summary>
        /// showDraggable is not consulted here, so the live Bounds control is drawn in both modes.
        /// </summary>
        public override void Display(bool showDraggable = false)
		{
			// A disabled element draws nothing and also skips checkEvents().
			if(!Enabled) return;

            // Specify means the element takes an explicit rectangle from rect(). Any other
            // position type hands placement to the layout system, which also receives
            // getLayoutOptions().
            if (PositionType == XGUI.ElementPositionType.Specify)
            {
                    // The control's result is assigned on every pass, whether or not the user
                    // changed anything, so Value.Value is written once per Display.
                    Value.Value = EditorGUI.BoundsField(rect(), content, Value.Value);
            }
            else
            {
                Value.Value = EditorGUILayout.BoundsField(content, Value.Value, getLayoutOptions());
            }
            // Runs after the control on both placement paths.
            checkEvents();
        }

        /// <summary>
        /// Binds the value's read side to the given source and sets its Source to DataSource.
        /// </summary>
        public override void SetDefaultGetSource(DataSource dataSource)
        {
            Value.DataSource_Get = dataSource;
            Value.UseGet = true;
            Value.Source = SourceType.DataSource;

        }

        /// <summary>
        /// Write-side counterpart of SetDefaultGetSource. Both methods set Source to DataSource, so
        /// calling them in either order leaves it there.
        /// </summary>
        public override void SetDefaultSetSource(DataSource dataSource)
        {
            Value.DataSource_Set = dataSource;
            Value.UseSet = true;
            Value.Source = SourceType.DataSource;
        }
    }
}
