/*
 * Emits one statement that draws an integer popup and assigns the chosen value back through
 * SelectedID's set expression. SelectedID is both read as the current selection and written as the
 * result. Values fills the displayed options slot and OptionValues the matching integer values.
 * Specify positioning adds the rect variable for EditorGUI, while layout mode calls
 * EditorGUILayout. The layout calls carry no layout options. A non-empty style name is appended as
 * a quoted literal after the option values in either mode.
 */
using System.Text;
using CyraVia.XGUI;

namespace CyraVia.SoldeVik
{
    public class GUIIntPopup_Generator : ElementCodeGenerator, IElementCodeGenerator
    {
        public override System.Type ElementType
        {
            get { return typeof(GUIIntPopup); }
        }

        public override string GetDisplayCode(IElement element)
        {
            if (!element.Enabled) return "";
            GUIIntPopup temp = (GUIIntPopup) element;
            StringBuilder output = new StringBuilder();
            output.AppendLine(GetPreDisplayCode(element));
            if (temp.PositionType == XGUI.ElementPositionType.Specify)
            {
                if (string.IsNullOrEmpty(temp.MyStyleName))
                {
                    // Argument order follows IntPopup: rect, selected value, displayed options,
                    // option values.
                    output.AppendFormat("{0} = EditorGUI.IntPopup({1}, {2}, {3}, {4});\r\n", temp.SelectedID.SetCodeValue(), RectVariableCodeValue(element), temp.SelectedID.GetCodeValue(), temp.Values.GetCodeValue(),
                                        temp.OptionValues.GetCodeValue());
                }
                else
                {
                    output.AppendFormat("{0} = EditorGUI.IntPopup({1}, {2}, {3}, {4}, \"{5}\");\r\n", temp.SelectedID.SetCodeValue(), RectVariableCodeValue(element), temp.SelectedID.GetCodeValue(), temp.Values.GetCodeValue(),
                                        temp.OptionValues.GetCodeValue(), temp.MyStyleName);
                }
            }
            else
            {
                if (string.IsNullOrEmpty(temp.MyStyleName))
                {
                    // Layout mode drops the rect and otherwise keeps the same order as rect mode.
                    output.AppendFormat("{0} = EditorGUILayout.IntPopup({1}, {2}, {3});\r\n", temp.SelectedID.SetCodeValue(), temp.SelectedID.GetCodeValue(),
                                        temp.Values.GetCodeValue(), temp.OptionValues.GetCodeValue());
                }
                else
                {
                    output.AppendFormat("{0} = EditorGUILayout.IntPopup({1}, {2}, {3}, \"{4}\");\r\n", temp.SelectedID.SetCodeValue(), temp.SelectedID.GetCodeValue(), temp.Values.GetCodeValue(),
                                        temp.OptionValues.GetCodeValue(), temp.MyStyleName);
                }
            }
            output.AppendLine(GetPostDisplayCode(element));
            return output.ToString();
        }
    }
}
