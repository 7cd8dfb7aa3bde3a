/*
 * Emits one statement that draws an integer slider and assigns its result back through the value's
 * set expression. The current value comes first, then the minimum and maximum bounds. Specify
 * positioning adds the rect variable for EditorGUI. Only the layout branch appends layout options.
 */
using System.Text;
using CyraVia.XGUI;

namespace CyraVia.SoldeVik
{
    public class GUIIntSlider_Generator : ElementCodeGenerator, IElementCodeGenerator
    {
        public override System.Type ElementType
        {
            get { return typeof(GUIIntSlider); }
        }

        public override string GetDisplayCode(IElement element)
        {
            if (!element.Enabled) return "";
            GUIIntSlider temp = (GUIIntSlider) element;
            StringBuilder output = new StringBuilder();
            output.AppendLine(GetPreDisplayCode(element));
            if (temp.PositionType == XGUI.ElementPositionType.Specify)
            {
                // The rect branch emits four arguments. The layout branch emits the same three
                // values plus options.
                output.AppendFormat("{0} = EditorGUI.IntSlider({1}, {2}, {3}, {4});\r\n", temp.Value.SetCodeValue(), RectVariableCodeValue(element), temp.Value.GetCodeValue(), temp.MinValue.GetCodeValue(), temp.MaxValue.GetCodeValue());
            }
            else
            {
                output.AppendFormat("{0} = EditorGUILayout.IntSlider({1}, {2}, {3}, {4});\r\n", temp.Value.SetCodeValue(), temp.Value.GetCodeValue(), temp.MinValue.GetCodeValue(), temp.MaxValue.GetCodeValue(), LayoutOptionsCodeValue(element));
            }
            output.AppendLine(GetPostDisplayCode(element));
            return output.ToString();
        }
    }
}
