using System;
using System.Text;

namespace CyraVia.SoldeVik
{
    /// <summary>
    /// Emits a Vector2 field drawn from a zero vector; the result is not assigned anywhere.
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
                builder.AppendLine("EditorGUI.Vector2Field(" + element.CodeName + "_Rect, \"\", Vector2.zero);");
            }
            else
            {
                // Refers to the options field by name directly, so it relies on that field being
                // declared in setup.
                builder.AppendLine("EditorGUILayout.Vector2Field(\"\", Vector2.zero, " + element.CodeName + "_LayoutOptions);");
            }
            builder.AppendLine(GetPostDisplayCode(element));

            return builder.ToString();
        }
    }
}
