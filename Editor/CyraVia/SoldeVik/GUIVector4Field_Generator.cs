/*
 * Generates the draw code for a Vector4 field element with an empty label. The current value goes
 * in, and the edited result is assigned back to the Value source, between the colour set-up and
 * restore lines.
 */
using System;
using System.Text;

namespace CyraVia.SoldeVik
{
    /// <summary>
    /// Emits a Vector4 field drawn from the element's value, with the result assigned back to it.
    /// </summary>
    public class GUIVector4Field_Generator : ElementCodeGenerator, IElementCodeGenerator
    {
        public override Type ElementType
        {
            get
            {
                return typeof(GUIVector4Field);
            }
        }

        public override string GetDisplayCode(IElement element)
        {
            if (!element.Enabled)
                return "";

            var vector4 = (GUIVector4Field)element;

            StringBuilder builder = new StringBuilder();

            builder.AppendLine(GetPreDisplayCode(element));
            if (vector4.PositionType == XGUI.ElementPositionType.Specify)
            {
                builder.AppendLine(vector4.Value.SetCodeValue() + " = EditorGUI.Vector4Field(" + element.CodeName + "_Rect, \"\", " + vector4.Value.GetCodeValue() + ");");
            }
            else
            {
                // In layout placement the options expression is the last argument. For an element
                // with a zero size and no expansion, it is an inline empty array rather than a
                // field.
                builder.AppendLine(vector4.Value.SetCodeValue() + " = EditorGUILayout.Vector4Field(\"\", " + vector4.Value.GetCodeValue() + ", " + LayoutOptionsCodeValue(element) + ");");
            }
            builder.AppendLine(GetPostDisplayCode(element));
            return builder.ToString();
        }
    }
}
