/*
 * Generates a layout separator between the inherited color statements, or nothing when the element
 * is disabled.
 */
using System;
using System.Text;

namespace CyraVia.SoldeVik
{
    public class GUISeperator_Generator : ElementCodeGenerator, IElementCodeGenerator
    {
        public override Type ElementType
        {
            get
            {
                return typeof(GUISeperator);
            }
        }

        public override string GetDisplayCode(IElement element)
        {
            if (!element.Enabled)
                return "";

            StringBuilder builder = new StringBuilder();

            builder.AppendLine(GetPreDisplayCode(element));

            builder.AppendLine("EditorGUILayout.Separator();");

            builder.AppendLine(GetPostDisplayCode(element));

            return builder.ToString();
        }
    }
}
