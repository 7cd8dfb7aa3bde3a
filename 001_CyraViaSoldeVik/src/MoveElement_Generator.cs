namespace CyraVia.SoldeVik
{
    /// <summary>
    /// Emits a statement that shifts a target's rect by a fixed X and Y offset.
    /// </summary>
    public class MoveElement_Generator : ElementCodeGenerator, IElementCodeGenerator
    {
        public override System.Type ElementType
        {
            get { return typeof(MoveElement); }
        }

        public override string GetDisplayCode(IElement element)
        {
            if (!element.Enabled) return "";
            MoveElement myElement = (MoveElement) element;
            if (string.IsNullOrEmpty(myElement.TargetElement) || myElement.TargetElement == "<none>") return "";
            // For target "panel" with offsets 5 and 0, this gives "panel_rect += new
            // Vector2(5,0);".
            return string.Format("{0}_rect += new Vector2({1},{2});\r\n", myElement.TargetElement, myElement.XValue.GetCodeValue(), myElement.YValue.GetCodeValue());
        }
    }
}
