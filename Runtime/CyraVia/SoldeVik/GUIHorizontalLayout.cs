/*
 * Groups its children into one horizontal GUILayout row, optionally drawn over a style background.
 * Display opens the row, draws each child through the shared layout helper and closes the row, and
 * it makes no event checks. createCanvasElement exports the group as a canvas object built from a
 * prefab, then asks each child to export itself under it, passing on the offset returned by the
 * base setup.
 */
using UnityEngine;
using System;

namespace CyraVia.SoldeVik
{
    [global::System.Serializable]
    [global::ElementInformation(typeof(GUIHorizontalLayout), "GUIHorizontalLayout", "valleMex",
    		ElementGroups.GroupTypes.GUI)]
    public class GUIHorizontalLayout : XGUIElement, IGUIItem
    {
    	protected static string _elementName = "Horizontal Layout";
    	protected static bool _AllowChildren = true;
    	protected static bool _UsesGUIContent = false;
    	/// <summary>
    	/// A row only exists in automatic layout, so absolute placement is refused and auto
    	/// placement is required.
    	/// </summary>
    	protected static bool _canUseAbsolutePosition = false;
    	protected static ElementGroups.GroupTypes _elementGroup = ElementGroups.GroupTypes.GUI;
    	protected static bool _RequiresAbsolutePosition = false;
    	protected static bool _RequiresAutoPosition = true;
    	protected static bool _UsesStyle = true;
    	protected static bool _UsesGUIColors = true;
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
        /// Position type is left alone here, because this element is always placed by GUILayout.
        /// </summary>
        public GUIHorizontalLayout()
        {
            // Sets an initial GUIStyle so it's visible in GUI Mode
            MyStyleName = "Box";
        }
        #endregion

        public override void Display(bool showDraggable = false)
        {
            // A disabled row also hides all of its children, since they are drawn only inside it.
            if (Enabled == false) return;

            // Begins layout with or without GUIStyle
            if (String.IsNullOrEmpty(MyStyleName))
                GUILayout.BeginHorizontal(getLayoutOptions());
            else
                GUILayout.BeginHorizontal(getStyle(), getLayoutOptions());

            // Children must be drawn between BeginHorizontal and EndHorizontal to share the row.
            // Removing EndHorizontal would unbalance the layout stack.
            Layout.DisplayElementChildren(this, showDraggable);
            
            // Unlike the single controls, this element does not call checkEvents after drawing.
            GUILayout.EndHorizontal();
        }
        
        #region Canvas Methods

        /// <summary>
        /// Builds the canvas object for the row first, so that each child has a parent to attach
        /// to.
        /// </summary>
        public override void createCanvasElement(Vector2 offset, GameObject parent)
            {
    			// The prefab must be under a Resources folder at this path; Instantiate receives
    			// whatever Resources.Load returns.
    			GameObject canvasElement = GameObject.Instantiate(Resources.Load<GameObject>("canvas-prefabs/xgui_canvas_horizontal_layout_group"));
    			canvasElement.transform.SetParent(parent.transform);
    			
    			// The offset returned here is reused for every child below, so the children are
    			// exported relative to this group.
    			offset = setBaseCanvasData(offset, canvasElement);
    			
    			SetCanvasImageFromStyle(canvasElement);
    			
    			// Each child is exported with the offset returned by setBaseCanvasData and is
    			// parented to this group's canvas object.
    			for (int i=0; i < _children.Count; i++) {
    				// Children are exported in list order, and SetParent adds each one as the last
    				// sibling, so the canvas order matches the drawn row.
    				_children[i].createCanvasElement(offset, canvasElement);
    			}
        	}

        #endregion
    }
}
