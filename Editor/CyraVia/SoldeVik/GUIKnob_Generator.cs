/*
 * Emits one statement that always draws a knob through EditorGUILayout, whatever the position
 * type. The knob's value is assigned back through the value's set expression.
 */
using System.Text;

namespace CyraVia.SoldeVik
{
    public class GUIKnob_Generator : ElementCodeGenerator, IElementCodeGenerator
    {
        public override System.Type ElementType
        {
            get { return typeof(GUIKnob); }
        }

        public override string GetDisplayCode(IElement element)
        {
            if (!element.Enabled) return "";
            GUIKnob temp = (GUIKnob)element;
            StringBuilder output = new StringBuilder();
            output.AppendLine(GetPreDisplayCode(element));
            // The order is knob size, value, min, max, unit, background color, active color,
            // show-value flag, then layout options. All ten placeholders are filled from the
            // element.
            output.AppendFormat("{0} = EditorGUILayout.Knob({1}, {2}, {3}, {4}, {5}, {6}, {7}, {8}, {9});\r\n", 
                temp.Value.SetCodeValue(), temp.KnobSize.GetCodeValue(), temp.Value.GetCodeValue(), temp.MinValue.GetCodeValue(), temp.MaxValue.GetCodeValue(), temp.Unit.GetCodeValue(), temp.KnobBgColor.GetCodeValue(), temp.KnobActiveColor.GetCodeValue(),
                temp.ShowValue.GetCodeValue(),
                LayoutOptionsCodeValue(element));
            output.AppendLine(GetPostDisplayCode(element));
            return output.ToString();
        }
    }
}
