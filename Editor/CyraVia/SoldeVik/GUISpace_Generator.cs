/*
 * Generates a single layout space call without color statements, or nothing when the element is
 * disabled.
 */
using System;
using System.Text;

namespace CyraVia.SoldeVik
{
    public class GUISpace_Generator : ElementCodeGenerator, IElementCodeGenerator
    {
        public override Type ElementType
        {
            get
            {
                return typeof(GUISpace);
            }
        }

        public override string GetDisplayCode(IElement element)
        {
            if (!element.Enabled)
                return "";

            StringBuilder builder = new StringBuilder();

            builder.AppendLine("EditorGUILayout.Space();");

            return builder.ToString();
        }
    }
}
