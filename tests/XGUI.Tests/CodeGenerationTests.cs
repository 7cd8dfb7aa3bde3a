/*
 * Drives the editor through its Launcher, toolbar, hierarchy and inspector windows to build
 * layouts, then runs Generate Code and checks the C# text written under each layout's
 * Source/Editor folder. The tests call three static helpers: CreateEditorWindowLayout makes a new
 * EditorWindow layout, Bind attaches Local data sources straight to element fields, and
 * GenerateCode presses the button, queues two cancel answers and reads the generated file back.
 * The largest test puts every toolbar element into one layout and compiles the result with Roslyn.
 * Each test starts a fresh EditorSession, and the tests that generate code finish by requiring
 * that nothing was logged as an error.
 */
using System;
using System.IO;
using System.Linq;
using CyraVia.SoldeVik;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using UnityEditor.StandIn;
using Xunit;

namespace XGUI.Tests
{
    public class CodeGenerationTests
    {
        // Launcher: EditorWindow, a name, a menu link, Create.
        static void CreateEditorWindowLayout(string name, string menuLink)
        {
            // The calls after this pass no window title, so they act on whichever window is
            // focused once the menu has run.
            EditorHost.RunMenu("Window/XGUI/Launcher");
            EditorHost.Click("EditorWindow");
            // The first text field drawn gets the name and the last gets the menu link, so this
            // relies on the Launcher drawing the name field before the menu-link field.
            EditorHost.Click(EditorHost.Show().First(r => r.Kind == "TextField").Index);
            EditorHost.Type(name);
            EditorHost.Click(EditorHost.Show().Last(r => r.Kind == "TextField").Index);
            EditorHost.Type(menuLink);
            EditorHost.Click("Create");
            // Later steps find controls by what is drawn, so the docked panels are widened to at
            // least 400 by 1100 before anything is looked up in them.
            EditorSession.EnlargeWindows();
        }

        // Control panel: Generate Code, pick the template, no save, no refresh.
        static string GenerateCode(EditorSession session, string layoutName)
        {
            session.Show("XGUI - Controls");
            EditorHost.Click("Generate Code");
            // The responder hands out queued answers in order and answers cancel once the queue is
            // empty; these two entries are taken by the next two dialogs raised.
            session.Answers.Enqueue("cancel");
            session.Answers.Enqueue("cancel");
            session.Show("Select Template");
            // Click's result is asserted so that a template list without EditorWindow fails here
            // rather than at the file check.
            Assert.True(EditorHost.Click("EditorWindow"));
            // The path is Assets/XGUI/Layouts/<name>/Source/Editor/<name>.cs; if the file is
            // missing, the logged errors are printed as the failure message.
            Assert.True(File.Exists(session.Asset("Assets/XGUI/Layouts/" + layoutName + "/Source/Editor/" + layoutName + ".cs")), string.Join("\n", session.Errors));
            return File.ReadAllText(session.Asset("Assets/XGUI/Layouts/" + layoutName + "/Source/Editor/" + layoutName + ".cs"));
        }

        // Inspector: Data Source, Local, Select on a layout variable or function.
        static void Bind(IDataField field, string name, Type type, DataSource.DataSourceLinkType link = DataSource.DataSourceLinkType.Field)
        {
            // The root source is the layout itself ("this", Field link, Local location) with the
            // field's parent as owner; the named member becomes its only child, with empty
            // parameter type and name lists.
            var source = new DataSource(XGUIEditor.ActiveProject, field.Parent, "this", null, DataSource.DataSourceLinkType.Field, DataSource.DataSourceLocations.Local);
            source.AddChild(name, link, type, new System.Collections.Generic.List<Type>(), new System.Collections.Generic.List<string>());
            // The field is switched to DataSource mode, and the same source object goes into
            // whichever of the set and get slots the field uses, so a two-way field shares one
            // source.
            field.Source = SourceType.DataSource;
            if (field.UseSet) field.DataSource_Set = source;
            if (field.UseGet) field.DataSource_Get = source;
        }

