/*
 * Emits a statement that draws a single-line text field, optionally assigning its result. Unlike
 * the other field generators, the "x = " prefix is written only when the value has a set data
 * source. Without one the call stands alone and its returned text is discarded. Position type and
 * style name then choose among four call forms.
 */
using System.Text;
using CyraVia.XGUI;

namespace CyraVia.SoldeVik
{
    public class GUIEditorTextField_Generator : ElementCodeGenerator, IElementCodeGenerator
    {
        public override System.Type ElementType
        {
            get { return typeof(GUIEditorTextField); }
        }

        public override string GetDisplayCode(IElement element)
        {
            if (!element.Enabled) return "";
            GUIEditorTextField temp = (GUIEditorTextField) element;
            StringBuilder output = new StringBuilder();
            output.AppendLine(GetPreDisplayCode(element));
            // The prefix is written before any branch so that all four call forms share it.
            if (temp.Value.DataSource_Set != null) output.Append(temp.Value.SetCodeValue() + " = ");
            if (temp.PositionType == XGUI.ElementPositionType.Specify)
            {
                // An empty or null style name leaves out the style argument. A set name is emitted
                // in quotes after the value.
                if (string.IsNullOrEmpty(temp.MyStyleName))
                {
                    output.AppendFormat("EditorGUI.TextField({0}, {1});\r\n", RectVariableCodeValue(element), temp.Value.GetCodeValue());
                }
                else
                {
                    output.AppendFormat("EditorGUI.TextField({0}, {1}, \"{2}\");\r\n", RectVariableCodeValue(element), temp.Value.GetCodeValue(), temp.MyStyleName);
                }
            }
            else
            {
                if (string.IsNullOrEmpty(temp.MyStyleName))
                {
                    output.AppendFormat("EditorGUILayout.TextField({0}, {1});\r\n", temp.Value.GetCodeValue(), LayoutOptionsCodeValue(element));
                }
                else
                {
                    output.AppendFormat("EditorGUILayout.TextField({0}, \"{1}\", {2});\r\n", temp.Value.GetCodeValue(), temp.MyStyleName, LayoutOptionsCodeValue(element));
                }
            }
            output.AppendLine(GetPostDisplayCode(element));
            return output.ToString();
        }
    }
}
