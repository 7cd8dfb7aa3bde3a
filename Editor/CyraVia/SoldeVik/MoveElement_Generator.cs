namespace CyraVia.SoldeVik
{
    /// <summary>
    /// Emits a statement that shifts a target's rect by a fixed X and Y offset, or places it there
    /// when RelativePosition is off.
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
            // For target "my panel" with offsets 5 and 0, this gives "if (true) my_panel_Rect.position +=
            // new Vector2(5f,0f); else my_panel_Rect.position = new Vector2(5f,0f);" when relative.
            return string.Format("if ({3}) {0}_Rect.position += new Vector2({1},{2}); else {0}_Rect.position = new Vector2({1},{2});\r\n", myElement.TargetElement.Replace(" ", "_").Replace("(", "").Replace(")", ""), myElement.XValue.GetCodeValue(), myElement.YValue.GetCodeValue(), myElement.RelativePosition.GetCodeValue());
        }
    }
}
