/*
 * Opens a GUILayout area at the element's fixed rectangle and lays out its child elements inside
 * it, acting as a clip region with zero inner offset. The constructor gives it the Box style and a
 * 150 by 150 size. Display places the children between BeginArea and EndArea and then checks
 * events.
 */
using UnityEngine;
using System;

namespace CyraVia.SoldeVik
{
    [global::System.Serializable]
    [global::ElementInformation(typeof(GUIArea), "GUIArea", "valleMex",
    		ElementGroups.GroupTypes.GUI)]
    public class GUIArea : XGUIElement, IGUIItem, IClipElement {
    	protected static string _elementName = "GUI Area";
    	protected static bool _AllowChildren = true;
    	protected static bool _UsesGUIContent = false;
    	protected static bool _canUseAbsolutePosition = true;
    	protected static ElementGroups.GroupTypes _elementGroup = ElementGroups.GroupTypes.GUI;
    	protected static bool _RequiresAbsolutePosition = true;
    	protected static bool _RequiresAutoPosition = false;
    	protected static bool _UsesStyle = true;
    	protected static bool _UsesGUIColors = true;
    	protected static bool _UsesCustomSettings = false;
    	protected static bool _UsesLayoutOptions = false;
    	/// <summary>
    	/// Static per-type settings returned by the overrides below; because they are static,
    	/// changing one affects every GUIArea.
    	/// </summary>
    	protected static bool _IsClipRegion = true;
    	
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
    	public override bool IsClipRegion {get{return _IsClipRegion;}}
    	/// <summary>
    	/// Children are placed with no extra offset from the area's origin.
    	/// </summary>
    	public Vector2 InnerOffset { get { return Vector2.zero; } }

        #region constructors

        public GUIArea()
        {
            // Sets an initial GUIStyle so it's visible in GUI Mode
            MyStyleName = "Box";

            PositionType = XGUI.ElementPositionType.Specify;

            // Sets an initial size so it's visible in GUI Mode
            Size = new Vector2(150, 150);
        }
        #endregion

        public override void Display(bool showDraggable = false)
        {
            // A disabled area skips drawing its children as well as checkEvents.
            if (Enabled == false) return;

            // An empty style name falls back to the unstyled BeginArea overload instead of looking
            // up a style.
            if (String.IsNullOrEmpty(MyStyleName))
            {
                GUILayout.BeginArea(rect());
            }
            else
            {
                GUILayout.BeginArea(rect(), getStyle());
            }

            // Children are drawn while the area is open, so their GUILayout calls are placed
            // relative to it.
            Layout.DisplayElementChildren(this, showDraggable);

            // This must close the BeginArea opened above; returning between the two would leave
            // Unity's GUILayout area stack unbalanced.
            GUILayout.EndArea();

            checkEvents();
        }
    }
}
