/*
 * Emits runtime GUI code that draws a tiled texture element. The draw call is wrapped between the
 * element's pre- and post-display code at the current indentation.
 */
using System;

namespace CyraVia.SoldeVik {

    public class DrawTiledTexture_Generator : ElementCodeGenerator, IElementCodeGenerator {

        public override Type ElementType {
            get {
                return typeof(DrawTiledTexture);
            }
        }

        /// <summary>
        /// Draws the texture repeated over the element's rect: the texture coordinates are the
        /// element size divided by the texture size.
        /// </summary>
        public override string GetDisplayCode(IElement element) {
            // A disabled element produces no code at all, not even its pre- and post-display
            // parts.
            if (!element.Enabled) return "";
            var sb = new System.Text.StringBuilder();
            var varName = element.CodeName;
            sb.AppendLine(GetPreDisplayCode(element));
            sb.Append(XGUIEditor.LayoutGenerator.GetCodeDepthPadding());
            var item = (DrawTiledTexture)element;
            string texture = item.TextureToDraw.GetCodeValue();
            // The braces keep the local {0}_Texture name scoped to this block. An empty texture
            // value becomes null, which skips drawing. A 200 by 100 element with a 50 by 50
            // texture gives coordinates 4 by 2, so the texture repeats four times across and twice
            // down.
            sb.AppendFormat("{{ Texture {0}_Texture = {1}; if ({0}_Texture != null) GUI.DrawTextureWithTexCoords({2}, {0}_Texture, new Rect(0f, 0f, {3}f / {0}_Texture.width, {4}f / {0}_Texture.height)); }}\r\n",
                varName, string.IsNullOrEmpty(texture) ? "null" : texture, RectVariableCodeValue(element), element.Size.x.ToString(System.Globalization.CultureInfo.InvariantCulture), element.Size.y.ToString(System.Globalization.CultureInfo.InvariantCulture));
           sb.AppendLine(GetPostDisplayCode(element));

            return sb.ToString();
        }

    }
}
