/*
 * Generates the draw code for a float slider element. The value and the min and max sources are
 * read into one Slider call, and its return value is assigned back to the Value source, framed by
 * the colour lines.
 */
using System;
using System.Text;

namespace CyraVia.SoldeVik
{
    /// <summary>
    /// Emits an editor slider in free or automatic layout, framed by the colour set-up and restore code.
    /// </summary>
    public class GUISlider_Generator : ElementCodeGenerator, IElementCodeGenerator
    {
        public override Type ElementType
        {
            get
            {
                return typeof(GUISlider);
            }
        }

        public override string GetDisplayCode(IElement element)
        {
            if (!element.Enabled)
                return "";

            StringBuilder builder = new StringBuilder();
            GUISlider temp = (GUISlider)element;

            builder.AppendLine(GetPreDisplayCode(element));
            // Manual placement takes the setup-built rect as the first argument. Layout placement
            // appends the layout options, which become an inline empty array when the element has
            // no size and no expansion.
            if (temp.PositionType == XGUI.ElementPositionType.Specify)
                builder.AppendFormat("{0} = EditorGUI.Slider({1}, {2}, {3}, {4});\r\n", temp.Value.SetCodeValue(), RectVariableCodeValue(element), temp.Value.GetCodeValue(), temp.MinValue.GetCodeValue(), temp.MaxValue.GetCodeValue());
            else
                builder.AppendFormat("{0} = EditorGUILayout.Slider({1}, {2}, {3}, {4});\r\n", temp.Value.SetCodeValue(), temp.Value.GetCodeValue(), temp.MinValue.GetCodeValue(), temp.MaxValue.GetCodeValue(), LayoutOptionsCodeValue(element));

            builder.AppendLine(GetPostDisplayCode(element));

            return builder.ToString();
        }
    }
}
