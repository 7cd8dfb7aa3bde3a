using System;
using System.Text;
using static CyraVia.SoldeVik.XGUIEditor;

namespace CyraVia.SoldeVik {
  /// <summary>
  /// Emits only the pre and post display code for a vertical slider, with padding but no slider
  /// call.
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


      sb.AppendLine(this.GetPostDisplayCode(element));
      return sb.ToString();
    }

    #endregion
  }
}
