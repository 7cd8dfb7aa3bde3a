/*
 * Emits the C# source for one Unity text area control, between the shared pre- and post-display
 * code. With ElementPositionType.Specify it writes GUI.TextArea with the element's rect variable;
 * otherwise it writes GUILayout.TextArea with layout options. In both forms a non-empty
 * MyStyleName is passed as a quoted style string.
 */
using System;
using System.Text;
using static CyraVia.SoldeVik.XGUIEditor;
using static CyraVia.SoldeVik.XGUI;

namespace CyraVia.SoldeVik {
  public class GUITextArea_Generator : ElementCodeGenerator, IElementCodeGenerator
  {
    #region IElementCodeGenerator Members

    public override Type ElementType {
      get { return typeof(GUITextArea); }
    }

    public override string GetDisplayCode(IElement element) {
      if (!element.Enabled)
        return "";

      GUITextArea txt = element as GUITextArea;
      StringBuilder sb = new StringBuilder();
      sb.AppendLine(this.GetPreDisplayCode(element));

      sb.Append(LayoutGenerator.GetCodeDepthPadding());
      sb.AppendFormat("GUI.SetNextControlName(\"{0}\");\r\n", element.CodeName);

      sb.Append(LayoutGenerator.GetCodeDepthPadding());
      // When a setter data source exists, the line becomes an assignment. For example, with setter
      // and getter code both "name" and no style, the layout form is "name =
      // GUILayout.TextArea(name, options);". Without a setter the result is discarded.
      if (txt.Value.DataSource_Set != null)
        sb.Append(txt.Value.SetCodeValue() + " = ");

      if (txt.PositionType == ElementPositionType.Specify) {
        if (string.IsNullOrEmpty(txt.MyStyleName)) {
          sb.AppendFormat("GUI.TextArea({0}, {1});\r\n", RectVariableCodeValue(element), txt.Value.GetCodeValue());
        } else {
          sb.AppendFormat("GUI.TextArea({0}, {1}, \"{2}\");\r\n", RectVariableCodeValue(element), txt.Value.GetCodeValue(), txt.MyStyleName);
        }
      } else {
        if (string.IsNullOrEmpty(txt.MyStyleName)) {
          sb.AppendFormat("GUILayout.TextArea({0}, {1});\r\n", txt.Value.GetCodeValue(), LayoutOptionsCodeValue(element));
        } else {
          sb.AppendFormat("GUILayout.TextArea({0}, \"{1}\", {2});\r\n", txt.Value.GetCodeValue(), txt.MyStyleName, LayoutOptionsCodeValue(element));
        }
      }

      sb.AppendLine(this.GetPostDisplayCode(element));
      return sb.ToString();
    }
    #endregion
  }
}
