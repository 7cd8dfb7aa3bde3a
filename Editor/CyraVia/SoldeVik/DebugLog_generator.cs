using System.Text;
using static CyraVia.SoldeVik.XGUIEditor;

namespace CyraVia.SoldeVik
{
    /// <summary>
    /// Emits a Debug.Log statement framed by the element's pre and post code.
    /// </summary>
    public class DebugLog_generator : ElementCodeGenerator, IElementCodeGenerator
    {
        public override System.Type ElementType
        {
            get { return typeof(DebugLog); }
        }

        public override string GetDisplayCode(IElement element)
        {
            if (!element.Enabled) return "";
            DebugLog myElement = (DebugLog)element;
            StringBuilder output = new StringBuilder();
            output.AppendLine(GetPreDisplayCode(element));
            // Padding keeps the log line indented to the current nesting depth of the generated
            // code.
            output.Append(LayoutGenerator.GetCodeDepthPadding());
            // The argument is whatever DebugSource yields, so a string literal must already carry
            // its quotes; an unset message yields nothing and logs an empty string.
            string message = myElement.DebugSource.GetCodeValue();
            output.AppendFormat("Debug.Log({0});\r\n", message == "" ? "\"\"" : message);
            output.AppendLine(GetPostDisplayCode(element));
            return output.ToString();
        }
    }
}
