using System;
using System.Text;

namespace CyraVia.SoldeVik
{
    /// <summary>
    /// Emits a Vector3 field drawn from a zero vector; the result is not assigned anywhere.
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
            if (vector3.PositionType == XGUI.ElementPositionType.Specify)
            {
                builder.AppendLine("EditorGUI.Vector3Field(" + element.CodeName + "_Rect, \"\", Vector3.zero);");
            }
            else
            {
                // Refers to the options field by name directly, so it relies on that field being
                // declared in setup.
                builder.AppendLine("EditorGUILayout.Vector3Field(\"\", Vector3.zero, " + element.CodeName + "_LayoutOptions);");
            }
            builder.AppendLine(GetPostDisplayCode(element));

            return builder.ToString();
        }
    }
}
