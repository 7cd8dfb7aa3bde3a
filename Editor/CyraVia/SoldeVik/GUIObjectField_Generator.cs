/*
 * Generates the draw code for an object field element: the colour set-up lines, one ObjectField
 * call whose result is assigned back to the element's Value source, and then the colour restore
 * lines. Manual placement passes the rect field built by the setup code, while layout placement
 * passes the layout options expression.
 */
using System;
using System.Text;

namespace CyraVia.SoldeVik
{
    /// <summary>
    /// Emits an object field for any UnityEngine.Object, framed by the colour set-up and restore code.
    /// </summary>
    public class GUIObjectField_Generator : ElementCodeGenerator, IElementCodeGenerator
    {
        public override Type ElementType
        {
            get
            {
                return typeof(GUIObjectField);
            }
        }

        public override string GetDisplayCode(IElement element)
        {
            if (!element.Enabled)
                return "";

            StringBuilder builder = new StringBuilder();
            GUIObjectField temp = (GUIObjectField)element;
            string value = temp.Value.GetCodeValue();
            // An empty get expression would leave a gap in the call's argument list, so the
            // literal null is passed as the current object instead.
            if (string.IsNullOrEmpty(value)) value = "null";
            builder.AppendLine(GetPreDisplayCode(element));
            if (temp.PositionType == XGUI.ElementPositionType.Specify)
                builder.AppendFormat("{0} = EditorGUI.ObjectField({1}, {2}, typeof(UnityEngine.Object), true);\r\n", temp.Value.SetCodeValue(), RectVariableCodeValue(element), value);
            else
                builder.AppendFormat("{0} = EditorGUILayout.ObjectField({1}, typeof(UnityEngine.Object), true, {2});\r\n", temp.Value.SetCodeValue(), value, LayoutOptionsCodeValue(element));

            builder.AppendLine(GetPostDisplayCode(element));

            return builder.ToString();
        }
    }
}
