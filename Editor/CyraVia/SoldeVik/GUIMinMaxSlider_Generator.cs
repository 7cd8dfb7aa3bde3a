/*
 * Generates editor code for a min-max slider. Four values are copied into locals named after
 * CodeName, the slider is drawn inside a change check, and the locals are written back only when
 * the user changes something. The block is wrapped by the inherited color code.
 */
using System;
using System.Text;
using UnityEngine;
namespace CyraVia.SoldeVik
{
    public class GUIMinMaxSlider_Generator : ElementCodeGenerator, IElementCodeGenerator
    {
        public override Type ElementType
        {
            get
            {
                return typeof(GUIMinMaxSlider);
            }
        }

        public override string GetDisplayCode(IElement element)
        {
            // A disabled element produces no code at all, not even the color statements.
            if (!element.Enabled)
                return "";

            var minmaxelement = (GUIMinMaxSlider)element;

            StringBuilder builder = new StringBuilder();

            builder.AppendLine(GetPreDisplayCode(element));
            // MinMaxSlider takes the two values by ref, so every value is first copied into a
            // local that can be passed that way.
            builder.AppendFormat("float {0}_minLimit = {1};\r\n", element.CodeName, minmaxelement.MinLimit.GetCodeValue());
            builder.AppendFormat("float {0}_maxLimit = {1};\r\n", element.CodeName, minmaxelement.MaxLimit.GetCodeValue());
            builder.AppendFormat("float {0}_minValue = {1};\r\n", element.CodeName, minmaxelement.MinValue.GetCodeValue());
            builder.AppendFormat("float {0}_maxValue = {1};\r\n", element.CodeName, minmaxelement.MaxValue.GetCodeValue());
            builder.AppendLine("EditorGUI.BeginChangeCheck();");
            // Specify positioning uses the Rect field from the setup code, and any other position
            // type uses the layout variant with layout options.
            if (minmaxelement.PositionType == XGUI.ElementPositionType.Specify)
            {
                builder.AppendFormat("EditorGUI.MinMaxSlider({0}, ref {1}_minValue, ref {1}_maxValue, {1}_minLimit, {1}_maxLimit);\r\n", RectVariableCodeValue(element), element.CodeName);
            }
            else
            {
                builder.AppendFormat("EditorGUILayout.MinMaxSlider(ref {0}_minValue, ref {0}_maxValue, {0}_minLimit, {0}_maxLimit, {1});\r\n", element.CodeName, LayoutOptionsCodeValue(element));
            }
            // Only when EndChangeCheck reports a change are all four locals assigned to their
            // SetCodeValue targets, including the limits, which the slider call does not modify.
            builder.AppendLine("if (EditorGUI.EndChangeCheck())");
            builder.AppendLine("{");
            builder.AppendFormat("	{0} = {1}_minLimit;\r\n", minmaxelement.MinLimit.SetCodeValue(), element.CodeName);
            builder.AppendFormat("	{0} = {1}_maxLimit;\r\n", minmaxelement.MaxLimit.SetCodeValue(), element.CodeName);
            builder.AppendFormat("	{0} = {1}_minValue;\r\n", minmaxelement.MinValue.SetCodeValue(), element.CodeName);
            builder.AppendFormat("	{0} = {1}_maxValue;\r\n", minmaxelement.MaxValue.SetCodeValue(), element.CodeName);
            builder.AppendLine("}");
            builder.AppendLine(GetPostDisplayCode(element));
            return builder.ToString();
        }
    }
}
