/*
 * Emits a statement that draws an int field, assigning its result only when a usable set target
 * exists. Position type picks EditorGUI with the rect variable or EditorGUILayout with layout
 * options. A style name adds a quoted style argument.
 */
using System.Text;
using CyraVia.XGUI;

namespace CyraVia.SoldeVik
{
    public class GUIIntField_Generator : ElementCodeGenerator, IElementCodeGenerator
    {
        public override System.Type ElementType
        {
            get { return typeof (GUIIntField); }
        }

        public override string GetDisplayCode(IElement element)
        {
            if (!element.Enabled) return "";
            GUIIntField temp = (GUIIntField) element;
            StringBuilder output = new StringBuilder();
            output.AppendLine(GetPreDisplayCode(element));
            // The "x = " prefix needs four things: UseSet true, a non-null set source, IsReady
            // true, and a non-empty SetCodeValue. If any fails, the call is emitted bare and its
            // result is discarded.
            if (temp.Value.UseSet)
            {
                string s = "";
                if (temp.Value.DataSource_Set != null)
                    if (temp.Value.DataSource_Set.IsReady())
                        s = temp.Value.SetCodeValue();
                if (!string.IsNullOrEmpty(s)) output.AppendFormat("{0} = ", s);
            }
            if (temp.PositionType == XGUI.ElementPositionType.Specify)
            {
                // An empty or null style name drops the style argument. Otherwise it is quoted
                // after the value.
                if (string.IsNullOrEmpty(temp.MyStyleName))
                {
                    output.AppendFormat("EditorGUI.IntField({0}, {1});\r\n", RectVariableCodeValue(element), temp.Value.GetCodeValue());
                }
                else
                {
                    output.AppendFormat("EditorGUI.IntField({0}, {1}, \"{2}\");\r\n", RectVariableCodeValue(element), temp.Value.GetCodeValue(), temp.MyStyleName);
                }
            }
            else
            {
                // In layout mode the quoted style sits before the layout options.
                if (string.IsNullOrEmpty(temp.MyStyleName))
                {
                    output.AppendFormat("EditorGUILayout.IntField({0}, {1});\r\n", temp.Value.GetCodeValue(), LayoutOptionsCodeValue(element));
                }
                else
                {
                    output.AppendFormat("EditorGUILayout.IntField({0}, \"{1}\", {2});\r\n", temp.Value.GetCodeValue(), temp.MyStyleName, LayoutOptionsCodeValue(element));
                }
            }
            output.AppendLine(GetPostDisplayCode(element));
            return output.ToString();
        }
    }
}
