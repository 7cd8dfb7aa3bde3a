using System;
using System.Text;

namespace CyraVia.SoldeVik
{
    /// <summary>
    /// Emits a Vector4 field drawn from a zero vector; the result is not assigned anywhere.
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
                builder.AppendLine("EditorGUI.Vector4Field(" + element.CodeName + "_Rect, \"\", Vector4.zero);");
            }
            else
            {
                // Refers to the options field by name directly, so it relies on that field being
                // declared in setup.
                builder.AppendLine("EditorGUILayout.Vector4Field(\"\", Vector4.zero, " + element.CodeName + "_LayoutOptions);");
            }
            builder.AppendLine(GetPostDisplayCode(element));
            return builder.ToString();
        }
    }
}
