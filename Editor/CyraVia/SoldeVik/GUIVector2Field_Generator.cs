/*
 * Generates the draw code for a Vector2 field element with an empty label. It reads the element's
 * value and assigns the edited result back to the same source, framed by the colour set-up and
 * restore lines.
 */
using System;
using System.Text;

namespace CyraVia.SoldeVik
{
    /// <summary>
    /// Emits a Vector2 field drawn from the element's value, with the result assigned back to it.
    /// </summary>
    public class GUIVector2Field_Generator : ElementCodeGenerator, IElementCodeGenerator
    {
        public override Type ElementType
        {
            get
            {
                return typeof(GUIVector2Field);
            }
        }

        public override string GetDisplayCode(IElement element)
        {
            if (!element.Enabled)
                return "";

            var vector2 = (GUIVector2Field)element;

            StringBuilder builder = new StringBuilder();

            builder.AppendLine(GetPreDisplayCode(element));
            if (vector2.PositionType == XGUI.ElementPositionType.Specify)
            {
                // The rect name is built here directly rather than through RectVariableCodeValue,
                // so overriding that method would not change this line.
                builder.AppendLine(vector2.Value.SetCodeValue() + " = EditorGUI.Vector2Field(" + element.CodeName + "_Rect, \"\", " + vector2.Value.GetCodeValue() + ");");
            }
            else
            {
                builder.AppendLine(vector2.Value.SetCodeValue() + " = EditorGUILayout.Vector2Field(\"\", " + vector2.Value.GetCodeValue() + ", " + LayoutOptionsCodeValue(element) + ");");
            }
            builder.AppendLine(GetPostDisplayCode(element));

            return builder.ToString();
        }
    }
}