        [Fact]
        public void TheSourceOfALayoutWithAMenuLinkCarriesTheMenuItem()
        {
            var session = new EditorSession();
            CreateEditorWindowLayout("MenuWin", "Tools/Menu Win");
            // A label whose text was switched to Data Source with none picked yet.
            session.Show("XGUI: Toolbar");
            EditorHost.Click("GUILabel");
            // Data Source is clicked after GUIContent, leaving the label's text switched to a
            // source with no member chosen.
            EditorSession.Click("XGUI - Element Inspector", "Button", "GUIContent");
            EditorSession.Click("XGUI - Element Inspector", "Button", "Data Source");

            string source = GenerateCode(session, "MenuWin");

            // The whole generated file is the failure message, so a missing MenuItem attribute
            // shows the source that was produced.
            Assert.True(source.Contains("[MenuItem(\"Tools/Menu Win\")]"), source);
            Assert.Contains("class MenuWin : EditorWindow", source);
            Assert.Empty(session.Errors);
        }

        [Fact]
        public void ViewCodeShowsTheCodeOfTheElementSelectedInTheHierarchy()
        {
            var session = new EditorSession();
            EditorSession.CreateLayout("EditorWindow", "Viewed");
            EditorSession.Click("XGUI: Toolbar", "Label", "GUIButton");
            EditorSession.Click("XGUI - Controls", "Button", "View Code");
            session.Show("Code Preview");
            // The first GUIButton added to a layout is named Button_1, so this selects the button
            // just added.
            EditorSession.Click("XGUI - Hierarchy", "Label", "Button_1");

            // Code Preview is drawn again after the selection, and its text area must now hold the
            // button's GUILayout.Button call.
            Assert.Contains(session.Show("Code Preview"), r => r.Kind == "TextArea" && ((string)r.Value).Contains("GUILayout.Button("));
            Assert.Empty(session.Errors);
        }

        [Fact]
        public void TemplatesAreFoundBesideAnEmptyTemplateFileAndOneOfAnUnknownType()
        {
            var session = new EditorSession();
            File.WriteAllText(session.Asset("Assets/Empty.xtemplate"), "");
            File.WriteAllText(session.Asset("Assets/Unknown.xtemplate"), "/*XGUI_TEMPLATE_INFO*/\nTYPE:Unknown\nAUTHOR:me\nDESCRIPTION:none\n/*XGUI_END_TEMPLATE_INFO*/\n");

            // Passing true lets Activator use a non-public parameterless constructor; the instance
            // is made only after both template files exist.
            var templates = (TemplateManager)Activator.CreateInstance(typeof(TemplateManager), true);

            // Names are sorted before comparing, so the order in which templates are found does
            // not matter; the two extra files must add nothing.
            Assert.Equal(new[] { "EditorWindow", "Inspector", "MonoBehaviour" }, templates.TemplateList.Select(t => t.Name).OrderBy(n => n));
        }

