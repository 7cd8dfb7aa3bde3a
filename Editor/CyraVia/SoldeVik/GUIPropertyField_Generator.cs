/*
 * Generates the draw code for a property field element between the colour set-up and restore
 * lines. Manual placement uses the element's rect, and layout placement uses its layout options.
 */
using System;
using System.Text;

namespace CyraVia.SoldeVik
{
    /// <summary>
    /// Emits a property field for the property its get source supplies, framed by the colour
    /// set-up and restore code.
    /// </summary>
    public class GUIPropertyField_Generator : ElementCodeGenerator, IElementCodeGenerator
    {
        public override Type ElementType
        {
            get
            {
                return typeof(GUIPropertyField);
            }
        }

        public override string GetDisplayCode(IElement element)
        {
            // A disabled element produces no code at all, including no colour lines.
            if (!element.Enabled)
                return "";

            StringBuilder builder = new StringBuilder();
            GUIPropertyField temp = (GUIPropertyField)element;
            // Without a get source, the literal null is emitted as the property argument. The
            // trailing true below is the includeChildren flag, so nested properties are drawn as
            // well.
            string property = temp.GetFieldSource != null ? temp.GetFieldSource.GetCodePath() : "null";
            builder.AppendLine(GetPreDisplayCode(element));
            if (temp.PositionType == XGUI.ElementPositionType.Specify)
                builder.AppendFormat("EditorGUI.PropertyField({0}, {1}, true);\r\n", RectVariableCodeValue(element), property);
            else
                builder.AppendFormat("EditorGUILayout.PropertyField({0}, true, {1});\r\n", property, LayoutOptionsCodeValue(element));

            builder.AppendLine(GetPostDisplayCode(element));

            return builder.ToString();
        }
    }

    
}
