/*
 * Builds a C# for loop from a ForLoop element and puts the generated code of each child inside its
 * braces. The header is assembled from the control variable, start value, comparison, limit and
 * step. Each child's text comes from LayoutGenerator.GetElementDisplayCode, in list order.
 */
using System.Text;
using CyraVia.XGUI;
using static CyraVia.SoldeVik.XGUIEditor;

namespace CyraVia.SoldeVik
{
    public class ForLoop_Generator : ElementCodeGenerator, IElementCodeGenerator
    {
        public override System.Type ElementType
        {
            get { return typeof(ForLoop); }
        }

        public override string GetDisplayCode(IElement element)
        {
            if (!element.Enabled) return "";
            ForLoop myElement = (ForLoop)element;
            StringBuilder output = new StringBuilder();
            // The control variable fills all three {0} slots. With variable i, start 0, comparison
            // code "<", max 10 and step 1, this gives "for (int i = 0; i < 10; i+=1)". The step is
            // always added with +=.
            output.AppendFormat("for (int {0} = {1}; {0} {2} {3}; {0}+={4})",
                                myElement.controlVariable, myElement.IntialValue.GetCodeValue(), GenerationUtilities.GetEqualityCode(myElement.EqualityCheck), myElement.MaxValue.GetCodeValue(),
                                myElement.StepValue.GetCodeValue());
            output.AppendLine("{");
            for (int i = 0; i < element.Children.Count; i++)
            {
                XGUIElement child = element.Children[i];
                output.Append(LayoutGenerator.GetElementDisplayCode(child));
            }
            output.AppendLine("}");
            return output.ToString();
        }
    }
}
