/*
 * Draws a button element either at a fixed rectangle or through automatic layout, and responds to
 * a click by reading its OnClick field. In drag mode it draws a label styled like a button, which,
 * unlike GUI.Button, does not react to the mouse. Each path picks the unstyled overload when no
 * style name is set. For canvas output it instantiates a button prefab from Resources under the
 * given parent, then applies the base element data and the style's image.
 */
using UnityEngine;
using System;

namespace CyraVia.SoldeVik {
    [global::System.Serializable]
    [global::ElementInformation(typeof(GUIButton), "GUIButton", "valleMex",
    		ElementGroups.GroupTypes.GUI)]
    public class GUIButton : XGUIElement, IGUIItem {
    	/// <summary>
    	/// Static per-type settings returned by the overrides below; because they are static,
    	/// changing one affects every GUIButton.
    	/// </summary>
    	protected static string _elementName = "Button";
    	protected static bool _AllowChildren = false;
    	protected static bool _UsesGUIContent = true;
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

        public DataField<object> OnClick;

        #region constructors

        public GUIButton() {
        	OnClick = new DataField<object>(true, this, "OnClick"); 
            // Button is the default style. Clearing the name makes Display use the overloads that
            // take no style argument.
            MyStyleName = "Button";	
        }

        #endregion

        #region Canvas Methods

        public override void createCanvasElement(Vector2 offset, GameObject parent)
            {
    			// Resources.Load finds the prefab by its path under a Resources folder; the new
    			// instance is then parented to the given object.
    			GameObject canvasElement = GameObject.Instantiate(Resources.Load<GameObject>("canvas-prefabs/xgui_canvas_button"));
    			canvasElement.transform.SetParent(parent.transform);
    			
    			// The shared element data is applied to the new object before the style's image is
    			// set on it.
    			offset = setBaseCanvasData(offset, canvasElement);
    			
    			SetCanvasImageFromStyle(canvasElement);
        	}

        #endregion

        public override void Display(bool showDraggable = false)
        {
            if (Enabled == false) return;

            // Specify draws at the element's own rect(); any other position type goes through
            // GUILayout with the element's layout options.
            if (PositionType == XGUI.ElementPositionType.Specify)
            {
                if (showDraggable)
                {
                    // In drag mode a label replaces the button, so clicks are not turned into
                    // OnClick reads while elements are being arranged.
                    if (String.IsNullOrEmpty(MyStyleName)) GUI.Label(rect(), getContent(), "Button");
                    else GUI.Label(rect(), getContent(), getStyle());
                }
                else
                {
                    if (String.IsNullOrEmpty(MyStyleName))
                    {
                        if (GUI.Button(rect(), getContent()))
                        {
                            // Reading OnClick.Value is the button's only response to a click; the
                            // value read is not kept.
                            if (OnClick != null)
                            {
                                object obj = OnClick.Value;
                            }
                        }
                    }
                    else
                    {
                        if (GUI.Button(rect(), getContent(), getStyle()))
                        {
                            if (OnClick != null)
                            {
                                object obj = OnClick.Value;
                            }
                        }
                    }
                }
            }
            else
            {
                if (String.IsNullOrEmpty(MyStyleName))
                {
                    if (GUILayout.Button(getContent(), getLayoutOptions()))
                    {
                        if (OnClick != null)
                        {
                            object obj = OnClick.Value;
                        }
                    }
                }
                else
                {
                    if (GUILayout.Button(getContent(), getStyle(), getLayoutOptions()))
                    {
                        if (OnClick != null)
                        {
                            object obj = OnClick.Value;
                        }
                    }
                }
            }

            // Runs after drawing in every enabled path, including drag mode.
            checkEvents();
        }
    }
}
