/*
 * Draws one image, taken from the element's content image field, into a fixed rectangle, fitted by
 * the chosen scale mode. Display reads the image each frame and skips drawing while it is null,
 * but still runs the event checks afterwards. HasErrors and GetErrorMessage apply the same null
 * test, so the editor can flag an element with no image and show why. The element requires
 * absolute placement and takes no children, style or layout options.
 */
using UnityEngine;
using System;

namespace CyraVia.SoldeVik
{
    [global::System.Serializable]
    [global::ElementInformation(typeof(GUIDrawTexture), "GUIDrawTexture", "valleMex",
    		ElementGroups.GroupTypes.GUI)]
    public class GUIDrawTexture : XGUIElement, IGUIItem
    {
    	protected static string _elementName = "Draw Texture";
    	protected static bool _AllowChildren = false;
    	protected static bool _UsesGUIContent = true;
    	protected static bool _canUseAbsolutePosition = true;
    	protected static ElementGroups.GroupTypes _elementGroup = ElementGroups.GroupTypes.GUI;
    	/// <summary>
    	/// Because absolute placement is required, Display has no GUILayout branch and always draws
    	/// at Position with Size.
    	/// </summary>
    	protected static bool _RequiresAbsolutePosition = true;
    	protected static bool _RequiresAutoPosition = false;
    	protected static bool _UsesStyle = false;
    	protected static bool _UsesGUIColors = true;
    	protected static bool _UsesCustomSettings = true;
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
        /// Sets how the image fits when its aspect ratio differs from Size.
        /// </summary>
        public ScaleMode TextureScaleMode;
        #region constructors

        public GUIDrawTexture()
        {
            // Specify placement matches the required absolute position, since Display only ever
            // reads Position and Size.
            PositionType = XGUI.ElementPositionType.Specify;

            // Sets an initial size so it's visible in GUI Mode
            Size = new Vector2(64, 64);
        }
        #endregion

        public override void Display(bool showDraggable = false)
        {
            if (Enabled == false) return;

            // The content image field itself may be null, so it is tested before its Value is
            // read.
            if (_ContentImage != null) {
                UnityEngine.Texture texture = _ContentImage.Value;

                // A null image draws nothing, but the element still reaches checkEvents below. A
                // TextureScaleMode that was never set keeps the enum's zero value.
                if (texture != null)
                    GUI.DrawTexture(new Rect(this.Position, this.Size), _ContentImage.Value, TextureScaleMode);
            }

            checkEvents();
        }

        /// <summary>
        /// Keep this condition the same as the one in GetErrorMessage.
        /// </summary>
        public override bool HasErrors()
        {
            // A missing field and an empty image both count as an error; GetErrorMessage below
            // must test the same two cases.
            if (_ContentImage == null || _ContentImage.Value == null) return true;

            return false;
        }

        public override string GetErrorMessage()
        {
            if (_ContentImage == null || _ContentImage.Value == null) return "You must select a content image.";
            
            return "";
        }
    }
}
