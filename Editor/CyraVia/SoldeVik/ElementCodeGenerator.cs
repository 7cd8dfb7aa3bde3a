/*
 * Emits C# source text for a GUI element: field declarations, a per-element setup method, and the
 * expressions used when the element is drawn. The base implementation casts every IElement to
 * XGUIElement and reads its color, size, expand, position and content-image settings.
 * GetSetupFields and GetSetupCode recurse through Children via XGUIEditor.LayoutGenerator, so one
 * call on a root element covers its whole subtree. Generated member names are CodeName plus a
 * suffix such as _Rect, _LayoutOptions or _Content_Image, and the declaring, assigning and
 * referencing methods must use the same conditions so that each referenced name exists. Specific
 * generators override ElementType and GetDisplayCode, and this base GetDisplayCode returns an
 * empty string.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Text;
namespace CyraVia.SoldeVik
{
    /// <summary>
    /// The virtual members are defaults that element-specific generators override, and ElementType
    /// tells which element type a generator handles.
    /// </summary>
    public class ElementCodeGenerator : IElementCodeGenerator
    {
        public virtual Type ElementType
        {
            get
            {
                return typeof(IElement);
            }
        }

        /// <summary>
        /// Returns the name of the Rect field that GetSetupFields declares for Specify positioning,
        /// so CodeName "OK_Button" gives "OK_Button_Rect". The position type is not checked here,
        /// so callers use it only in their Specify branch.
        /// </summary>
        public virtual string RectVariableCodeValue(IElement element)
        {
            
            return element.CodeName + "_Rect" ;
        }

        public virtual string ContentCodeValue(IElement element)
        {
            StringBuilder builder = new StringBuilder();

            var xelement = (XGUIElement)element;
            // The literal "null" is kept when there is no image, or when a Value-sourced image has
            // no ExtraDataField, so the generated GUIContent constructor always receives three
            // arguments.
            string imagecode = "null";
            if (xelement._ContentImage != null)
            {
  
                // The image source decides between the loaded texture field and a generated
                // expression.
                if( xelement._ContentImage.Source ==  SourceType.Value )
                {
                    // With an empty ExtraDataField, GetSetupFields declares no texture field, so
                    // referencing one here would name a member that does not exist.
                    if(!string.IsNullOrEmpty(xelement._ContentImage.ExtraDataField))
                        imagecode = string.Format("{0}_Content_Image", element.CodeName);
                    else
                        imagecode ="null" ;
                    
                }
                else
                {
                    // For any other source the image supplies its own expression.
                    imagecode = xelement._ContentImage.GetCodeValue();
                }
               
            }

            builder.AppendFormat("new GUIContent ({0},{1},{2})", xelement._ContentText.GetCodeValue()
                                                        ,imagecode
                                                        , xelement._ContentTooltip.GetCodeValue());
            return builder.ToString();
        }

        /// <summary>
        /// Returns either an empty option-array literal or the name of the field that GetSetupCode
        /// fills. The test is the negation of the one in GetSetupFields and GetSetupCode, so the
        /// field is referenced exactly when it is declared.
        /// </summary>
        public virtual string LayoutOptionsCodeValue(IElement element)
        {
            var xelement = (XGUIElement)element;

            // For example, Size (0,0) with no expand flags gives "new GUILayoutOption[] { }",
            // while Size (120,0) gives CodeName + "_LayoutOptions".
            if (element.Size.x == 0 && element.Size.y == 0 && !xelement.ExpandWidth && !xelement.ExpandHeight)
                return "new GUILayoutOption[] { }";
            else
                return element.CodeName + "_LayoutOptions";
        }

        public virtual string GetCodeName(IElement element)
        {
            // Spaces become underscores and parentheses are dropped, so "Play Button (1)" becomes
            // "Play_Button_1". Any other character passes through unchanged.
            return element.Name.Replace(" ", "_").Replace("(", "").Replace(")", "");
        }

        public virtual string GetDisplayCode(IElement element)
        {
            return "";
        }

        public virtual string GetPostDisplayCode(IElement element)
        {
            // Restores the colors that GetPreDisplayCode changed. Both methods test the same
            // flags, so each color assignment gets a matching restore. The emitted code refers to
            // _OriginalBGColor and _OriginalContentColor, which must exist in the generated class.
            var xelement = (XGUIElement)element;
            StringBuilder endbuilder = new StringBuilder();

            if (xelement.UseBGColor)
            {
                // The padding matches the current nesting depth of the generated code.
                endbuilder.Append(XGUIEditor.LayoutGenerator.GetCodeDepthPadding());
                endbuilder.AppendLine("GUI.backgroundColor = _OriginalBGColor;");
            }

            if (xelement.UseContentColor)
            {
                endbuilder.Append(XGUIEditor.LayoutGenerator.GetCodeDepthPadding());
                endbuilder.AppendLine("GUI.contentColor = _OriginalContentColor;");
            }

            return endbuilder.ToString();
        }

        public virtual string GetPreDisplayCode(IElement element)
        {
            var xelement = (XGUIElement)element;
            StringBuilder beginbuilder = new StringBuilder();

            // Color32 components are bytes, so each channel is emitted as an integer from 0 to
            // 255, for example new Color32(255, 128, 0, 255).
            if (xelement.UseBGColor)
            {
                Color32 bgcolor = xelement.BackgroundColor;
                beginbuilder.AppendFormat("GUI.backgroundColor = new Color32({0}, {1}, {2}, {3});\r\n", bgcolor.r, bgcolor.g, bgcolor.b, bgcolor.a);
            }

            if (xelement.UseContentColor)
            {
                Color32 contentcolor = xelement.ContentColor;
                beginbuilder.Append(XGUIEditor.LayoutGenerator.GetCodeDepthPadding());
                beginbuilder.AppendFormat("GUI.contentColor = new Color32({0}, {1}, {2}, {3});\r\n", contentcolor.r, contentcolor.g, contentcolor.b, contentcolor.a);
            }

            return beginbuilder.ToString();
        }

        /// <summary>
        /// Declares this element's fields, then appends each child's declarations through
        /// LayoutGenerator, recursing down the tree. Each block matches a block in GetSetupCode
        /// that assigns the field.
        /// </summary>
        public virtual string GetSetupFields(IElement element)
        {
            XGUIElement xelement = (XGUIElement)element;
            StringBuilder builder = new StringBuilder();
            var name = element.CodeName;
          
            if (xelement._ContentImage != null && xelement._ContentImage.Source == SourceType.Value)
            {
                if(!string.IsNullOrEmpty(xelement._ContentImage.ExtraDataField))
                {
                  
                    builder.AppendFormat("	public Texture2D {0}_Content_Image;\r\n", name);
                    // The stored path is "Images/" plus the file name without its extension, so
                    // "Assets/Resources/Images/icon.png" becomes "Images/icon". Resources.Load
                    // expects this form: a path relative to a Resources folder, with no extension.
                    builder.AppendFormat("	public string {0}_Content_Image_Path = \"{1}\";\r\n", name, "Images/" + System.IO.Path.GetFileNameWithoutExtension(xelement._ContentImage.ExtraDataField) );
                }
            }

            if (xelement.PositionType == XGUI.ElementPositionType.Specify)
            {
                builder.AppendFormat("	Rect {0}_Rect;\r\n", name);
                    
            }

            if (xelement.ExpandWidth || xelement.ExpandHeight || xelement.Size.x != 0 || xelement.Size.y != 0)
            {
                builder.AppendFormat("	public GUILayoutOption[] {0}_LayoutOptions;\r\n", name);
            }

            // A null Children list skips the recursion, and each child's output ends with its own
            // line break.
            if (element.Children != null)
            {
                for (int i = 0; i < element.Children.Count; i++)
                {
                    builder.AppendLine(XGUIEditor.LayoutGenerator.GetElementSetupFields(element.Children[i]));
                }
            }

            return builder.ToString();
        }

        public virtual string GetSetupCode(IElement element)
        {
            // Statements collect in builder and are wrapped in a private Setup_<name> method only
            // when at least one was written. Children's setup code is appended afterwards either
            // way.
            XGUIElement xelement = (XGUIElement)element;
            StringBuilder builder = new StringBuilder();
            StringBuilder outbuilder = new StringBuilder();
            var name = element.CodeName;

            if (xelement._ContentImage != null && xelement._ContentImage.Source == SourceType.Value)
            {
                // Loads the texture at run time from the path field that GetSetupFields declares.
                if (!string.IsNullOrEmpty(xelement._ContentImage.ExtraDataField))
                    builder.AppendFormat("		{0}_Content_Image = Resources.Load<Texture2D>({0}_Content_Image_Path) as Texture2D;\r\n",name);
            }

            if (xelement.PositionType == XGUI.ElementPositionType.Specify)
            {
                builder.AppendFormat("	 {0}_Rect = new Rect({1},{2});", name, xelement._Position.GetCodeValue(), xelement._Size.GetCodeValue());

            }

            if (xelement.ExpandWidth || xelement.ExpandHeight || xelement.Size.x != 0 || xelement.Size.y != 0)
            {
                builder.AppendFormat("		List<GUILayoutOption> optionList = new List<GUILayoutOption>();\r\n", name);
                // ExpandWidth takes priority over a nonzero Size.x, and ExpandHeight over Size.y.
                // For example, ExpandWidth false, Size (120,0) and ExpandHeight true emit
                // Width(120f) and ExpandHeight(true).
                if (xelement.ExpandWidth)
                    builder.AppendLine("		optionList.Add(GUILayout.ExpandWidth(true));");
                else if (xelement.Size.x != 0)
                    builder.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "		optionList.Add(GUILayout.Width({0}f));\r\n", xelement.Size.x);

                if (xelement.ExpandHeight)
                    builder.AppendLine("		optionList.Add(GUILayout.ExpandHeight(true));\r\n");
                else if (xelement.Size.y != 0)
                    builder.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "		optionList.Add(GUILayout.Height({0}f));\r\n", xelement.Size.y);

                builder.AppendFormat("		{0}_LayoutOptions = optionList.ToArray();\r\n", name);

            }

            if (builder.Length > 0)
            {
                outbuilder.AppendFormat("	/* {0} Generated Setup Function********/ \r\n", name);
                outbuilder.AppendFormat("	private void Setup_{0}(){1} \r\n", name, "{");
                outbuilder.AppendLine(builder.ToString());
                outbuilder.AppendLine("	}");
                outbuilder.AppendLine("");
            }



            if (element.Children != null)
            {
                for (int i = 0; i < element.Children.Count; i++)
                {
                    outbuilder.AppendLine(XGUIEditor.LayoutGenerator.GetElementSetupCode(element.Children[i]));
                }
            }

            return outbuilder.ToString();
        }

        public virtual bool HasContent(IElement element)
        {
            var xelement = (XGUIElement)element;
            // Returns true only when the element uses GUIContent and has an image with a nonempty
            // ExtraDataField. The image source type is not checked here.
            return (xelement.UsesGUIContent && xelement._ContentImage != null && !string.IsNullOrEmpty(xelement._ContentImage.ExtraDataField));
        }

        /// <summary>
        /// True exactly when GetSetupCode writes a Setup_ method, so each call has its method.
        /// </summary>
        public virtual bool HasSetup(IElement element)
        {
            XGUIElement xelement = (XGUIElement)element;
            // Each check corresponds to a block in GetSetupCode, so adding a block there needs a
            // matching condition here.
            if (xelement.PositionType == XGUI.ElementPositionType.Specify) return true;

            Vector2 size = xelement.Size;

            if (xelement.ExpandWidth || xelement.ExpandHeight || size.x != 0 || size.y != 0) return true;

            if (xelement._ContentImage != null && xelement._ContentImage.Source == SourceType.Value && !string.IsNullOrEmpty(xelement._ContentImage.ExtraDataField)) return true;

            return false;
        }
    }
}
