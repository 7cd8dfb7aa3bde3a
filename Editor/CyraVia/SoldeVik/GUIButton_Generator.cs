/*
 * Emits an if statement for a button, with the element's OnClick code as its body. Elements with a
 * specified position use GUI.Button with their rect, and the others use GUILayout.Button with
 * layout options. A non-empty style name is added as a string literal.
 */
using System;

namespace CyraVia.SoldeVik {

    public class GUIButton_Generator : ElementCodeGenerator, IElementCodeGenerator {

        public override Type ElementType {
            get {
                return typeof(GUIButton);
            }
        }

        public override string GetDisplayCode(IElement element) {
            if (!element.Enabled) return "";
            var item = (GUIButton)element;
            var sb = new System.Text.StringBuilder();
            sb.AppendLine(GetPreDisplayCode(element));
            sb.Append(XGUIEditor.LayoutGenerator.GetCodeDepthPadding());

            //content, guistyle, layoutoptions
            if(item.PositionType == XGUI.ElementPositionType.Specify) {
                if (string.IsNullOrEmpty(item.MyStyleName)) {
                    sb.AppendFormat("if (GUI.Button({0}, {1}))\r\n", RectVariableCodeValue(element), ContentCodeValue(element));
                }
                else
                    sb.AppendFormat("if (GUI.Button({0}, {1}, \"{2}\"))\r\n", RectVariableCodeValue(element), ContentCodeValue(element), item.MyStyleName);
            }
            else {
                if (string.IsNullOrEmpty(item.MyStyleName)) {
                    sb.AppendFormat("if (GUILayout.Button({0}, {1}))\r\n", ContentCodeValue(element), LayoutOptionsCodeValue(element));
                }
                else
                    sb.AppendFormat("if (GUILayout.Button({0}, \"{1}\", {2}))\r\n", ContentCodeValue(element), item.MyStyleName, LayoutOptionsCodeValue(element));
            }

            

            // The braces and the OnClick code all use the current depth padding, so the body sits
            // at the same indentation as the if line.
            sb.AppendLine(XGUIEditor.LayoutGenerator.GetCodeDepthPadding() + "{");
            sb.AppendLine(XGUIEditor.LayoutGenerator.GetCodeDepthPadding() + item.OnClick.GetCodeValue());
            sb.AppendLine(XGUIEditor.LayoutGenerator.GetCodeDepthPadding() + "}");

            sb.AppendLine(GetPostDisplayCode(element));
            return sb.ToString();
        }

    }
}
