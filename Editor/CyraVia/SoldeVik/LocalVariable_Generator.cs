namespace CyraVia.SoldeVik
{
    /// <summary>
    /// A local variable element draws nothing. Its variables are declared with the layout's
    /// variables, so its display code is empty.
    /// </summary>
    public class LocalVariable_Generator : ElementCodeGenerator, IElementCodeGenerator
    {
        public override System.Type ElementType
        {
            get { return typeof(LocalVariable); }
        }

        public override string GetDisplayCode(IElement element)
        {
            return "";
        }
    }
}
