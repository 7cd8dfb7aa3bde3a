/*
 * Generates the source line that draws an element's texture with GUI.DrawTexture at its rect,
 * framed by the element's pre- and post-display code.
 */
using System;

namespace CyraVia.SoldeVik {

    public class GUIDrawTexture_Generator : ElementCodeGenerator, IElementCodeGenerator {

        public override Type ElementType {
            get {
                return typeof(GUIDrawTexture);
            }
        }

        public override string GetDisplayCode(IElement element) {
            // A disabled element yields an empty string, so its pre- and post-display code is
            // dropped too.
            if (!element.Enabled) return "";
            var sb = new System.Text.StringBuilder();
            
            var varName = element.CodeName;
            sb.AppendLine(GetPreDisplayCode(element));
            sb.Append(XGUIEditor.LayoutGenerator.GetCodeDepthPadding());
            // An image value is the <CodeName>_Content_Image field the setup fields declare; a
            // bound image is read from its data source.
            var image = ((XGUIElement)element)._ContentImage;
            // There is no layout branch, so the position type never changes the output.
            sb.AppendFormat("GUI.DrawTexture({0}, {1});\r\n", RectVariableCodeValue(element), image.Source == SourceType.Value ? varName + "_Content_Image" : image.GetCodeValue());

            sb.AppendLine(GetPostDisplayCode(element));
            return sb.ToString();
        }

    }
}
