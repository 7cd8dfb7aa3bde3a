using System;
using System.Text;

namespace CyraVia.SoldeVik
{
    /// <summary>
    /// Emits only the colour set-up and restore code; no slider line is produced.
    /// </summary>
    public class GUISlider_Generator : ElementCodeGenerator, IElementCodeGenerator
    {
        public override Type ElementType
        {
            get
            {
                return typeof(GUISlider);
            }
        }

        public override string GetDisplayCode(IElement element)
        {
            if (!element.Enabled)
                return "";

            StringBuilder builder = new StringBuilder();
            // The name local is not used by the emitted text.
            var name = element.CodeName;

            builder.AppendLine(GetPreDisplayCode(element));

            builder.AppendLine(GetPostDisplayCode(element));

            return builder.ToString();
        }
    }
}
