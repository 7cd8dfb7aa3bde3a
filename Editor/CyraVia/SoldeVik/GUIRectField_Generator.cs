/*
 * Generates a rect field with an empty label whose result is assigned back through Value's
 * SetCodeValue target, wrapped in the inherited color code.
 */
using System;
using System.Text;

namespace CyraVia.SoldeVik
{
    public class GUIRectField_Generator : ElementCodeGenerator, IElementCodeGenerator
    {
        public override Type ElementType
        {
            get
            {
                return typeof(GUIRectField);
            }
        }

        public override string GetDisplayCode(IElement element)
        {
            if (!element.Enabled)
                return "";

            GUIRectField rectElement = (GUIRectField)element;
            StringBuilder builder = new StringBuilder();

            builder.AppendLine(GetPreDisplayCode(element));

            // Specify positioning passes the Rect field, and any other position type uses
            // EditorGUILayout with the element's layout options.
            if(rectElement.PositionType == XGUI.ElementPositionType.Specify)
            {
                builder.AppendFormat("{0} = EditorGUI.RectField({1}, \"\", {2});\r\n", rectElement.Value.SetCodeValue(), RectVariableCodeValue(element), rectElement.Value.GetCodeValue());
            }
            else
            {
                builder.AppendFormat("{0} = EditorGUILayout.RectField(\"\", {1}, {2});\r\n", rectElement.Value.SetCodeValue(), rectElement.Value.GetCodeValue(), LayoutOptionsCodeValue(element));
            }
           

            builder.AppendLine(GetPostDisplayCode(element));

            return builder.ToString();
        }
    }

    
}
