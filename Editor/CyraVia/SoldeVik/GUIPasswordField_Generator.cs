/*
 * Emits the C# source line that draws one Unity password field, placed between the shared pre- and
 * post-display code. The generator names the control with its CodeName and may assign the returned
 * text back through the value's setter expression. It then writes either GUI.PasswordField with an
 * explicit rect or GUILayout.PasswordField with layout options, masking with a fixed '*' character
 * and adding MyStyleName as a quoted style when it is set.
 */
using System;
using System.Text;
using static CyraVia.SoldeVik.XGUIEditor;
using static CyraVia.SoldeVik.XGUI;

namespace CyraVia.SoldeVik {
  public class GUIPasswordField_Generator : ElementCodeGenerator, IElementCodeGenerator {
    #region IElementCodeGenerator Members

    public override Type ElementType {
      get { return typeof(GUIPasswordField); }
    }

    /// <summary>
    /// A disabled element yields an empty string, so neither the control nor its pre/post code
    /// appears in the output.
    /// </summary>
    public override string GetDisplayCode(IElement element) {
      if (!element.Enabled)
        return "";

      GUIPasswordField txt = element as GUIPasswordField;
      StringBuilder sb = new StringBuilder();
      sb.AppendLine(this.GetPreDisplayCode(element));

      sb.Append(LayoutGenerator.GetCodeDepthPadding());
      sb.AppendFormat("GUI.SetNextControlName(\"{0}\");\r\n", element.CodeName);

      sb.Append(LayoutGenerator.GetCodeDepthPadding());
      // Without a setter data source the call is emitted as a bare statement, and the text typed
      // at runtime is discarded.
      if (txt.Value.DataSource_Set != null)
        sb.Append(txt.Value.SetCodeValue() + " = ");

      if (txt.PositionType == ElementPositionType.Specify) {
        if (string.IsNullOrEmpty(txt.MyStyleName)) {
          sb.AppendFormat("GUI.PasswordField({0}, {1}, '*');\r\n", RectVariableCodeValue(element), txt.Value.GetCodeValue());
        } else {
          sb.AppendFormat("GUI.PasswordField({0}, {1}, '*', \"{2}\");\r\n", RectVariableCodeValue(element), txt.Value.GetCodeValue(), txt.MyStyleName);
        }
      } else {
        if (string.IsNullOrEmpty(txt.MyStyleName)) {
          sb.AppendFormat("GUILayout.PasswordField({0}, '*', {1});\r\n", txt.Value.GetCodeValue(), LayoutOptionsCodeValue(element));
        } else {
          sb.AppendFormat("GUILayout.PasswordField({0}, '*', \"{1}\", {2} );\r\n", txt.Value.GetCodeValue(), txt.MyStyleName, LayoutOptionsCodeValue(element));
        }
      }

      sb.AppendLine(this.GetPostDisplayCode(element));
      return sb.ToString();
    }

    #endregion

  }
}
