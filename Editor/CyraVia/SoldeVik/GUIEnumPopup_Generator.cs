/*
 * Emits one statement that draws an enum popup and casts the returned value back to the concrete
 * enum type before assigning it through the value's set expression. The cast is needed because the
 * popup returns the base System.Enum. Position type picks EditorGUI with the rect variable or
 * EditorGUILayout with layout options. An optional style name adds a quoted style argument. The
 * same type lookup is repeated in each of the four branches.
 */
using System.Text;
using CyraVia.XGUI;

namespace CyraVia.SoldeVik
{
    public class GUIEnumPopup_Generator : ElementCodeGenerator, IElementCodeGenerator
    {
        public override System.Type ElementType
        {
            get { return typeof(GUIEnumPopup); }
        }

        public override string GetDisplayCode(IElement element)
        {
            if (!element.Enabled) return "";
            GUIEnumPopup temp = (GUIEnumPopup) element;
            StringBuilder output = new StringBuilder();
            output.AppendLine(GetPreDisplayCode(element));
            if (temp.PositionType == XGUI.ElementPositionType.Specify)
            {
                if (string.IsNullOrEmpty(temp.MyStyleName))
                {
                    // The cast type comes from the set source's endpoint type, or from the value
                    // when there is no set source.
                    output.AppendFormat("{0} = ({1})EditorGUI.EnumPopup({2}, {3});\r\n", temp.Value.SetCodeValue(), XGUIUtilities.GetTypeCodePath(temp.Value.DataSource_Set != null ? temp.Value.DataSource_Set.GetEndpointType() : temp.Value.Value.GetType()), RectVariableCodeValue(element),
                                        temp.Value.GetCodeValue());
                }
                else
                {
                    // The quoted style name comes after the current value in rect mode.
                    output.AppendFormat("{0} = ({1})EditorGUI.EnumPopup({2}, {3}, \"{4}\");\r\n", temp.Value.SetCodeValue(), XGUIUtilities.GetTypeCodePath(temp.Value.DataSource_Set != null ? temp.Value.DataSource_Set.GetEndpointType() : temp.Value.Value.GetType()), RectVariableCodeValue(element),
                                        temp.Value.GetCodeValue(), temp.MyStyleName);
                }
            }
            else
            {
                // Value.Value is read only when DataSource_Set is null. Its runtime type then
                // names the cast, so it must hold an instance of the enum.
                if (string.IsNullOrEmpty(temp.MyStyleName))
                {
                    output.AppendFormat("{0} = ({1})EditorGUILayout.EnumPopup({2}, {3});\r\n", temp.Value.SetCodeValue(),
                                        XGUIUtilities.GetTypeCodePath(temp.Value.DataSource_Set != null ? temp.Value.DataSource_Set.GetEndpointType() : temp.Value.Value.GetType()), temp.Value.GetCodeValue(), LayoutOptionsCodeValue(element));
                }
                else
                {
                    // In layout mode the style string precedes the layout options.
                    output.AppendFormat("{0} = ({1})EditorGUILayout.EnumPopup({2}, \"{3}\", {4});\r\n", temp.Value.SetCodeValue(), XGUIUtilities.GetTypeCodePath(temp.Value.DataSource_Set != null ? temp.Value.DataSource_Set.GetEndpointType() : temp.Value.Value.GetType()), temp.Value.GetCodeValue(),
                                        temp.MyStyleName, LayoutOptionsCodeValue(element));
                }
            }
            output.AppendLine(GetPostDisplayCode(element));
            return output.ToString();
        }
    }
}
