/*
 * Emits an if statement comparing two variables and wraps each child's generated code inside its
 * braces. LayoutGenerator.CurrentCodeDepth is raised around the child loop so children pad one
 * level deeper. It is restored before the closing brace.
 */
using System.Text;
using CyraVia.XGUI;
using static CyraVia.SoldeVik.XGUIEditor;

namespace CyraVia.SoldeVik
{
    public class IfBlock_Generator : ElementCodeGenerator, IElementCodeGenerator
    {
        public override System.Type ElementType
        {
            get { return typeof(IfBlock); }
        }

        public override string GetDisplayCode(IElement element)
        {
            if (!element.Enabled) return "";
            IfBlock myElement = (IfBlock)element;
            StringBuilder output = new StringBuilder();
            // With variables a and b and an equality code "==", this writes "if (a == b)" followed
            // by a line break.
            output.AppendFormat("if ({0} {1} {2})\r\n", myElement.FirstVariable.GetCodeValue(), myElement.GetEqualityCodeValue(), myElement.SecondVariable.GetCodeValue());

            output.AppendLine("{");
            LayoutGenerator.CurrentCodeDepth++;
            for (int i = 0; i < myElement.Children.Count; i++)
            {
                XGUIElement child = myElement.Children[i];
                output.Append(LayoutGenerator.GetElementDisplayCode(child));
            }
            LayoutGenerator.CurrentCodeDepth--;
            output.AppendLine("}");
            return output.ToString();
        }
    }
}
