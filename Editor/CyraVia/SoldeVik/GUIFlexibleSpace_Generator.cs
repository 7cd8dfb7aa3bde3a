/*
 * Emits a GUILayout.FlexibleSpace call, which takes up leftover space in the current layout group,
 * between the element's pre- and post-display code. Disabled elements produce nothing.
 */
using System;

namespace CyraVia.SoldeVik {

    public class GUIFlexibleSpace_Generator : ElementCodeGenerator, IElementCodeGenerator {

        public override Type ElementType {
            get {
                return typeof(GUIFlexibleSpace);
            }
        }

        public override string GetDisplayCode(IElement element) {
            if (!element.Enabled) return "";
            var sb = new System.Text.StringBuilder();
            sb.AppendLine(GetPreDisplayCode(element));
            sb.Append(XGUIEditor.LayoutGenerator.GetCodeDepthPadding());
            sb.AppendLine("GUILayout.FlexibleSpace();");

            sb.AppendLine(GetPostDisplayCode(element));
            return sb.ToString();
        }

    }
}
