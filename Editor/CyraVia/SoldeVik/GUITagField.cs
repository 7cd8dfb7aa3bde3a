/*
 * Shows Unity's tag picker and keeps the chosen tag name in a string Value. Display always uses
 * automatic layout and passes the element's layout options to the picker. On each enabled pass it
 * writes the picker's result back into Value and then calls checkEvents. The two default-source
 * methods bind Value to a data source for reading, for writing, or both, and set its source type
 * to DataSource.
 */
using UnityEditor;
using UnityEngine;
using System;

namespace CyraVia.SoldeVik
{
    [Serializable]
    [ElementInformation(typeof(GUITagField), "GUITagField", "valleMex",  ElementGroups.GroupTypes.EDITOR_GUI)]
    public class GUITagField : XGUIElement, IGUIItem
    {
        /// <summary>
        /// Holds the tag name as plain text.
        /// </summary>
        public DataField<string> Value;

        protected static string _elementName = "Tag Field";

        protected static bool _AllowChildren = false;
        protected static bool _UsesGUIContent = false;
        protected static bool _canUseAbsolutePosition = false;
        protected static ElementGroups.GroupTypes _elementGroup = ElementGroups.GroupTypes.EDITOR_GUI;

        protected static bool _RequiresAbsolutePosition = false;
        /// <summary>
        /// Auto position is required and absolute position is refused. This matches Display, which
        /// has only the layout call and never reads rect().
        /// </summary>
        protected static bool _RequiresAutoPosition = true;

        protected static bool _UsesStyle = false;
        protected static bool _UsesGUIColors = true;
        protected static bool _UsesCustomSettings = true;
        /// <summary>
        /// True because Display passes getLayoutOptions() to the picker, so whatever that method
        /// returns shapes the control.
        /// </summary>
        protected static bool _UsesLayoutOptions = true;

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

        public GUITagField()
        {
            // Starts as an empty string, and that is what the picker is given until a tag is
            // chosen.
            Value = new DataField<string>(this, "Value", "");
        }


        /// <summary>
        /// showDraggable is not read, so the live picker is drawn in preview as well.
        /// </summary>
        public override void Display(bool showDraggable = false)
        {
            if (!Enabled) return;

           
            // Unity returns the passed value unless the user picks another tag, so Value changes
            // only on a pick. For example, Value "" becomes "Player" when Player is chosen.
            Value.Value = EditorGUILayout.TagField(Value.Value, getLayoutOptions());
            // Runs after the new tag is stored, so it sees this pass's value.
            checkEvents();
        }

        /// <summary>
        /// Binds Value for reading from the given data source and marks the field's source as
        /// DataSource.
        /// </summary>
        public override void SetDefaultGetSource(DataSource dataSource)
        {
            Value.DataSource_Get = dataSource;
            Value.UseGet = true;
            Value.Source = SourceType.DataSource;
        }

        /// <summary>
        /// Binds Value for writing to the given data source. Together with the get binding, this
        /// makes the picker two-way.
        /// </summary>
        public override void SetDefaultSetSource(DataSource dataSource)
        {
            Value.DataSource_Set = dataSource;
            Value.UseSet = true;
            // Sets the same Source value as the get method, so calling both in either order leaves
            // Source at DataSource.
            Value.Source = SourceType.DataSource;
        }

    }
}
