/*
 * Emits the C# source for a single-line Unity text field in a fixed order. First come the
 * pre-display code and a SetNextControlName line carrying the element's CodeName. Then comes an
 * optional assignment to the setter expression, followed by the GUI or GUILayout call and the
 * post-display code.
 */
using System;
using System.Text;
using static CyraVia.SoldeVik.XGUIEditor;
using static CyraVia.SoldeVik.XGUI;

namespace CyraVia.SoldeVik
{
  public class GUITextField_Generator : ElementCodeGenerator, IElementCodeGenerator
  {
    #region IElementCodeGenerator Members

    public override Type ElementType
    {
      get { return typeof(GUITextField); }
    }

    public override string GetDisplayCode(IElement element)
    {
      if (!element.Enabled)
        return "";

      // The cast uses "as", so any element that is not a GUITextField becomes null and fails at
      // txt.Value. ElementType ties this generator to the GUITextField type.
      GUITextField txt = element as GUITextField;
      StringBuilder sb = new StringBuilder();
      sb.AppendLine(this.GetPreDisplayCode(element));

      sb.Append(LayoutGenerator.GetCodeDepthPadding());
      sb.AppendFormat("GUI.SetNextControlName(\"{0}\");\r\n", element.CodeName);

      sb.Append(LayoutGenerator.GetCodeDepthPadding());
      if (txt.Value.DataSource_Set != null)
        sb.Append(txt.Value.SetCodeValue() + " = ");

      // Specify means an explicit rect supplied by RectVariableCodeValue, with no layout options.
      // Other position types use GUILayout placement with LayoutOptionsCodeValue.
      if (txt.PositionType == ElementPositionType.Specify){
        if (string.IsNullOrEmpty(txt.MyStyleName)) {
          sb.AppendFormat("GUI.TextField({0}, {1});\r\n", RectVariableCodeValue(element), txt.Value.GetCodeValue());
        } else {
          sb.AppendFormat("GUI.TextField({0}, {1}, \"{2}\");\r\n", RectVariableCodeValue(element), txt.Value.GetCodeValue(), txt.MyStyleName);
        }       
      } else {
        if (string.IsNullOrEmpty(txt.MyStyleName)) {
          sb.AppendFormat("GUILayout.TextField({0}, {1});\r\n", txt.Value.GetCodeValue(), LayoutOptionsCodeValue(element));
        } else {
          sb.AppendFormat("GUILayout.TextField({0}, \"{1}\", {2});\r\n", txt.Value.GetCodeValue(), txt.MyStyleName, LayoutOptionsCodeValue(element));
        }
      }

      sb.AppendLine(this.GetPostDisplayCode(element));
      return sb.ToString();
    }
    #endregion
  }
}
