/*
 * Emits one statement that draws a multi-line text area and assigns the edited text back through
 * the value's set expression. Specify positioning calls EditorGUI with the rect variable. Other
 * position types call EditorGUILayout with layout options. Either may carry a style name. The
 * generated call has no label argument.
 */
using System.Text;
using CyraVia.XGUI;

namespace CyraVia.SoldeVik
{
    public class GUIEditorTextArea_Generator : ElementCodeGenerator, IElementCodeGenerator
    {
        public override System.Type ElementType
        {
            get { return typeof(GUIEditorTextArea); }
        }

        public override string GetDisplayCode(IElement element)
        {
            if (!element.Enabled) return "";
            GUIEditorTextArea temp = (GUIEditorTextArea)element;
            StringBuilder output = new StringBuilder();
            output.AppendLine(GetPreDisplayCode(element));
            if (temp.PositionType == XGUI.ElementPositionType.Specify)
            {
                // With no style name, the call carries just the rect and value. A style name is
                // inserted as a quoted string literal after the value.
                if (string.IsNullOrEmpty(temp.MyStyleName))
                {
                    output.AppendFormat("{0} = EditorGUI.TextArea({1}, {2});\r\n", temp.Value.SetCodeValue(), RectVariableCodeValue(element), temp.Value.GetCodeValue());
                }
                else
                {
                    output.AppendFormat("{0} = EditorGUI.TextArea({1}, {2}, \"{3}\");\r\n", temp.Value.SetCodeValue(), RectVariableCodeValue(element), temp.Value.GetCodeValue(), temp.MyStyleName);
                }
            }
            else
            {
                // Layout mode puts the quoted style name before the layout options.
                if (string.IsNullOrEmpty(temp.MyStyleName))
                {
                    output.AppendFormat("{0} = EditorGUILayout.TextArea({1}, {2});\r\n", temp.Value.SetCodeValue(), temp.Value.GetCodeValue(), LayoutOptionsCodeValue(element));
                }
                else
                {
                    output.AppendFormat("{0} = EditorGUILayout.TextArea({1}, \"{2}\", {3});\r\n", temp.Value.SetCodeValue(), temp.Value.GetCodeValue(), temp.MyStyleName, LayoutOptionsCodeValue(element));
                }
            }
            output.AppendLine(GetPostDisplayCode(element));
            return output.ToString();
        }
    }
}
