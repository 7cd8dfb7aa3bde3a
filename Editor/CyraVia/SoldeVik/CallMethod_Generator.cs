/*
 * Emits, for an enabled CallMethod element, only the code text its function call yields, with no
 * padding, line ending or pre and post code added here.
 */
namespace CyraVia.SoldeVik
{
    public class CallMethod_Generator : ElementCodeGenerator, IElementCodeGenerator
    {
        public override System.Type ElementType
        {
            get { return typeof(CallMethod); }
        }

        public override string GetDisplayCode(IElement element)
        {
            if (!element.Enabled) return "";
            CallMethod myElement = (CallMethod)element;
            return myElement.FunctionCall.GetCodeValue();
        }
    }
}
