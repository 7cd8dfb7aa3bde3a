/*
 * Emits a GUILayout area for the element's rect, with an optional named style. The display code of
 * every child goes inside the area, one indentation level deeper, before the area is closed.
 */
using System;

namespace CyraVia.SoldeVik {

    public class GUIArea_Generator : ElementCodeGenerator, IElementCodeGenerator {

        public override Type ElementType {
            get {
                return typeof(GUIArea);
            }
        }

        public override string GetDisplayCode(IElement element) {
            if (!element.Enabled) return "";
            var item = (XGUIElement)element;
            var sb = new System.Text.StringBuilder();
            sb.AppendLine(GetPreDisplayCode(element));
            sb.Append(XGUIEditor.LayoutGenerator.GetCodeDepthPadding());

            if(string.IsNullOrEmpty(item.MyStyleName))
            {
                sb.AppendFormat("GUILayout.BeginArea({0});\r\n", RectVariableCodeValue(element));
            }
            else
            sb.AppendFormat("GUILayout.BeginArea({0}, \"{1}\");\r\n", RectVariableCodeValue(element), item.MyStyleName);

            // Raising the depth makes GetCodeDepthPadding indent the children one level further.
            // It must be lowered again before EndArea so that later elements return to this level.
            XGUIEditor.LayoutGenerator.CurrentCodeDepth++;

            for (int i = 0; i < element.Children.Count; i++) {
                var child = element.Children[i];
                // Child code is appended in list order between BeginArea and EndArea, and each
                // child can be another area, which nests.
                sb.Append(XGUIEditor.LayoutGenerator.GetElementDisplayCode(child));
            }

            

            XGUIEditor.LayoutGenerator.CurrentCodeDepth--;


            sb.Append(XGUIEditor.LayoutGenerator.GetCodeDepthPadding());
            sb.AppendLine("GUILayout.EndArea();");

            sb.AppendLine(GetPostDisplayCode(element));


            return sb.ToString();
        }

    }
}
