/*
 * Drives the XGUI editor through the EditorSession and EditorHost harness, which clicks, types and
 * presses keys in the editor windows. The first test builds a layout with two elements, a function
 * holding a local List<int> variable, and a project field. It saves the layout, restarts the host
 * on the same folder and loads the layout again from the Launcher. The second test adds two
 * elements and then presses Ctrl+Z. Both tests end by checking that the session logged no errors.
 */
using System.Linq;
using CyraVia.SoldeVik;
using UnityEditor.StandIn;
using Xunit;

namespace XGUI.Tests
{
    public class LoadSaveUndoTests
    {
        [Fact]
        public void SavedLayoutLoadsFromLauncherWithItsElementsVariableAndFunction()
        {
            var session = new EditorSession();
            EditorSession.CreateLayout("EditorWindow", "Saved");
            session.Show("XGUI: Toolbar");
            EditorHost.Click("GUIButton");
            EditorHost.Click("GUILabel");

            session.Show("XGUI - Hierarchy");
            EditorHost.Click("Create Function");
            // Clicking the first TextField drawn in the hierarchy focuses it, so the typed "DoIt"
            // becomes the new function's name.
            EditorHost.Click(EditorHost.Show().First(r => r.Kind == "TextField").Index);
            EditorHost.Type("DoIt");
            // The hierarchy is drawn again before the second "Create Function" click, so that
            // click lands on the controls drawn after the name was typed.
            EditorHost.Show();
            EditorHost.Click("Create Function");
            // A List<int> variable of a Local Variable block in the function.
            EditorSession.Click("XGUI - Hierarchy", "Label", "DoIt");
            EditorSession.Click("XGUI: Toolbar", "Label", "Local Variable");
            EditorSession.Click("XGUI - Element Inspector", "Button", "Add Variable");
            EditorSession.Click("Create Local Variable", "Button", "List<T>");
            EditorSession.Click("Create Local Variable", "Popup", "");
            EditorHost.Choose("int");
            EditorSession.ClickAndType("Create Local Variable", "TextField", 0, "items");
            EditorSession.Click("Create Local Variable", "Button", "Create Field");

            // This field is made in the New Field window rather than on the block, so it is looked
            // up on the project itself at the end of the test.
            EditorSession.FillNewField("int", "count");
            EditorSession.Click("Create New Field", "Button", "Create Field");

            session.Show("XGUI - Controls");
            EditorHost.Click("Save");

            // Start the editor again on the same project and load the layout from the launcher.
            EditorHost.Start(session.Folder, typeof(CyraVia.SoldeVik.XGUI).Assembly, typeof(XGUIEditor).Assembly);
            EditorHost.RunMenu("Window/XGUI/Launcher");
            EditorHost.Show();
            EditorHost.Click("Load Layout");
            EditorHost.Show();
            // The queued "ok" is the answer taken by the dialog that the load click is expected to
            // raise.
            session.Answers.Enqueue("ok");
            EditorHost.Click("/XGUI/Layouts/Saved/Saved.xgui");

            var layout = XGUIEditor.ActiveProject;
            Assert.IsType<EditorWindowProject>(layout);
            // Element names are the element kind plus a counter in creation order, so the button
            // added first is Button_1 and the label is Label_2.
            Assert.Equal(new[] { "Button_1", "Label_2" }, layout.Children.Select(e => e.Name));
            Assert.Equal("DoIt", Assert.Single(layout.Functions).Name);
            // The function's only child is the Local Variable block, and that block's single
            // variable must come back typed as List<int>.
            Assert.Equal(typeof(System.Collections.Generic.List<int>), Assert.Single(layout.Functions[0].Children.Single().variablesArray).Type);
            Assert.NotNull(((XProject)layout).GetVariableByName("count"));
            var hierarchy = session.Show("XGUI - Hierarchy").Select(r => r.Text).ToList();
            Assert.Contains("Button_1", hierarchy);
            Assert.Contains("Label_2", hierarchy);
            Assert.Empty(session.Errors);
        }

        [Fact]
        public void CtrlZAfterAddingAnElementRestoresTheLayoutBeforeIt()
        {
            // An inspector layout, whose settings hold the "TargetType" property.
            var session = new EditorSession();
            EditorSession.CreateLayout("InspectorWindow", "Undone");
            session.Show("XGUI: Toolbar");
            EditorHost.Click("GUIButton");
            EditorHost.Click("GUILabel");
            Assert.Equal(2, XGUIEditor.ActiveProject.Children.Count);

            session.Show("XGUI - Hierarchy");
            // The "ok" is queued before the key press so that any confirmation raised by the undo
            // has an answer ready.
            session.Answers.Enqueue("ok");
            EditorHost.Key(UnityEngine.KeyCode.Z, ctrl: true);

            // Undo must remove the last added element from the model, from the hierarchy rows and
            // from the inspector's values, leaving only Button_1.
            Assert.Equal(new[] { "Button_1" }, XGUIEditor.ActiveProject.Children.Select(e => e.Name));
            Assert.DoesNotContain("Label_2", session.Show("XGUI - Hierarchy").Select(r => r.Text));
            Assert.DoesNotContain("Label_2", session.Show("XGUI - Element Inspector").Select(r => r.Value as string));
            Assert.Empty(session.Errors);
        }
    }
}
