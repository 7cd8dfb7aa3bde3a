/*
 * Element extends ElementProperties with a display texture and a style.
 */
using UnityEngine;
#pragma warning disable 0219
namespace XGUICore.UI
{
    public class Element : ElementProperties
    {
        protected Texture2D _DisplayTexture;
        protected Style _Style;
    }
}
