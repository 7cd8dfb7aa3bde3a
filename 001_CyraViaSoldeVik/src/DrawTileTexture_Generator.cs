using System;

namespace CyraVia.SoldeVik {

    public class DrawTileTexture_Generator : ElementCodeGenerator, IElementCodeGenerator {

        public override Type ElementType {
            get {
                return typeof(DrawTiledTexture);
            }
        }

        /// <summary>
        /// Emits only the pre- and post-display code around a padding line, with no drawing call
        /// between them.
        /// </summary>
        public override string GetDisplayCode(IElement element) {
            if (!element.Enabled) return "";
            var sb = new System.Text.StringBuilder();
            var varName = element.CodeName;
            sb.AppendLine(GetPreDisplayCode(element));
            sb.Append(XGUIEditor.LayoutGenerator.GetCodeDepthPadding());
            
           sb.AppendLine(GetPostDisplayCode(element));

            return sb.ToString();
        }

    }
}
