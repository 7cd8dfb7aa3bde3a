/*
 * Groups the visual and layout settings shared by elements and styles: name, font, text size,
 * colors, position, size, limits, margins and border. All fields are protected, so only subclasses
 * such as Element and Style can read or set them, and no public members are exposed.
 */
using UnityEngine;
#pragma warning disable 0219
namespace XGUICore.UI
{
    public class ElementProperties
    {
        protected string _Name;
        protected Font _Font;
        protected int _TextSize;
        protected int _LineHeight;
        protected Color _BackgroundColor;
        protected Color _BackgroundImage;
        protected Rect _BackgroundPosition;
        protected Color _Color;
        protected float _Left;
        protected float _Top;
        protected float _Width;
        protected float _Height;
        protected float _MaxWidth;
        protected float _MinWidth;
        protected float _MinHeight;
        protected float _MaxHeight;
        /// <summary>
        /// Margins are kept per side as four separate floats.
        /// </summary>
        protected float _MarginLeft;
        protected float _MarginTop;
        protected float _MarginRight;
        protected float _MarginBottom;
        protected BorderData _Border;



    }
}
