namespace CyraVia.SoldeVik
{
    /// <summary>
    /// Emits a statement that moves a target's rect by the mouse drag delta scaled by a
    /// sensitivity, on a mouse drag only.
    /// </summary>
    public class DragElement_Generator : ElementCodeGenerator, IElementCodeGenerator
    {
        public override System.Type ElementType
        {
            get { return typeof(DragElement); }
        }

        public override string GetDisplayCode(IElement element)
        {
            if (!element.Enabled) return "";
            DragElement myElement = (DragElement) element;
            if (string.IsNullOrEmpty(myElement.TargetElement) || myElement.TargetElement == "<none>") return "";
            // The target's rect variable is its code name with "_Rect" appended, e.g.
            // "my panel" becomes my_panel_Rect.
            return string.Format("if (Event.current.type == EventType.MouseDrag) {0}_Rect.position += (Event.current.delta * {1});\r\n", myElement.TargetElement.Replace(" ", "_").Replace("(", "").Replace(")", ""), myElement.MouseSensativity.GetCodeValue());
        }
    }
}
