/*
 * Generates the source for a vertical slider element, wrapped in the shared pre- and post-display
 * code. The emitted line always assigns the slider's result back through the value's setter
 * expression. It uses the rect-based GUI call for a specified position and the GUILayout call with
 * layout options otherwise.
 */
using System;
using System.Text;
using static CyraVia.SoldeVik.XGUIEditor;

namespace CyraVia.SoldeVik {
  /// <summary>
  /// Emits a vertical slider in free or automatic layout.
  /// </summary>
  public class GUIVerticalSlider_Generator : ElementCodeGenerator, IElementCodeGenerator {
    #region IElementCodeGenerator Members

    public override Type ElementType {
      get { return typeof(GUIVerticalSlider); }
    }

    public override string GetDisplayCode(IElement element) {
      // Disabled elements produce no code at all.
      if (!element.Enabled)
        return "";

      StringBuilder sb = new StringBuilder();
      sb.AppendLine(this.GetPreDisplayCode(element));

      sb.Append(LayoutGenerator.GetCodeDepthPadding());
      // A direct cast throws for any other element type rather than yielding null.
      GUIVerticalSlider item = (GUIVerticalSlider)element;
      // Specify puts the rect before value, min and max; any other position type appends layout
      // options after max.
      if (item.PositionType == XGUI.ElementPositionType.Specify)
        sb.AppendFormat("{0} = GUI.VerticalSlider({1}, {2}, {3}, {4});\r\n", item.Value.SetCodeValue(), RectVariableCodeValue(element), item.Value.GetCodeValue(), item.MinValue.GetCodeValue(), item.MaxValue.GetCodeValue());
      else
        sb.AppendFormat("{0} = GUILayout.VerticalSlider({1}, {2}, {3}, {4});\r\n", item.Value.SetCodeValue(), item.Value.GetCodeValue(), item.MinValue.GetCodeValue(), item.MaxValue.GetCodeValue(), LayoutOptionsCodeValue(element));

      sb.AppendLine(this.GetPostDisplayCode(element));
      return sb.ToString();
    }

    #endregion
  }
}
