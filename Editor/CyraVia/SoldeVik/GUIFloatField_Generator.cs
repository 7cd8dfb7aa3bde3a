/*
 * Emits one statement that draws a float field and assigns the edited number back through the
 * value's set expression. Specify positioning calls EditorGUI with the element's rect variable.
 * Other position types call EditorGUILayout with layout options. A non-empty style name adds a
 * quoted style argument. No label is emitted.
 */
using System.Text;
using CyraVia.XGUI;

namespace CyraVia.SoldeVik
{
    public class GUIFloatField_Generator : ElementCodeGenerator, IElementCodeGenerator
    {
        public override System.Type ElementType
        {
            get { return typeof(GUIFloatField); }
        }

        public override string GetDisplayCode(IElement element)
        {
            if (!element.Enabled) return "";
            GUIFloatField temp = (GUIFloatField)element;
            StringBuilder output = new StringBuilder();
            output.AppendLine(GetPreDisplayCode(element));
            if (temp.PositionType == XGUI.ElementPositionType.Specify)
            {
                // The style name is written as a quoted literal. Style "box" gives
                // EditorGUI.FloatField(rect, value, "box").
                if (string.IsNullOrEmpty(temp.MyStyleName))
                {
                    output.AppendFormat("{0} = EditorGUI.FloatField({1}, {2});\r\n", temp.Value.SetCodeValue(), RectVariableCodeValue(element), temp.Value.GetCodeValue());
                }
                else
                {
                    output.AppendFormat("{0} = EditorGUI.FloatField({1}, {2}, \"{3}\");\r\n", temp.Value.SetCodeValue(), RectVariableCodeValue(element), temp.Value.GetCodeValue(), temp.MyStyleName);
                }
            }
            else
            {
                // Layout mode places the style between the value and the layout options.
                if (string.IsNullOrEmpty(temp.MyStyleName))
                {
                    output.AppendFormat("{0} = EditorGUILayout.FloatField({1}, {2});\r\n", temp.Value.SetCodeValue(), temp.Value.GetCodeValue(), LayoutOptionsCodeValue(element));
                }
                else
                {
                    output.AppendFormat("{0} = EditorGUILayout.FloatField({1}, \"{2}\", {3});\r\n", temp.Value.SetCodeValue(), temp.Value.GetCodeValue(), temp.MyStyleName, LayoutOptionsCodeValue(element));
                }
            }
            output.AppendLine(GetPostDisplayCode(element));
            return output.ToString();
        }
    }
}
