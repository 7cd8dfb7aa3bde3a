/*
 * Emits a GUILayout vertical group. It writes BeginVertical with an optional quoted style and
 * layout options, then the display code of each child one code depth deeper, then EndVertical. No
 * SetNextControlName line is written for the group itself.
 */
using System;
using System.Text;
using static CyraVia.SoldeVik.XGUIEditor;

namespace CyraVia.SoldeVik {
  public class GUIVerticalLayout_Generator : ElementCodeGenerator, IElementCodeGenerator {
    #region IElementCodeGenerator Members

    public override Type ElementType {
      get { return typeof(GUIVerticalLayout); }
    }

    public override string GetDisplayCode(IElement element) {
      if (!element.Enabled)
        return "";

      GUIVerticalLayout layout = element as GUIVerticalLayout;      
      StringBuilder sb = new StringBuilder();
      sb.AppendLine(this.GetPreDisplayCode(element));


      sb.Append(LayoutGenerator.GetCodeDepthPadding());

      if (string.IsNullOrEmpty(layout.MyStyleName)) {
        sb.AppendFormat("GUILayout.BeginVertical({0});\r\n", LayoutOptionsCodeValue(element));
      } else {
        sb.AppendFormat("GUILayout.BeginVertical(\"{0}\", {1});\r\n", layout.MyStyleName, LayoutOptionsCodeValue(element));
      }

      // Depth is raised only around the children, so the closing EndVertical is padded at the same
      // depth as BeginVertical. Each increment needs its matching decrement.
      LayoutGenerator.CurrentCodeDepth++;
      for (int ix = 0; ix < element.Children.Count; ix++) {
        XGUIElement child = element.Children[ix];
        sb.Append(LayoutGenerator.GetElementDisplayCode(child));
      }
      LayoutGenerator.CurrentCodeDepth--;

      sb.Append(LayoutGenerator.GetCodeDepthPadding());
      sb.AppendLine("GUILayout.EndVertical();");
      sb.AppendLine(this.GetPostDisplayCode(element));
      return sb.ToString();
    }
    #endregion
  }
}
