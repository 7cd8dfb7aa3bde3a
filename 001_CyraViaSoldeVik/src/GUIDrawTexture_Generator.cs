using System;

namespace CyraVia.SoldeVik {

    public class GUIDrawTexture_Generator : ElementCodeGenerator, IElementCodeGenerator {

        public override Type ElementType {
            get {
                return typeof(GUIDrawTexture);
            }
        }

        public override string GetDisplayCode(IElement element) {
            if (!element.Enabled) return "";
            var sb = new System.Text.StringBuilder();
            
            var varName = element.CodeName;
            sb.AppendLine(GetPreDisplayCode(element));
            sb.Append(XGUIEditor.LayoutGenerator.GetCodeDepthPadding());
            // Expects a field named <CodeName>_Content_Image to exist in the generated class,
            // presumably declared by this element's setup fields.
            sb.AppendFormat("GUI.DrawTexture({0}, {1}_Content_Image);\r\n", RectVariableCodeValue(element), varName);

            sb.AppendLine(GetPostDisplayCode(element));
            return sb.ToString();
        }

    }
}
