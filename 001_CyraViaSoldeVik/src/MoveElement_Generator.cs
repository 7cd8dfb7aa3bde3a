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
            // For target "my panel" with offsets 5 and 0, this gives "my_panel_Rect.position += new
            // Vector2(5f,0f);".
            return string.Format("{0}_Rect.position += new Vector2({1},{2});\r\n", myElement.TargetElement.Replace(" ", "_").Replace("(", "").Replace(")", ""), myElement.XValue.GetCodeValue(), myElement.YValue.GetCodeValue());
        }
    }
}
