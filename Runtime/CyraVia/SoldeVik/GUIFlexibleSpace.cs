/*
 * Inserts a stretchable gap into an automatic GUILayout row or column, pushing the neighbouring
 * elements apart. It cannot be placed absolutely, has no content, style or children, and turns
 * event handling off, so while enabled Display does nothing but emit the space.
 */
using UnityEngine;
using System;

namespace CyraVia.SoldeVik
{
    [global::System.Serializable]
    [global::ElementInformation(typeof(GUIFlexibleSpace), "GUIFlexibleSpace", "valleMex",
    		ElementGroups.GroupTypes.GUI)]
    public class GUIFlexibleSpace : XGUIElement, IGUIItem
    {
    	protected static string _elementName = "Flexible Space";
    	protected static bool _AllowChildren = false;
    	protected static bool _UsesGUIContent = false;
    	/// <summary>
    	/// A flexible space only has meaning inside GUILayout, so absolute placement is refused.
    	/// </summary>
    	protected static bool _canUseAbsolutePosition = false;
    	protected static ElementGroups.GroupTypes _elementGroup = ElementGroups.GroupTypes.GUI;
    	protected static bool _RequiresAbsolutePosition = false;
    	protected static bool _RequiresAutoPosition = false;
    	protected static bool _UsesStyle = false;
    	protected static bool _UsesGUIColors = false;
    	protected static bool _UsesCustomSettings = false;
    	protected static bool _UsesLayoutOptions = false;
    	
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
        /// <summary>
        /// With event handlers off, Display never calls checkEvents.
        /// </summary>
        public override bool UseEventHandlers { get { return false; } }

        #region constructors

        /// <summary>
        /// No fields or defaults are needed, because the element has no size, style or content of
        /// its own.
        /// </summary>
        public GUIFlexibleSpace()
        {
        }
        #endregion

        public override void Display(bool showDraggable = false)
        {
            // A disabled space emits nothing, so the siblings it would have pushed apart close up.
            if (Enabled == false) return;

            // Uses a static Interface to the GUILayout flexible space.
            GUILayout.FlexibleSpace();
        }
    }
}
