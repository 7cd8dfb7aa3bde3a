/*
 * Generates the source for a text label, picking GUI.Label with the element's rect for Specify
 * positioning or GUILayout.Label with layout options otherwise, and framing it with the element's
 * pre- and post-display code.
 */
using System;

namespace CyraVia.SoldeVik {

    public class GUILabel_Generator : ElementCodeGenerator, IElementCodeGenerator {

        public override Type ElementType {
            get {
                return typeof(GUILabel);
            }
        }

        /// <summary>
        /// Absolute positioning uses GUI.Label with a Rect. Layout positioning uses GUILayout.Label
        /// with options. A style name, when set, is emitted as a string literal.
        /// </summary>
        public override string GetDisplayCode(IElement element) {
            // A disabled label emits nothing at all, not even its pre- or post-display code.
            if (!element.Enabled) return "";
            var item = (GUILabel)element;
            var sb = new System.Text.StringBuilder();
            sb.AppendLine(GetPreDisplayCode(element));
            sb.Append(XGUIEditor.LayoutGenerator.GetCodeDepthPadding());
            //content, guistyle, layoutoptions

            if (item.PositionType == XGUI.ElementPositionType.Specify) {
                if (string.IsNullOrEmpty(item.MyStyleName)) {
                    // Content comes from ContentCodeValue in all four branches, so only the call,
                    // rect, style and options differ.
                    sb.AppendFormat("GUI.Label({0}, {1});\r\n", RectVariableCodeValue(element), ContentCodeValue(element));
                }
                else
                    sb.AppendFormat("GUI.Label({0}, {1}, \"{2}\");\r\n", RectVariableCodeValue(element), ContentCodeValue(element), item.MyStyleName);
            }
            else {
                if (string.IsNullOrEmpty(item.MyStyleName)) {
                    // Layout options always come last, after the style literal when there is one.
                    sb.AppendFormat("GUILayout.Label({0}, {1});\r\n", ContentCodeValue(element), LayoutOptionsCodeValue(element));
                }
                else
                    sb.AppendFormat("GUILayout.Label({0}, \"{1}\", {2});\r\n", ContentCodeValue(element), item.MyStyleName, LayoutOptionsCodeValue(element));
            }
            
            

            // This runs in every branch, after the single label call.
            sb.AppendLine(GetPostDisplayCode(element));
            return sb.ToString();
        }

    }
}
