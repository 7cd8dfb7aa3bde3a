/*
 * Emits the C# source for a Unity toggle. It assigns the returned bool back through the value's
 * setter when one exists, and draws the toggle either with a rect or with layout options depending
 * on the position type.
 */
using System;
using System.Text;
using static CyraVia.SoldeVik.XGUIEditor;
using static CyraVia.SoldeVik.XGUI;

namespace CyraVia.SoldeVik
{
  public class GUIToggle_Generator : ElementCodeGenerator, IElementCodeGenerator
  {
    #region IElementCodeGenerator Members

    public override Type ElementType
    {
      get { return typeof(GUIToggle); }
    }

    public override string GetDisplayCode(IElement element)
    {
      if (!element.Enabled)
        return "";

      GUIToggle toggle = element as GUIToggle;
      StringBuilder sb = new StringBuilder();
      sb.AppendLine(this.GetPreDisplayCode(element));

      sb.Append(LayoutGenerator.GetCodeDepthPadding());
      sb.AppendFormat("GUI.SetNextControlName(\"{0}\");\r\n", element.CodeName);

      sb.Append(LayoutGenerator.GetCodeDepthPadding());
      if (toggle.Value.DataSource_Set != null)
        sb.Append(toggle.Value.SetCodeValue() + " = ");

      // Unlike the text generators, there is no style branch. The label comes from
      // ContentCodeValue and is placed after the value in both the GUI.Toggle and GUILayout.Toggle
      // forms.
      if (toggle.PositionType == ElementPositionType.Specify) {
        sb.AppendFormat("GUI.Toggle({0}, {1}, {2});\r\n", RectVariableCodeValue(element), toggle.Value.GetCodeValue(), ContentCodeValue(element));
      } else {
        sb.AppendFormat("GUILayout.Toggle({0}, {1}, {2});\r\n", toggle.Value.GetCodeValue(), ContentCodeValue(element), LayoutOptionsCodeValue(element));
      }

      sb.AppendLine(this.GetPostDisplayCode(element));
      return sb.ToString();
    }

    #endregion
  }
}
