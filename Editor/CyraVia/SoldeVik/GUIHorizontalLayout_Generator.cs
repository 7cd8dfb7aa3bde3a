/*
 * Generates a GUILayout horizontal group: the opening call, each child's code from the shared
 * layout generator, and the matching closing call, with the children indented one level.
 */
using System;

namespace CyraVia.SoldeVik {

    public class GUIHorizontalLayout_Generator : ElementCodeGenerator, IElementCodeGenerator {

        public override Type ElementType {
            get {
                return typeof(GUIHorizontalLayout);
            }
        }

        /// <summary>
        /// BeginHorizontal and EndHorizontal must stay paired, with the children emitted between
        /// them. The depth bump indents the children by one level.
        /// </summary>
        public override string GetDisplayCode(IElement element) {
            if (!element.Enabled) return "";
            var item = (GUIHorizontalLayout)element;
            var sb = new System.Text.StringBuilder();
            sb.AppendLine(GetPreDisplayCode(element));
            sb.Append(XGUIEditor.LayoutGenerator.GetCodeDepthPadding());

            if (string.IsNullOrEmpty(item.MyStyleName)) {
                // Unstyled, the layout options are the only argument; styled, the style name goes
                // first as a string literal.
                sb.AppendFormat("GUILayout.BeginHorizontal({0});\r\n", LayoutOptionsCodeValue(element));
            }
            else
                sb.AppendFormat("GUILayout.BeginHorizontal(\"{0}\", {1});\r\n", item.MyStyleName, LayoutOptionsCodeValue(element));

            XGUIEditor.LayoutGenerator.CurrentCodeDepth++;

            for (int i = 0; i < element.Children.Count; i++) {
                var child = element.Children[i];
                // Each child is dispatched back through the shared generator by its type, so
                // nested containers recurse this same way.
                sb.Append(XGUIEditor.LayoutGenerator.GetElementDisplayCode(child));
            }

            // Skipping this would leave EndHorizontal and every later sibling one level too deep.
            XGUIEditor.LayoutGenerator.CurrentCodeDepth--;

            sb.Append(XGUIEditor.LayoutGenerator.GetCodeDepthPadding());
            sb.AppendLine("GUILayout.EndHorizontal();");

            sb.AppendLine(GetPostDisplayCode(element));
            return sb.ToString();
        }

    }
}
