/*
 * Emits one statement that draws a foldout and stores its open state back through the value's set
 * expression. The argument order is the current state followed by the content. Specify positioning
 * prepends the rect variable for EditorGUI. Layout mode calls EditorGUILayout with no layout
 * options.
 */
using System.Text;

namespace CyraVia.SoldeVik
{
    public class GUIFoldout_Generator : ElementCodeGenerator, IElementCodeGenerator
    {
        public override System.Type ElementType
        {
            get { return typeof(GUIFoldout); }
        }

        public override string GetDisplayCode(IElement element)
        {
            if (!element.Enabled) return "";
            GUIFoldout temp = (GUIFoldout) element;
            StringBuilder output = new StringBuilder();
            output.AppendLine(GetPreDisplayCode(element));
            if (temp.PositionType == XGUI.ElementPositionType.Specify)
            {
                // Here content follows the value, whereas the field generators place content
                // before it.
                output.AppendFormat("{0} = EditorGUI.Foldout({1}, {2}, {3});\r\n", temp.Value.SetCodeValue(), RectVariableCodeValue(element), temp.Value.GetCodeValue(), ContentCodeValue(element));
            }
            else
            {
                output.AppendFormat("{0} = EditorGUILayout.Foldout({1}, {2});\r\n", temp.Value.SetCodeValue(), temp.Value.GetCodeValue(), ContentCodeValue(element));
            }
            output.AppendLine(GetPostDisplayCode(element));
            return output.ToString();
        }
    }
}
