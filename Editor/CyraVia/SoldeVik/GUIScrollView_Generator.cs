/*
 * Emits a GUILayout scroll view block in three parts. First comes a named BeginScrollView call
 * whose returned position is written back to its data source. Next comes the display code of each
 * child, generated one code depth deeper through LayoutGenerator.GetElementDisplayCode. Last comes
 * the closing EndScrollView, followed by the shared post-display code.
 */
using System;
using System.Text;
using static CyraVia.SoldeVik.XGUIEditor;

namespace CyraVia.SoldeVik {
  public class GUIScrollView_Generator : ElementCodeGenerator, IElementCodeGenerator
  {
    #region IElementCodeGenerator Members

    public override Type ElementType {
      get { return typeof(GUIScrollView); }
    }

    public override string GetDisplayCode(IElement element) {
      if (!element.Enabled)
        return "";

      GUIScrollView scroller = element as GUIScrollView;
      // The emitted line assigns the returned position through SetCodeValue. A plain value source
      // has nothing to assign into, so it is rejected before any code is built.
      if (scroller.ScrollPos.Source == SourceType.Value) {
        throw new Exception("GUIScrollView - ScrollPos requires a DataSource not a value type.");
      }

      StringBuilder sb = new StringBuilder();
      sb.AppendLine(this.GetPreDisplayCode(element));
      sb.Append(LayoutGenerator.GetCodeDepthPadding());
      sb.AppendFormat("GUI.SetNextControlName(\"{0}\");\r\n", element.CodeName);
      sb.Append(LayoutGenerator.GetCodeDepthPadding());
      sb.AppendFormat("{0} = GUILayout.BeginScrollView({1}, {2}, {3}, {4});",
                                                    scroller.ScrollPos.SetCodeValue(),
                                                    scroller.ScrollPos.GetCodeValue(),
                                                    scroller.AlwaysShowHorizontal.GetCodeValue(),
                                                    scroller.AlwaysShowVertical.GetCodeValue(),
                                                    LayoutOptionsCodeValue(element));

      // Raising the depth before the children and lowering it afterward pads the children one
      // level in and restores the padding for EndScrollView, so the two steps must stay paired.
      LayoutGenerator.CurrentCodeDepth++;
      for (int ix = 0; ix < element.Children.Count; ix++) {
        XGUIElement child = element.Children[ix];
        sb.Append(LayoutGenerator.GetElementDisplayCode(child));
      }
      LayoutGenerator.CurrentCodeDepth--;

      sb.Append(LayoutGenerator.GetCodeDepthPadding());
      sb.AppendLine("GUILayout.EndScrollView();");
      sb.AppendLine(this.GetPostDisplayCode(element));
      return sb.ToString();
    }

    #endregion
  }
}
