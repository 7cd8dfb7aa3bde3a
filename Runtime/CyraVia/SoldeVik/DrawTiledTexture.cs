/*
 * Draws one texture repeated across an absolutely positioned rectangle, as a GUI element with no
 * children, style or colours. The constructor fixes the position type and sets a starting size and
 * an empty texture field. Display reads that field each frame and scales the texture coordinates
 * by the element size. HasErrors and GetErrorMessage report the same missing-texture case.
 */
using UnityEngine;
using System;

namespace CyraVia.SoldeVik
{
    [global::System.Serializable]
    [global::ElementInformation(typeof(DrawTiledTexture), "DrawTiledTexture", "valleMex",
    		ElementGroups.GroupTypes.GUI)]
    public class DrawTiledTexture : XGUIElement, IGUIItem
    {
    	/// <summary>
    	/// Static per-type settings returned by the overrides below; because they are static,
    	/// changing one affects every DrawTiledTexture.
    	/// </summary>
    	protected static string _elementName = "Draw Tiled Texture";
    	protected static bool _AllowChildren = false;
    	protected static bool _UsesGUIContent = false;
    	protected static bool _canUseAbsolutePosition = true;
    	protected static ElementGroups.GroupTypes _elementGroup = ElementGroups.GroupTypes.GUI;
    	protected static bool _RequiresAbsolutePosition = true;
    	protected static bool _RequiresAutoPosition = false;
    	protected static bool _UsesStyle = false;
    	protected static bool _UsesGUIColors = false;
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

        public DataField<UnityEngine.Texture> TextureToDraw;


        #region constructors

        public DrawTiledTexture()
        {
            PositionType = XGUI.ElementPositionType.Specify;

            // Sets an initial size so it's visible in GUI Mode
            Size = new Vector2(64, 64);
            
            // The field starts with a null value, so a new element reports an error until a
            // texture is chosen.
            TextureToDraw = new DataField<UnityEngine.Texture>(this, "TextureToDraw", null);
        }
        #endregion

        public override void Display(bool showDraggable = false)
        {
            // A disabled element returns before drawing and before checkEvents runs.
            if (Enabled == false) return;

            if (TextureToDraw != null)
            {
                UnityEngine.Texture texture = TextureToDraw.Value;

                // The texture coordinates are the element size divided by the texture size. A
                // 64x64 element showing a 32x16 texture gets a 2 by 4 rect, so with a repeating
                // wrap mode the texture appears 2 times across and 4 times down.
                if (texture != null)
                    GUI.DrawTextureWithTexCoords(rect(), texture, new Rect(0f, 0f, Size.x / texture.width, Size.y / texture.height));
            }

            checkEvents();
        }

        public override bool HasErrors()
        {
            // Keep this condition the same as the one in GetErrorMessage, so the message is
            // non-empty exactly when this returns true.
            if (TextureToDraw == null || TextureToDraw.Value == null) return true;

            return false;
        }

        public override string GetErrorMessage()
        {
            if (TextureToDraw == null || TextureToDraw.Value == null) return "You must select a texture.";

            return "";
        }
    }
}
