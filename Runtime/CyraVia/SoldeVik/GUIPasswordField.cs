/*
 * Shows a masked, editable text field whose text is kept in a string data field. Each frame
 * Display draws it in a fixed rectangle or through GUILayout, writes the edited text back into
 * Value and then runs the event checks. In the designer's drag mode only a placeholder box
 * appears. The two SetDefault methods bind Value to a data source for reading and for writing.
 */
using UnityEngine;
using System;

namespace CyraVia.SoldeVik
{
    [global::System.Serializable]
    [global::ElementInformation(typeof(GUIPasswordField), "GUIPasswordField", "valleMex",
    		ElementGroups.GroupTypes.GUI)]
    public class GUIPasswordField : XGUIElement, IGUIItem
    {
    	protected static string _elementName = "Password Field";
    	protected static bool _AllowChildren = false;
    	protected static bool _UsesGUIContent = false;
    	protected static bool _canUseAbsolutePosition = true;
    	protected static ElementGroups.GroupTypes _elementGroup = ElementGroups.GroupTypes.GUI;
    	protected static bool _RequiresAbsolutePosition = false;
    	protected static bool _RequiresAutoPosition = false;
    	protected static bool _UsesStyle = true;
    	protected static bool _UsesGUIColors = true;
    	protected static bool _UsesCustomSettings = true;
    	protected static bool _UsesLayoutOptions = true;
    	
    	public override string ElementName {get{return _elementName;}}
    	public override bool AllowChildren {get{return _AllowChildren;}}
    	public override bool UsesGUIContent {get{return _UsesGUIContent;}}
    	public override bool canUseAbsolutePosition {get{return _canUseAbsolutePosition;}}
    	public override ElementGroups.GroupTypes ElementGroup {get{return _elementGroup;}}
    	public override bool RequiresAbsolutePosition {get{return _RequiresAbsolutePosition;}}
    	public override bool RequiresAutoPosition {get{return _RequiresAutoPosition;}}
    	public override bool UsesStyle {get{return _UsesStyle;}}
    	public override bool UsesGUIColors {get{return _UsesGUIColors;}}
    	public override bool UsesCustomSettings { get { return _UsesCustomSettings; } }
    	public override bool UsesLayoutOptions { get { return _UsesLayoutOptions; } }

        public DataField<string> Value;

        public DataField<string> PasswordChar;

        #region constructors

        public GUIPasswordField() 
        {
           // The value starts as an empty string rather than null.
           Value = new DataField<string>(this, "Value", "");
           PasswordChar = new DataField<string>(this, "PasswordChar", "*");
        }
        #endregion

        public override void Display(bool showDraggable = false)
        {
            if (Enabled == false) return;

            // Specify uses rect() for absolute placement; any other position type uses the
            // GUILayout calls below.
            if (PositionType == XGUI.ElementPositionType.Specify)
            {
                if (showDraggable)
                {
                    // In the designer's drag mode only a placeholder box is drawn, so the stored
                    // value is neither shown nor edited.
                    GUI.Box(rect(), "Password Field");
                }
                else
                {
                    // With no style name, the built-in text field look is used.
                    if (String.IsNullOrEmpty(MyStyleName))
                    {
                        // The call returns the text after this frame's edits, so assigning it back
                        // keeps Value in step; typing one character into "ab" stores "abc".
                        Value.Value = GUI.PasswordField(rect(), Value.Value, '*');
                    }
                    else
                    {
                        Value.Value = GUI.PasswordField(rect(), Value.Value, '*', getStyle());
                    }
                }
            }
            else
            {
                // There is no draggable preview in automatic layout, so the field stays editable
                // even when showDraggable is true.
                if (String.IsNullOrEmpty(MyStyleName))
                    Value.Value = GUILayout.PasswordField(Value.Value, '*', getLayoutOptions());
                else
                    Value.Value = GUILayout.PasswordField(Value.Value, '*', getStyle(), getLayoutOptions());
            }

            // Event checks run after the text has been stored, so they see this frame's value.
            checkEvents();
        }

        /// <summary>
        /// Only Value is bound. PasswordChar keeps its own source.
        /// </summary>
        public override void SetDefaultGetSource(DataSource dataSource)
        {
            // Binds reading only; the source, the UseGet flag and the Source kind are set
            // together.
            Value.DataSource_Get = dataSource;
            Value.UseGet = true;
            Value.Source = SourceType.DataSource;
        }

        /// <summary>
        /// Typed text assigned to Value in Display uses this write binding once UseSet is on; the
        /// same source may also be passed to SetDefaultGetSource.
        /// </summary>
        public override void SetDefaultSetSource(DataSource dataSource)
        {
            Value.DataSource_Set = dataSource;
            Value.UseSet = true;
            Value.Source = SourceType.DataSource;
        }
    }
}
