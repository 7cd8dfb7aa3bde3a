/*
 * Emits one statement that draws an animation curve field and stores the edited curve through the
 * value's set expression. Specify positioning uses EditorGUI with the element's rect variable.
 * Every other position type uses EditorGUILayout with layout options. The pre and post code lines
 * wrap the statement.
 */
using System.Text;

namespace CyraVia.SoldeVik
{
    public class GUICurveField_Generator : ElementCodeGenerator, IElementCodeGenerator
    {
        public override System.Type ElementType
        {
            get { return typeof(GUICurveField); }
        }

        public override string GetDisplayCode(IElement element)
        {
            if (!element.Enabled) return "";
            GUICurveField temp = (GUICurveField) element;
            StringBuilder output = new StringBuilder();
            output.AppendLine(GetPreDisplayCode(element));
            // Both branches read the current curve with GetCodeValue, then write it with
            // SetCodeValue.
            if (temp.PositionType == XGUI.ElementPositionType.Specify)
            {
                output.AppendFormat("{0} = EditorGUI.CurveField({1}, {2}, {3});\r\n", temp.Value.SetCodeValue(), RectVariableCodeValue(element), ContentCodeValue(element), temp.Value.GetCodeValue());
            }
            else
            {
                output.AppendFormat("{0} = EditorGUILayout.CurveField({1}, {2}, {3});\r\n", temp.Value.SetCodeValue(), ContentCodeValue(element), temp.Value.GetCodeValue(), LayoutOptionsCodeValue(element));
            }
            output.AppendLine(GetPostDisplayCode(element));
            return output.ToString();
        }
    }
}
