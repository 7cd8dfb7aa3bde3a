/*
 * Turns a GUI layout project into a C# source file. Element generators are found by reflection and
 * kept in a dictionary keyed by element type. Every per-element query loads them on first use and
 * dispatches by the element's exact runtime type. BuildSourceFiles reads a template, drops its
 * first five lines and inserts the generated sections after marker comments. It then writes the
 * file, applies text replacements for the class name, skin and namespace, and writes it again. The
 * code depth is shared indentation state that callers raise and lower around nested output.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEditor;
using UnityEngine;

namespace CyraVia.SoldeVik {

    public class ProjectCodeGenerator : IProjectGenerator {
        /// <summary>
        /// Indentation level used by GetCodeDepthPadding. It starts at zero, and anything that
        /// raises it around nested output must lower it again, or later lines stay indented.
        /// </summary>
        public int CurrentCodeDepth {
            get { return _CurrentCodeDepth; }
            set { _CurrentCodeDepth = value; }
        }
        protected int _CurrentCodeDepth = 0;

        /// <summary>
        /// Filled by LoadElementGenerators. An empty dictionary is taken to mean not yet loaded, so
        /// each lookup method triggers loading on its first call.
        /// </summary>
        public Dictionary<Type, IElementCodeGenerator> ElementGenerators = new Dictionary<Type, IElementCodeGenerator>();

        public ProjectCodeGenerator() {
            
        }

        public string GetCodeDepthPadding() {
            return GenerationUtilities.GetCodeDepthPadding(_CurrentCodeDepth);
        }

        public void LoadElementGenerators() {
            var types = new List<Type>();
            // Every assembly in the current domain is scanned, so generator classes in any loaded
            // assembly are picked up, not just those in this one.
            foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies()) {
                types.AddRange(assembly.GetTypes().Where(mytype => mytype.GetInterfaces().Contains(typeof(IElementCodeGenerator))));
            }
            foreach (var item in types) {

                // Activator.CreateInstance needs a public parameterless constructor. When two
                // generators report the same ElementType, the one found later replaces the earlier
                // one.
                IElementCodeGenerator generator = (IElementCodeGenerator)Activator.CreateInstance(item);
                ElementGenerators[generator.ElementType] = generator;
            }
        }

        // -------------- GET INDIVIDUAL COMPONENT CODE -------------- //

        public string GetElementDisplayCode(IElement element) {
            if (ElementGenerators.Keys.Count == 0)
                LoadElementGenerators();
            var type = element.GetType();
            // Lookup is by exact runtime type, so a subclass of a handled element gets no code
            // unless it has its own generator. Unknown types silently yield an empty string.
            if (ElementGenerators.ContainsKey(type)) {
                return ElementGenerators[type].GetDisplayCode(element);
            }
            else {
                return "";
            }
        }

        public string GetElementSetupFields(IElement element) {
            if (ElementGenerators.Keys.Count == 0)
                LoadElementGenerators();
            var type = element.GetType();
            if (ElementGenerators.ContainsKey(type)) {
                return ElementGenerators[type].GetSetupFields(element);
            }
            else {
                Debug.Log("Unable to find generator: " + type.Name);
                return "";
            }
        }

        public string GetElementSetupCode(IElement element) {
            if (ElementGenerators.Keys.Count == 0)
                LoadElementGenerators();
            var type = element.GetType();
            if (ElementGenerators.ContainsKey(type)) {
                return ElementGenerators[type].GetSetupCode(element);
            }
            else {
                Debug.Log("Unable to find generator");
                return "";
            }
        }

        /// <summary>
        /// Unknown element types count as having no setup, so GetChildSetupCalls emits no call for
        /// them.
        /// </summary>
        public bool ElementHasSetupCode(IElement element) {
            if (ElementGenerators.Keys.Count == 0)
                LoadElementGenerators();
            var type = element.GetType();
            if (ElementGenerators.ContainsKey(type)) {
                return ElementGenerators[type].HasSetup(element);
            }
            else {
                return false;
            }
        }

        // -------------- GET LAYOUT CODE -------------- //

        public string GetSetupCode(IProject layout) {
            // Setup code is collected only for the direct entries of Children and then of
            // Functions, and the results are joined in that order.
            var layoutCode = new StringBuilder();
            for (int i = 0; i < layout.Children.Count; i++ ) {
                layoutCode.Append(GetElementSetupCode(layout.Children[i]));
            }
            for (int i = 0; i < layout.Functions.Count; i++) {
                layoutCode.Append(GetElementSetupCode(layout.Functions[i]));
            }
            return layoutCode.ToString();
        }

        public string GetLayoutFieldCode(IProject layout) {
            var layoutCode = new StringBuilder();
            for (int i = 0; i < layout.Children.Count; i++) {
                layoutCode.Append(GetElementSetupFields(layout.Children[i]));
            }
            for (int i = 0; i < layout.Functions.Count; i++) {
                layoutCode.Append(GetElementSetupFields(layout.Functions[i]));
            }
            return layoutCode.ToString();
        }

        public string GetOnGUICode(IProject layout) {
            var layoutCode = new StringBuilder();
            for (int i = 0; i < layout.Children.Count; i++) {
                // The exact type test leaves FunctionBlock children out of OnGUI. Function bodies
                // are emitted separately by GetFunctionCode from the Functions list.
                if (layout.Children[i].GetType() == typeof(FunctionBlock)) {
                    // dont render function blocks
                }
                else
                    layoutCode.Append(GetElementDisplayCode(layout.Children[i]));
            }
            return layoutCode.ToString();
        }

        public string GetFunctionCode(IProject layout) {
            var funcCode = new StringBuilder();
            for (int i = 0; i < layout.Functions.Count; i++) {
                funcCode.Append(GetElementDisplayCode(layout.Functions[i]));
            }
            return funcCode.ToString();
        }

        public string GetInitFunction(IProject layout) {
            var funcCode = new StringBuilder();
            
            // The init body holds setup calls for the whole element tree, in depth-first order,
            // with children before functions.
            for (int i = 0; i < layout.Children.Count; i++) {
                funcCode.Append(GetChildSetupCalls(layout.Children[i]));
            }
            for (int i = 0; i < layout.Functions.Count; i++) {
                funcCode.Append(GetChildSetupCalls(layout.Functions[i]));
            }
            return funcCode.ToString();
        }

        

        public string GetChildSetupCalls(XGUIElement item) {
            var funcCode = new StringBuilder();

            // A parent's Setup_ call is emitted before those of its children, so a tree where A
            // contains B gives Setup_A(); and then Setup_B();.
            if (ElementHasSetupCode(item))
                funcCode.AppendFormat("Setup_{0}();\r\n", item.CodeName);

            // A null Children list is treated as a leaf and ends the recursion.
            if(item.Children != null)
            {
                for (int i = 0; i < item.Children.Count; i++)
                {
                    funcCode.Append(GetChildSetupCalls(item.Children[i]));
                }
            }
            


            return funcCode.ToString();
        }

        public void BuildSourceFiles(IProject layout, TemplateData template) {

            // Without a template nothing is written, and the failure is only logged.
            if (template == null) {
                Debug.Log("Must specify a template to export code");
                return;
            }

            // The style list is only counted for the log here and does not change the output.
            var nonDynamicStyles = GetNonDynamicStyles(layout);
            Debug.Log("Total Style Count:" + nonDynamicStyles.Length);
            
            if(!File.Exists(template.Path)) {
                Debug.Log("Template path does not exist");
                return;
            }

            // Reading the lines into a list lets sections be inserted by index. RemoveRange throws
            // if the template has fewer than five lines.
            var textLines =  new List<string>(File.ReadAllLines(template.Path));

            // remove first few lines which are template meta data
            textLines.RemoveRange(0, 5);
            
            // insert using
            FindAndInsertAfter(textLines, "/*XGUI_USING_DIRECTIVES*/", GetLayoutUsingDirectives(layout));

            // insert fields
            FindAndInsertAfter(textLines, "/*XGUI_LAYOUT_FIELDS*/", GetLayoutFieldCode(layout));
            
            // insert variables
            FindAndInsertAfter(textLines, "/*XGUI_LAYOUT_VARIABLES*/", GetLayoutVariablesCode(layout));

            
            
            // The MenuItem attribute line is inserted only when a menu path is set. Otherwise the
            // marker comment stays alone in the output.
            if(!string.IsNullOrEmpty(layout.Settings.MenuLink))
                FindAndInsertAfter(textLines, "/*XGUI_MENU_ITEM_FUNC*/", string.Format("[MenuItem(\"{0}\")]", layout.Settings.MenuLink));
            
            // insert init function
            FindAndInsertAfter(textLines, "/*XGUI_LAYOUT_SETUP*/", GetInitFunction(layout));

            // insert GUI
            FindAndInsertAfter(textLines, "/*XGUI_ON_GUI*/", GetOnGUICode(layout));

            // insert setup functions
            FindAndInsertAfter(textLines, "/*XGUI_SETUP_FUNCTIONS*/", GetSetupCode(layout));


            // insert functions
            FindAndInsertAfter(textLines, "/*XGUI_FUNCTIONS*/", GetFunctionCode(layout));

            
            // Each inserted block is a single list entry that may contain CRLF line breaks, so
            // WriteAllLines writes it out as several lines. The file is then read back whole so
            // the replacements below can span lines.
            File.WriteAllLines(XGUIUtilities.GetEditorSourceFolder(layout.Settings) + "/" + layout.CodeName + ".cs", textLines.ToArray());

            
            var finalText = File.ReadAllText(XGUIUtilities.GetEditorSourceFolder(layout.Settings) + "/" + layout.CodeName + ".cs");
            
            // replace class name
            finalText = finalText.Replace("/*XGUI_CLASS_NAME*/", layout.CodeName);
            finalText = GenerationUtilities.ReplaceField("_GUISkinName", finalText, "\"" + layout.Settings.BaseSkinName + "\"");

            // With a target namespace, the marker opens the namespace and a closing brace is
            // appended at the very end. Without one, the marker comment is left as it is.
            if (!string.IsNullOrEmpty(layout.Settings.TargetNamespace)) {
                finalText = finalText.Replace("/*XGUI_NAMESPACE*/", "namespace " + layout.Settings.TargetNamespace + "{");
                finalText = finalText + "}";
            }
                

            // Each pass turns three consecutive CRLFs into one, and the loop repeats while any
            // remain. Five line breaks in a row become three after one pass, then one.
            while(finalText.IndexOf("\r\n\r\n\r\n") > 0) {
                finalText = finalText.Replace("\r\n\r\n\r\n", "\r\n");
            }           
            


            File.WriteAllText(XGUIUtilities.GetEditorSourceFolder(layout.Settings) + "/" + layout.CodeName + ".cs", finalText);
            
            // Refreshing the asset database makes the editor import the new script so it compiles.
            // Choosing No leaves the file written but not yet imported.
            bool refresh = UnityEditor.EditorUtility.DisplayDialog("Generation Complete", "The generation of your script has completed. Would you like to refresh the asset database so the code compiles?", "Yes", "No");
                
            if (refresh) {
                UnityEditor.AssetDatabase.Refresh();
            }

        }


        static string[] GetNonDynamicStyles(IProject layout) {
            
            
            // Only elements whose style comes from a fixed value with a non-empty name are kept. A
            // name repeats if several elements share that style.
            return (from p in layout.AllChildren let v = p._MyStyleName where v != null && v.Source == SourceType.Value && !string.IsNullOrEmpty(p.MyStyleName) select p.MyStyleName).ToArray();
        }

        /// <summary>
        /// Inserts the text after the first line containing the marker. The marker line itself
        /// stays, and a missing marker drops the section without any message.
        /// </summary>
        void FindAndInsertAfter(List<string> findList, string matchStr, string insertAfter) {
            var index = findLineIndex(findList, matchStr);
            if(index != -1) {
                    
                findList.Insert(index + 1, insertAfter);
            }
        }

        public string GetLayoutVariablesCode(IProject layout)
        {
            var varcode = new StringBuilder();
            // Project-level variables come first, then those of every element in AllChildren.
            // Built-in variables are skipped in both loops.
            foreach (ControlVariable var in layout.variablesArray) {
                if(var.IsBuiltIn) continue;
                if(var.Type == typeof(string))
                {
                    varcode.AppendLine(GetFieldVariableCode(var));
                }
                else {
                    varcode.AppendLine(GetFieldVariableCode(var));
                }
            }


            for (int i = 0; i < layout.AllChildren.Count; i++)
            {
                var item = layout.AllChildren[i];

                foreach (ControlVariable var in item.variablesArray)
                {
                    if (var.IsBuiltIn) continue;
                    if (var.Type == typeof(string))
                    {
                        varcode.AppendLine(GetFieldVariableCode(var));
                    }
                    else
                    {
                        varcode.AppendLine(GetFieldVariableCode(var));
                    }
                }
            }



            return varcode.ToString();
        }

        public string GetFieldVariableCode(ControlVariable variable) {
            var varcode = new StringBuilder();
            var staticModifier = "";
            // FieldClassType decides the static modifier for both the field and, further below,
            // its property.
            if(variable.FieldClassType == XGUI.FieldInstanceType.Static)
            {
                staticModifier = "static ";
            }

            var ending = "";
            // String fields get an empty-string initializer, so the generated field starts
            // non-null. Other types keep their C# default.
            if (variable.Type == typeof(string))
            {
                ending = " = \"\"";
            }
            if (variable.Type == null)
                Debug.Log("NULL VARIABLE??? " + variable.Name);

            


            var fieldType = variable.FieldTypeStr;

            // The array test must come before the IList test because arrays also implement IList.
            // For an array whose FirstGenericType is System.Int32, the type becomes
            // System.Int32[].
            if(variable.Type.IsArray)
            {
                fieldType = variable.FirstGenericType.FullName + "[]";
            }
            else
            if(typeof(IDictionary).IsAssignableFrom(variable.Type))

            {
                // Generic arguments are written by full name, as in
                // Dictionary<System.String,System.Int32>, so they need no extra using directives.
                fieldType = "Dictionary<" + variable.FirstGenericType.FullName + "," + variable.SecondGenericType.FullName + ">";
            }
            else
            if(typeof(IList).IsAssignableFrom(variable.Type))
            {
                
                fieldType = "List<" + variable.FirstGenericType.FullName + ">";
            }


            if (variable.Type.IsNested) {
                fieldType = variable.Type.DeclaringType.Name + "." + fieldType;
            }
                
            // Access enum names are lowercased to become C# keywords. For example, Public becomes
            // "public"; Local has no keyword and becomes "private".
            varcode.AppendFormat("\t{0} {1}{2} {3}{4};\r\n", variable.FieldAccessType == XGUI.FieldAccessorType.Local ? "private" : variable.FieldAccessType.ToString().ToLower(), staticModifier, fieldType, variable.Name, ending);
            

            // The property reuses the same type string and wraps the field by name. The get and
            // set accessors are each added only when their flag is set.
            if (variable.CreateProperty)
            {
                if (variable.FieldClassType == XGUI.FieldInstanceType.Static)
                {
                    varcode.AppendFormat("\t{0} static {1} {2}{{\r\n", variable.PropertyAccessType.ToString().ToLower(), fieldType, variable.PropertyName);
                }
                else
                {
                    varcode.AppendFormat("\t{0} {1} {2}{{\r\n", variable.PropertyAccessType.ToString().ToLower(), fieldType, variable.PropertyName);
                }
                if(variable.PropertyHasGet)
                    varcode.AppendFormat("\t\t get {{ return {0};}}\r\n", variable.Name);
                if (variable.PropertyHasSet)
                    varcode.AppendFormat("\t\t set {{ {0} = value;}}\r\n", variable.Name);
                varcode.AppendLine("}");
            }

            

            return varcode.ToString();
        }


        /// <summary>
        /// Matches any line that contains lineText as a substring, and returns the first such
        /// index, or -1 when none does.
        /// </summary>
        public static int findLineIndex(List<string> lines, string lineText) {
            for (int i = 0; i < lines.Count; i++) {
                if (lines[i].IndexOf(lineText) > -1)
                    return i;

            }
            return -1;
        }

        public static string GetTemplateData(string templateName, object[] values) {
            // Searches the project's Assets folder and all its subfolders for a file with this
            // name. Exactly one match is required; otherwise an exception is thrown.
            string[] templates = Directory.GetFiles(Application.dataPath, templateName, SearchOption.AllDirectories);
            if (templates.Length == 0) {
                throw new System.Exception("GUICodeGenerator: GetTemplateData: unable to find template file. " + templateName);
            } else if (templates.Length >1) {
                throw new System.Exception("GUICodeGenerator: GetTemplateData: found multiple template files with the same name. " + templateName);
            }
            var template = System.IO.File.ReadAllText(templates[0]);
            // The template is used as a composite format string, so literal braces in it must be
            // doubled, and {0}, {1} and so on take the values in order.
            return string.Format(template, values);
        }


        public static string GetLayoutUsingDirectives(IProject layout) {
            // Each default type's namespace is looked up by name, and duplicates are removed.
            // UnityEngine, UnityEditor and the target namespace get no using line here.
            var namespaces = layout.Settings.DefaultTypes.Select(p => XGUI.FindType(p).Namespace).Distinct().ToArray();
            var sb = new StringBuilder();
            for (int i = 0; i < namespaces.Length; i++)
            {
                if (namespaces[i] == "UnityEngine" || namespaces[i] == "UnityEditor") {
                    continue;
                }
                    
                if (namespaces[i] == layout.Settings.TargetNamespace)
                    continue;

                sb.AppendFormat("using {0};\r\n", namespaces[i]);
            }
            return sb.ToString();
        }

    }
}
