/*
 * Emits one statement that draws a layer field through EditorGUILayout and writes the chosen layer
 * back. The position type is not consulted, and no rect or style is used.
 */
using System.Text;

namespace CyraVia.SoldeVik
{
    public class GUILayerField_Generator : ElementCodeGenerator, IElementCodeGenerator
    {
        public override System.Type ElementType
        {
            get { return typeof(GUILayerField); }
        }

        public override string GetDisplayCode(IElement element)
        {
            if (!element.Enabled) return "";
            GUILayerField temp = (GUILayerField) element;
            StringBuilder output = new StringBuilder();
            output.AppendLine(GetPreDisplayCode(element));
            output.AppendFormat("{0} = EditorGUILayout.LayerField({1}, {2});\r\n", temp.Value.SetCodeValue(), temp.Value.GetCodeValue(), LayoutOptionsCodeValue(element));
            output.AppendLine(GetPostDisplayCode(element));
            return output.ToString();
        }
    }
}
