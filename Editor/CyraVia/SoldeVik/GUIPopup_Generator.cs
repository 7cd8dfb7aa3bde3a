/*
 * Generates a popup whose returned index is assigned back through SelectedID's SetCodeValue
 * target. One of four calls is emitted, chosen by position type and by whether a style name is
 * set. The inherited color code wraps the call.
 */
using System;
using System.Text;

namespace CyraVia.SoldeVik
{
    public class GUIPopup_Generator : ElementCodeGenerator, IElementCodeGenerator
    {
        public override Type ElementType
        {
            get
            {
                return typeof(GUIPopup);
            }
        }

        public override string GetDisplayCode(IElement element)
        {
            if (!element.Enabled)
                return "";

            var popupelement = (GUIPopup)element;

            StringBuilder builder = new StringBuilder();

            builder.AppendLine(GetPreDisplayCode(element));

            if(popupelement.PositionType == XGUI.ElementPositionType.Specify)
            {
                // A style name is emitted as a quoted string literal, so MyStyleName "MiniPopup"
                // adds the argument "MiniPopup". A null or empty name leaves the argument out. The
                // layout variants pass no layout options.
                if (string.IsNullOrEmpty(popupelement.MyStyleName))
                {
                    builder.AppendFormat("{0} = EditorGUI.Popup({1}, {2}, {3});\r\n", popupelement.SelectedID.SetCodeValue(), RectVariableCodeValue(element), popupelement.SelectedID.GetCodeValue(), popupelement.Values.GetCodeValue());
                }
                else
                {
                    builder.AppendFormat("{0} = EditorGUI.Popup({1}, {2}, {3}, \"{4}\");\r\n", popupelement.SelectedID.SetCodeValue(), RectVariableCodeValue(element), popupelement.SelectedID.GetCodeValue(), popupelement.Values.GetCodeValue(), popupelement.MyStyleName);
                }
            }
            else
            {
                if (string.IsNullOrEmpty(popupelement.MyStyleName))
                {
                    builder.AppendFormat("{0} = EditorGUILayout.Popup({1}, {2});\r\n", popupelement.SelectedID.SetCodeValue(), popupelement.SelectedID.GetCodeValue(), popupelement.Values.GetCodeValue());
                }
                else
                {
                    builder.AppendFormat("{0} = EditorGUILayout.Popup({1}, {2}, \"{3}\");\r\n",  popupelement.SelectedID.SetCodeValue(), popupelement.SelectedID.GetCodeValue(), popupelement.Values.GetCodeValue(), popupelement.MyStyleName);
                }
            }
            builder.AppendLine(GetPostDisplayCode(element));
            return builder.ToString();
        }
    }

    
}
