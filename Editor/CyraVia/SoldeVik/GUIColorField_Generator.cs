/*
 * Emits one statement that draws a color field and assigns the result back through the value's set
 * expression. Specify positioning passes the rect variable to EditorGUI. Other position types pass
 * layout options to EditorGUILayout. The pre and post code each get their own line.
 */
using System.Text;

namespace CyraVia.SoldeVik
{
    public class GUIColorField_Generator : ElementCodeGenerator, IElementCodeGenerator
    {
        public override System.Type ElementType
        {
            get { return typeof(GUIColorField); }
        }

        public override string GetDisplayCode(IElement element)
        {
            if (!element.Enabled) return "";
            GUIColorField temp = (GUIColorField) element;
            StringBuilder output = new StringBuilder();
            output.AppendLine(GetPreDisplayCode(element));
            // The content argument precedes the current value in both branches.
            if (temp.PositionType == XGUI.ElementPositionType.Specify)
            {
                output.AppendFormat("{0} = EditorGUI.ColorField({1}, {2}, {3});\r\n", temp.Value.SetCodeValue(), RectVariableCodeValue(element), ContentCodeValue(element), temp.Value.GetCodeValue());
            }
            else
            {
                output.AppendFormat("{0} = EditorGUILayout.ColorField({1},{2},{3});\r\n", temp.Value.SetCodeValue(), ContentCodeValue(element), temp.Value.GetCodeValue(), LayoutOptionsCodeValue(element));
            }
            output.AppendLine(GetPostDisplayCode(element));
            return output.ToString();
        }
    }
}
