/*
 * Emits one assignment statement that copies the data field's read expression into the first
 * variable's set expression.
 */
namespace CyraVia.SoldeVik
{
    public class SetVariable_Generator : ElementCodeGenerator, IElementCodeGenerator
    {
        public override System.Type ElementType
        {
            get { return typeof(SetVariable); }
        }

        public override string GetDisplayCode(IElement element)
        {
            if (!element.Enabled) return "";
            SetVariable myElement = (SetVariable)element;
            // With set expression x and value 5, the result is "x = 5;".
            return myElement.FirstVariable.SetCodeValue() + " = " + myElement.myDataField.GetCodeValue() + ";\r\n";
        }
    }
}