        [Fact]
        public void TheSourceGeneratedForALayoutOfEveryElementCompiles()
        {
            var session = new EditorSession();
            CreateEditorWindowLayout("AllWin", "Tools/All Win");
            session.Show("XGUI - Controls");
            EditorHost.Click("Layout Settings");
            var settings = EditorHost.Show();
            // The Namespace field is taken to be the control drawn just after its label, so
            // AllTools becomes the namespace checked below.
            EditorHost.Click(settings[settings.FindIndex(r => r.Text == "Namespace") + 1].Index);
            EditorHost.Type("AllTools");

            session.Show("XGUI: Toolbar");
            // Every GUI and editor GUI element and every code element.
            var elements = EditorHost.Show().Where(r => r.Kind == "Label").Select(r => r.Index).ToList();
            // preview is the index of the layout's own window, titled by the layout name; each
            // toolbar label is dragged onto it.
            int preview = EditorHost.Windows.ToList().FindIndex(w => w.titleContent.text == "AllWin");
            foreach (int element in elements)
                EditorHost.Drag(element, preview, -1);
            var layout = XGUIEditor.ActiveProject;
            // One child per dragged label shows that every drag landed; the message lists the
            // children that were created.
            Assert.True(elements.Count == layout.AllChildren.Count, string.Join(",", layout.AllChildren.Select(c => c.Name)));
            // moved is the first child placed by Specify position; MoveElement and DragElement
            // both target it, so the generated code shifts that element's Rect.
            string moved = layout.AllChildren.First(c => c.PositionType == CyraVia.SoldeVik.XGUI.ElementPositionType.Specify).Name;
            layout.AllChildren.OfType<MoveElement>().Single().TargetElement = moved;
            layout.AllChildren.OfType<DragElement>().Single().TargetElement = moved;

            // Variables, and a function holding a code block.
            ((IElement)layout).AddVariable(new ControlVariable((IElement)layout, CyraVia.SoldeVik.XGUI.FieldAccessorType.Private, CyraVia.SoldeVik.XGUI.FieldInstanceType.Instance, "Single", "speed"));
            ((IElement)layout).AddVariable(new ControlVariable((IElement)layout, CyraVia.SoldeVik.XGUI.FieldAccessorType.Private, CyraVia.SoldeVik.XGUI.FieldInstanceType.Instance, "Vector2", "scroll"));
            ((IElement)layout).AddVariable(new ControlVariable((IElement)layout, CyraVia.SoldeVik.XGUI.FieldAccessorType.Private, CyraVia.SoldeVik.XGUI.FieldInstanceType.Instance, "Int32", "count"));
            ((IElement)layout).AddVariable(new ControlVariable((IElement)layout, CyraVia.SoldeVik.XGUI.FieldAccessorType.Private, CyraVia.SoldeVik.XGUI.FieldInstanceType.Instance, "Texture2D", "icon"));
            ((IElement)layout).AddVariable(new ControlVariable((IElement)layout, CyraVia.SoldeVik.XGUI.FieldAccessorType.Private, CyraVia.SoldeVik.XGUI.FieldInstanceType.Instance, "lookup", new[] { typeof(System.Collections.Generic.Dictionary<,>).FullName, "System.String", "System.Int32" }));
            // The hierarchy is made tall enough to show every row, as a user would resize it.
            EditorHost.Windows.First(w => w.titleContent.text == "XGUI - Hierarchy").position = new UnityEngine.Rect(0, 0, 300, 1400);
            // Create Function is confirmed by the last control with that text, and the name goes
            // into the first text field drawn.
            session.Show("XGUI - Hierarchy");
            EditorHost.Click("Create Function");
            EditorHost.Click(EditorHost.Show().First(r => r.Kind == "TextField").Index);
            EditorHost.Type("DoWork");
            EditorHost.Click(EditorHost.Show().Last(r => r.Text == "Create Function").Index);
            session.Show("XGUI - Hierarchy");
            // With DoWork selected in the hierarchy, the Debug.Log() click adds a DebugLog, which
            // the assertion requires to be the last function's only child.
            EditorHost.Click("DoWork");
            session.Show("XGUI: Toolbar");
            EditorHost.Click("Debug.Log()");
            Assert.IsType<DebugLog>(layout.Functions.Last().Children.Single());
            // What the inspector gives the elements that need it: a layout variable or function
            // picked as Local data source, a loop variable and bound, an image in the layout's folder.
            Bind(layout.AllChildren.OfType<GUIScrollView>().Single().ScrollPos, "scroll", typeof(UnityEngine.Vector2));
            Bind(layout.AllChildren.OfType<IfBlock>().Single().FirstVariable, "speed", typeof(float));
            Bind(layout.AllChildren.OfType<SetVariable>().Single().FirstVariable, "speed", typeof(float));
            // CallMethod's target is bound with a Method link, so DoWork is referenced as a void
            // function rather than as a field.
            Bind(layout.AllChildren.OfType<CallMethod>().Single().FunctionCall, "DoWork", typeof(void), DataSource.DataSourceLinkType.Method);
            var loop = layout.AllChildren.OfType<ForLoop>().Single();
            // The control variable, the LT operator and the step of 1 are set directly; MaxValue
            // is bound to count so the loop bound reads a layout variable.
            loop.controlVariable = "i";
            loop.EqualityCheck = CyraVia.SoldeVik.XGUI.EqualityOperators.LT;
            loop.StepValue.Value = 1;
            Bind(loop.MaxValue, "count", typeof(int));
            // A button's image bound to a texture variable (its colour static), a rect field placed by its rect.
            var button = layout.AllChildren.OfType<GUIButton>().Single();
            Bind(button._ContentImage, "icon", typeof(UnityEngine.Texture2D));
            var rectField = layout.AllChildren.OfType<GUIRectField>().Single();
            // With Specify, the generated RectField is placed by a <CodeName>_Rect field, which
            // the EditorGUI.RectField fragment below checks.
            rectField.PositionType = CyraVia.SoldeVik.XGUI.ElementPositionType.Specify;
            // A quote, a backslash and CR LF test escaping; the expected fragment uses
            // GetCodeValue itself rather than a fixed literal.
            button._ContentText.Value = "Say \"hi\" \\ now\r\nbye";
            layout.AllChildren.OfType<GUIDrawTexture>().Single()._ContentImage.ExtraDataField = "Assets/XGUI/Layouts/AllWin/Resources/Images/gear-icon.png";

            string source = GenerateCode(session, "AllWin");
            // Each fragment must appear verbatim: code names replace spaces with underscores, the
            // Dictionary variable has full generic argument names, and the move to moved appears
            // plain, inside a MouseDrag check and behind if (false).
            foreach (string part in new[] { "namespace AllTools", "class AllWin", "[MenuItem(\"Tools/All Win\")]", "Single speed", "Dictionary<System.String,System.Int32> lookup", "DoWork(", "Setup_", moved.Replace(" ", "_") + "_Rect.position +=",
                "if (Event.current.type == EventType.MouseDrag) " + moved.Replace(" ", "_") + "_Rect.position +=", "if (false) " + moved.Replace(" ", "_") + "_Rect.position +=",
                "GUILayout.Button(new GUIContent (" + button._ContentText.GetCodeValue() + ",icon,", "EditorGUI.RectField(" + rectField.CodeName + "_Rect," })
                Assert.True(source.Contains(part), part + "\n" + source);

            // References are every assembly in TRUSTED_PLATFORM_ASSEMBLIES plus those holding the
            // engine, editor and XGUI types; the test assembly is dropped and duplicates removed
            // before each is loaded as metadata.
            var references = ((string)AppContext.GetData("TRUSTED_PLATFORM_ASSEMBLIES")).Split(Path.PathSeparator)
                .Concat(new[] { typeof(UnityEngine.GUI), typeof(UnityEditor.EditorWindow), typeof(CyraVia.SoldeVik.XGUI), typeof(XGUIEditor) }.Select(t => t.Assembly.Location))
                .Where(p => !p.EndsWith("XGUI.Tests.dll")).Distinct().Select(p => MetadataReference.CreateFromFile(p));
            var compilation = CSharpCompilation.Create("Generated", new[] { CSharpSyntaxTree.ParseText(source) }, references,
                new CSharpCompilationOptions(OutputKind.DynamicallyLinkedLibrary));
            // Only Error diagnostics fail the test, so warnings in the generated code are allowed;
            // a failure prints both the errors and the source.
            var errors = compilation.GetDiagnostics().Where(d => d.Severity == DiagnosticSeverity.Error).Select(d => d.ToString()).ToList();
            Assert.True(errors.Count == 0, string.Join("\n", errors) + "\n" + source);
            Assert.Empty(session.Errors);
        }
    }
}
