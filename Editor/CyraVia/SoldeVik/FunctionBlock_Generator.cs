/*
 * Emits a protected method definition for a FunctionBlock element: return type, name, parameter
 * list, and a braced body built from each child's generated code. LayoutGenerator.CurrentCodeDepth
 * is raised by one around the child loop so that children pad themselves one level deeper. It is
 * lowered again before the closing brace, so later siblings keep the outer depth.
 */
using System.Text;
using CyraVia.XGUI;
using static CyraVia.SoldeVik.XGUIEditor;

namespace CyraVia.SoldeVik
{
    public class FunctionBlock_Generator : ElementCodeGenerator, IElementCodeGenerator
    {
        public override System.Type ElementType
        {
            get { return typeof(FunctionBlock); }
        }

        public override string GetDisplayCode(IElement element)
        {
            if (!element.Enabled) return "";
            FunctionBlock myElement = (FunctionBlock)element;
            StringBuilder output = new StringBuilder();
            output.Append("protected ");
            // A null ReturnType yields a void method. Otherwise only the type's short Name is
            // written, without its namespace.
            if (myElement.ReturnType == null) output.Append("void ");
            else output.Append(myElement.ReturnType.Name + " ");
            output.Append(myElement.Name + "( ");
            // Each parameter becomes a "Type name" pair, and pairs are separated by ", ". Two
            // parameters give "( int a, string b)", and none gives "( )".
            for (int i = 0; i < myElement.Parameters.Count; i++)
            {
                output.Append(GenerationUtilities.GetProperTypeName(myElement.Parameters[i].Type.Name) + " " + myElement.Parameters[i].Name);
                if (i < myElement.Parameters.Count - 1) output.Append(", ");
            }
            output.AppendLine(")");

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
