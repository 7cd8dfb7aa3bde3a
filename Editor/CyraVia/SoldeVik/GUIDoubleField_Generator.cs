/*
 * Emits one statement that draws a double field and assigns the result through the value's set
 * expression. Position type picks EditorGUI with the rect variable or EditorGUILayout with layout
 * options. An optional style name is added after the value. No label or content argument is
 * emitted in any branch.
 */
using System.Text;
using CyraVia.XGUI;

namespace CyraVia.SoldeVik
{
    public class GUIDoubleField_Generator : ElementCodeGenerator, IElementCodeGenerator
    {
        public override System.Type ElementType
        {
            get { return typeof(GUIDoubleField); }
        }

        public override string GetDisplayCode(IElement element)
        {
            if (!element.Enabled) return "";
            GUIDoubleField temp = (GUIDoubleField)element;
            StringBuilder output = new StringBuilder();
            output.AppendLine(GetPreDisplayCode(element));
            if (temp.PositionType == XGUI.ElementPositionType.Specify)
            {
                // An empty or null style name omits the style argument. Otherwise the name is
                // written as a quoted literal: style "box" gives "..., \"box\");".
                if (string.IsNullOrEmpty(temp.MyStyleName))
                {
                    output.AppendFormat("{0} = EditorGUI.DoubleField({1}, {2});\r\n", temp.Value.SetCodeValue(), RectVariableCodeValue(element), temp.Value.GetCodeValue());
                }
                else
                {
                    output.AppendFormat("{0} = EditorGUI.DoubleField({1}, {2}, \"{3}\");\r\n", temp.Value.SetCodeValue(), RectVariableCodeValue(element), temp.Value.GetCodeValue(), temp.MyStyleName);
                }
            }
            else
            {
                // In layout mode the style string sits between the value and the layout options.
                if (string.IsNullOrEmpty(temp.MyStyleName)) output.AppendFormat("{0} = EditorGUILayout.DoubleField({1}, {2} );\r\n", temp.Value.SetCodeValue(), temp.Value.GetCodeValue(), LayoutOptionsCodeValue(element));
                else
                    output.AppendFormat("{0} = EditorGUILayout.DoubleField({1}, \"{2}\", {3} );\r\n", temp.Value.SetCodeValue(), temp.Value.GetCodeValue(), temp.MyStyleName, LayoutOptionsCodeValue(element));
            }
            output.AppendLine(GetPostDisplayCode(element));
            return output.ToString();
        }
    }
}
