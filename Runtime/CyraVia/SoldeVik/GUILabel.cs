/*
 * Shows read-only content, text and image taken from the base content fields, either in a fixed
 * rectangle or through automatic layout, and then runs the event checks. The style name picks
 * between the default label look and a named style. createCanvasElement exports the label as a
 * canvas object built from a prefab under the given parent, copies the style's image onto it and
 * sets its text from the content text value.
 */
using UnityEngine;
using System;


namespace CyraVia.SoldeVik {
    [global::System.Serializable]
    [global::ElementInformation(typeof(GUILabel), "GUILabel", "valleMex",
    		ElementGroups.GroupTypes.GUI)]
    public class GUILabel : XGUIElement, IGUIItem {
    	protected static string _elementName = "Label";
    	protected static bool _AllowChildren = false;
    	protected static bool _UsesGUIContent = true;
    	protected static bool _canUseAbsolutePosition = true;
    	protected static ElementGroups.GroupTypes _elementGroup = ElementGroups.GroupTypes.GUI;
    	protected static bool _RequiresAbsolutePosition = false;
    	protected static bool _RequiresAutoPosition = false;
    	protected static bool _UsesStyle = true;
    	protected static bool _UsesGUIColors = true;
    	/// <summary>
    	/// No custom settings apply, because a label has only content, style and layout options.
    	/// </summary>
    	protected static bool _UsesCustomSettings = false;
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

        #region constructors

        /// <summary>
        /// The constructor sets nothing, so position type, style and size keep the values the base
        /// class starts with.
        /// </summary>
        public GUILabel() {
        }
        #endregion

        public override void Display(bool showDraggable = false) {
            // Unlike the button and sliders, the label is drawn the same way in the designer's
            // drag mode.
            if (Enabled == false) return;

            // Specify draws in rect(); with no style name, the default label style is used.
            if (PositionType == XGUI.ElementPositionType.Specify) {
                if(String.IsNullOrEmpty(MyStyleName)) GUI.Label(rect(), getContent());
                else GUI.Label(rect(), getContent(), getStyle());
            } else {
                // In automatic layout the layout options size the label, and GUILayout places it.
                if(String.IsNullOrEmpty(MyStyleName)) GUILayout.Label(getContent(), getLayoutOptions());
                else GUILayout.Label(getContent(), getStyle(), getLayoutOptions());
            }

            // Event checks run even though a label takes no input.
            checkEvents();
        }
        
        #region Canvas Methods

        public override void createCanvasElement(Vector2 offset, GameObject parent)
        {
			// As with the other exporters, the prefab path is relative to a Resources folder.
			GameObject canvasElement = GameObject.Instantiate(Resources.Load<GameObject>("canvas-prefabs/xgui_canvas_label"));
			canvasElement.transform.SetParent(parent.transform);
			
			// The offset returned here is not read again, since a label has no children to pass it
			// to.
			offset = setBaseCanvasData(offset, canvasElement);
			
			// The canvas background comes from the style, and the text comes from _ContentText.
			SetCanvasImageFromStyle(canvasElement);
			
			// _ContentText is dereferenced without a check, so it must exist when the label is
			// exported.
			SetCanvasText(canvasElement, _ContentText.Value);
		}

        #endregion
    }
}
