/*
 * Emits one statement that draws a bounds field and assigns the edited value back through the
 * value's set expression. Specify positioning calls EditorGUI with the element's rect variable.
 * Any other position type calls EditorGUILayout with layout options instead. Pre and post code
 * surround the statement.
 */
using System.Text;
using CyraVia.XGUI;

namespace CyraVia.SoldeVik
{
    public class GUIBoundsField_Generator : ElementCodeGenerator, IElementCodeGenerator
    {
        public override System.Type ElementType
        {
            get { return typeof(GUIBoundsField); }
        }

        public override string GetDisplayCode(IElement element)
        {
            if (!element.Enabled) return "";
            GUIBoundsField temp = (GUIBoundsField)element;
            StringBuilder output = new StringBuilder();
            // Unlike most sibling generators, pre and post code are appended here without an added
            // line break.
            output.Append(GetPreDisplayCode(element));
            if (temp.PositionType == XGUI.ElementPositionType.Specify)
            {
                output.AppendFormat("{0} = EditorGUI.BoundsField({1}, {2}, {3});\r\n", temp.Value.SetCodeValue(), RectVariableCodeValue(element), ContentCodeValue(element),
                                    temp.Value.GetCodeValue());
            }
            else
            {
                output.AppendFormat("{0} = EditorGUILayout.BoundsField({1},{2}, {3});\r\n", temp.Value.SetCodeValue(), ContentCodeValue(element), temp.Value.GetCodeValue(),
                                    LayoutOptionsCodeValue(element));
            }
            output.Append(GetPostDisplayCode(element));
            return output.ToString();
        }
    }
}
