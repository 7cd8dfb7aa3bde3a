/*
 * Generates the draw code for a Vector3 field element with an empty label. The current value is
 * passed in and the edited result is assigned back to the Value source, between the colour set-up
 * and restore lines.
 */
using System;
using System.Text;

namespace CyraVia.SoldeVik
{
    /// <summary>
    /// Emits a Vector3 field drawn from the element's value, with the result assigned back to it.
    /// </summary>
    public class GUIVector3Field_Generator : ElementCodeGenerator, IElementCodeGenerator
    {
        public override Type ElementType
        {
            get
            {
                return typeof(GUIVector3Field);
            }
        }

        public override string GetDisplayCode(IElement element)
        {
            if (!element.Enabled)
                return "";

            var vector3 = (GUIVector3Field)element;
            StringBuilder builder = new StringBuilder();

            builder.AppendLine(GetPreDisplayCode(element));
            // Manual placement relies on the _Rect field and the Setup_ method that the base class
            // emits for Specify elements. Without them the generated code would not compile.
            if (vector3.PositionType == XGUI.ElementPositionType.Specify)
            {
                builder.AppendLine(vector3.Value.SetCodeValue() + " = EditorGUI.Vector3Field(" + element.CodeName + "_Rect, \"\", " + vector3.Value.GetCodeValue() + ");");
            }
            else
            {
                builder.AppendLine(vector3.Value.SetCodeValue() + " = EditorGUILayout.Vector3Field(\"\", " + vector3.Value.GetCodeValue() + ", " + LayoutOptionsCodeValue(element) + ");");
            }
            builder.AppendLine(GetPostDisplayCode(element));

            return builder.ToString();
        }
    }
}
