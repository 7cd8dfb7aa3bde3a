/*
 * Generates a layout tag field whose result is assigned back through Value's SetCodeValue target,
 * wrapped in the inherited color code.
 */
using System;
using System.Text;

namespace CyraVia.SoldeVik
{
    public class GUITagField_Generator : ElementCodeGenerator, IElementCodeGenerator
    {
        public override Type ElementType
        {
            get
            {
                return typeof(GUITagField);
            }
        }

        public override string GetDisplayCode(IElement element)
        {
            if (!element.Enabled)
                return "";

            GUITagField tagfield = (GUITagField)element;
            StringBuilder builder = new StringBuilder();

            builder.AppendLine(GetPreDisplayCode(element));


            // PositionType is not consulted, so only the layout form with layout options is
            // emitted.
            builder.AppendFormat("{0} = EditorGUILayout.TagField({1}, {2});\r\n", tagfield.Value.SetCodeValue(), tagfield.Value.GetCodeValue(), LayoutOptionsCodeValue(element));
            
            builder.AppendLine(GetPostDisplayCode(element));

            return builder.ToString();
        }
    }
}
