/*
 * Emits one statement that draws a long integer field and assigns the edited number back through
 * the value's set expression. Position type picks EditorGUI with the rect variable or
 * EditorGUILayout with layout options. A non-empty style name adds a quoted style argument.
 */
using System.Text;
using CyraVia.XGUI;

namespace CyraVia.SoldeVik
{
    public class GUILongField_Generator : ElementCodeGenerator, IElementCodeGenerator
    {
        public override System.Type ElementType
        {
            get { return typeof(GUILongField); }
        }

        public override string GetDisplayCode(IElement element)
        {
            if (!element.Enabled) return "";
            GUILongField temp = (GUILongField) element;
            StringBuilder output = new StringBuilder();
            output.AppendLine(GetPreDisplayCode(element));
            if (temp.PositionType == XGUI.ElementPositionType.Specify)
            {
                // Only the rect calls pass an explicit empty label "" before the value. The layout
                // calls pass the value first.
                if (string.IsNullOrEmpty(temp.MyStyleName))
                {
                    output.AppendFormat("{0} = EditorGUI.LongField({1}, \"\", {2});\r\n", temp.Value.SetCodeValue(), RectVariableCodeValue(element), temp.Value.GetCodeValue());
                }
                else
                {
                    output.AppendFormat("{0} = EditorGUI.LongField({1}, \"\", {2}, \"{3}\");\r\n", temp.Value.SetCodeValue(), RectVariableCodeValue(element), temp.Value.GetCodeValue(), temp.MyStyleName);
                }
            }
            else
            {
                // Layout mode puts the quoted style name between the value and the layout options.
                if (string.IsNullOrEmpty(temp.MyStyleName))
                {
                    output.AppendFormat("{0} = EditorGUILayout.LongField({1}, {2});\r\n", temp.Value.SetCodeValue(), temp.Value.GetCodeValue(), LayoutOptionsCodeValue(element));
                }
                else
                {
                    output.AppendFormat("{0} = EditorGUILayout.LongField({1}, \"{2}\", {3});\r\n", temp.Value.SetCodeValue(), temp.Value.GetCodeValue(), temp.MyStyleName, LayoutOptionsCodeValue(element));
                }
            }
            output.AppendLine(GetPostDisplayCode(element));
            return output.ToString();
        }
    }
}
