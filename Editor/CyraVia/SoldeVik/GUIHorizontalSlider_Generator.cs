/*
 * Generates a float horizontal slider call that writes the slider's result back into the element's
 * value, choosing GUI with a Rect or GUILayout with layout options by position type and adding the
 * style name when one is set.
 */
using System;

namespace CyraVia.SoldeVik {

    public class GUIHorizontalSlider_Generator : ElementCodeGenerator, IElementCodeGenerator {

        public override Type ElementType {
            get {
                return typeof(GUIHorizontalSlider);
            }
        }

        /// <summary>
        /// Same shape as the int slider but without the cast. The value expression must be a
        /// float-compatible target.
        /// </summary>
        public override string GetDisplayCode(IElement element) {
            if (!element.Enabled) return "";
            var item = (GUIHorizontalSlider)element;
            var sb = new System.Text.StringBuilder();
            sb.AppendLine(GetPreDisplayCode(element));
            sb.Append(XGUIEditor.LayoutGenerator.GetCodeDepthPadding());
            // Only Specify positioning uses an explicit Rect; every other position type falls
            // through to the GUILayout branch.
            if(item.PositionType == XGUI.ElementPositionType.Specify)
            {
                if (string.IsNullOrEmpty(item.MyStyleName)) {
                    // SetCodeValue gives the assignment target and GetCodeValue the current value
                    // passed in, so each run of the generated code feeds the previous result back
                    // into the slider.
                    sb.AppendFormat("{0} = GUI.HorizontalSlider({1}, {2}, {3}, {4});\r\n", item.Value.SetCodeValue(), RectVariableCodeValue(element), item.Value.GetCodeValue(), item.MinValue.GetCodeValue(), item.MaxValue.GetCodeValue());
                }
                else
                    sb.AppendFormat("{0} = GUI.HorizontalSlider({1}, {2}, {3}, {4}, \"{5}\", \"{6}\");\r\n", item.Value.SetCodeValue(), RectVariableCodeValue(element), item.Value.GetCodeValue(), item.MinValue.GetCodeValue(), item.MaxValue.GetCodeValue(), item.MyStyleName, item.MyStyleName);
            }
            else
            {

                // Placeholder {4} supplies the layout options; in the styled case below it is {6},
                // after the slider and thumb style names.
                if (string.IsNullOrEmpty(item.MyStyleName)) {
                    // The range comes straight from the MinValue and MaxValue expressions; nothing
                    // here checks that min is below max.
                    sb.AppendFormat("{0} = GUILayout.HorizontalSlider({1}, {2}, {3}, {4});\r\n", item.Value.SetCodeValue(), item.Value.GetCodeValue(), item.MinValue.GetCodeValue(), item.MaxValue.GetCodeValue(), LayoutOptionsCodeValue(element));
                }
                else
                    sb.AppendFormat("{0} = GUILayout.HorizontalSlider({1}, {2}, {3}, \"{4}\", \"{5}\", {6});\r\n", item.Value.SetCodeValue(), item.Value.GetCodeValue(), item.MinValue.GetCodeValue(), item.MaxValue.GetCodeValue(), item.MyStyleName, item.MyStyleName, LayoutOptionsCodeValue(element));

            }
            
            
            // Post-display code follows the slider in every branch.
            sb.AppendLine(GetPostDisplayCode(element));
            return sb.ToString();
        }

    }
}
