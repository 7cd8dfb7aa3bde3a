/*
 * Tests function blocks and variables in Editor Window and Inspector layouts. Most tests click
 * through the Hierarchy, Toolbar and Element Inspector windows, using the EditorSession helpers
 * imported statically, to build functions and bind elements to them. They then click the drawn
 * button in the preview and check Unity log messages or the drawn text. Other tests cover the
 * parameter values a function block takes, deleting and creating variables through their windows,
 * how a dictionary variable's value is drawn, and Ctrl+Z in an inspector layout's preview.
 */
using System.Collections.Generic;
using System.Linq;
using CyraVia.SoldeVik;
using UnityEditor.StandIn;
using UnityEngine;
using Xunit;
using static XGUI.Tests.EditorSession;

namespace XGUI.Tests
{
    public class VariablesFunctionsTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own session and its own
        /// list of log messages.
        /// </summary>
        readonly EditorSession s = new EditorSession();
        readonly List<string> logged = new List<string>();

        public VariablesFunctionsTests()
        {
            // Collects every logged message, so the tests can count exactly how often a Debug.Log
            // block ran.
            Application.logMessageReceived += (message, trace, type) => logged.Add(message);
        }

        // Creates an Editor Window layout from the Launcher with a button, and a function whose
        // first code block is added from the toolbar's code group; the button's OnClick calls it.
        void CreateButtonCallingFunction(string function, string block)
        {
            CreateLayout("EditorWindow", "MyWin");
            Click("XGUI: Toolbar", "Label", "GUIButton");

            Click("XGUI - Hierarchy", "Button", "Create Function");
            ClickAndType("Create Function", "TextField", 0, function);
            Click("Create Function", "Button", "Create Function");
            // Selecting the function in the hierarchy makes the toolbar click add the code block
            // inside that function.
            Click("XGUI - Hierarchy", "Label", function);
            Click("XGUI: Toolbar", "Label", block);

            Click("XGUI - Hierarchy", "Label", "Button_1");
            Click("XGUI - Element Inspector", "Button", "Local");
            Click("Data Source Selection", "Button", "Select");
        }

        void ClickButtonInPreview()
        {
            // Edit Mode is toggled before the click, so the click lands on the drawn button in the
            // MyWin preview.
            Click("XGUI - Controls", "Toggle", "Edit Mode");
            Click("MyWin", "Button", "");
        }

        [Fact]
        public void AButtonBoundToAFunctionRunsItWhenClickedInThePreview()
        {
            CreateButtonCallingFunction("Clicked", "Debug.Log()");
            // Element and block names share one counter: Button_1, then Log_2, then Label_3, then
            // SetVariable_4.
            Click("XGUI: Toolbar", "Label", "GUILabel");
            Click("XGUI - Hierarchy", "Label", "Clicked");
            Click("XGUI: Toolbar", "Label", "SetVariable");
            FillNewField("string", "msg");
            Click("Create New Field", "Button", "Create Field");

            Click("XGUI - Hierarchy", "Label", "Log_2");
            // The second TextField (index 1) in the inspector receives the log message text.
            ClickAndType("XGUI - Element Inspector", "TextField", 1, "clicked!");
            Click("XGUI - Hierarchy", "Label", "SetVariable_4");
            Click("XGUI - Element Inspector", "Button", "Data Source");
            Click("XGUI - Element Inspector", "Button", "Local");
            // Binds the SetVariable block's target to the "msg" field and gives it the value
            // "done" on the next line.
            ClickAfter("Data Source Selection", "msg", "Select");
            ClickAndType("XGUI - Element Inspector", "TextField", 1, "done");
            Click("XGUI - Hierarchy", "Label", "Label_3");
            Click("XGUI - Element Inspector", "Button", "GUIContent");
            Click("XGUI - Element Inspector", "Button", "Data Source");
            Click("XGUI - Element Inspector", "Button", "Local");
            // The label's content is bound to msg, so after the click it must show "done".
            Click("Data Source Selection", "Button", "Select");

            ClickButtonInPreview();

            // Exactly one "clicked!" message proves that the bound function ran once for one
            // click.
            Assert.Equal(1, logged.Count(m => m == "clicked!"));
            Assert.Contains(s.Show("MyWin"), r => r.Kind == "Label" && r.Text == "done");
            Assert.Empty(s.Errors);
        }

        [Fact]
        public void AForBlockRunsItsChildrenTheNumberOfTimesItsBoundsGive()
        {
            CreateButtonCallingFunction("Looper", "ForLoop");
            Click("XGUI - Hierarchy", "Label", "ForLoop_2");
            Click("XGUI: Toolbar", "Label", "Debug.Log()");
            Click("XGUI - Hierarchy", "Label", "Log_3");
            ClickAndType("XGUI - Element Inspector", "TextField", 1, "tick");
            Click("XGUI - Hierarchy", "Label", "ForLoop_2");
            Click("XGUI - Element Inspector", "EnumPopup", "");
            // With LT, the first IntField (3) is the bound and the second (1) is the step, so
            // counting from 0 gives 0, 1, 2, which is three ticks.
            EditorHost.Choose("LT");
            ClickAndType("XGUI - Element Inspector", "IntField", 1, "3");
            ClickAndType("XGUI - Element Inspector", "IntField", 2, "1");

            ClickButtonInPreview();

            Assert.Equal(3, logged.Count(m => m == "tick"));

            // NE from 0 by 3 never lands on 4: the safety count ends the loop.
            Click("XGUI - Hierarchy", "Label", "ForLoop_2");
            Click("XGUI - Element Inspector", "EnumPopup", "");
            EditorHost.Choose("NE");
            ClickAndType("XGUI - Element Inspector", "IntField", 1, "4");
            ClickAndType("XGUI - Element Inspector", "IntField", 2, "3");
            // The preview is already out of Edit Mode, so the button is clicked directly.
            Click("MyWin", "Button", "");

            // Stepping 0, 3, 6 and so on never equals 4, so only the loop's safety count of 1000
            // stops it, adding 1000 ticks to the earlier 3.
            Assert.Equal(3 + 1000, logged.Count(m => m == "tick"));
            Assert.Empty(s.Errors);
        }

        [Fact]
        public void AFunctionBlockTakesTheValuesOfTheVariablesPassedToIt()
        {
            // The project is built directly in code, without any editor windows.
            var layout = XProject.CreateProject(new XProjectSettings(typeof(MonoBehaviourProject)) { Name = "Args" });
            var function = (FunctionBlock)layout.AddUIElementAsChild(typeof(FunctionBlock), null);
            function.Parameters.Add(new ControlVariable(function, CyraVia.SoldeVik.XGUI.FieldAccessorType.Protected, CyraVia.SoldeVik.XGUI.FieldInstanceType.Instance, "int", "n"));
            var count = new ControlVariable(layout, CyraVia.SoldeVik.XGUI.FieldAccessorType.Protected, CyraVia.SoldeVik.XGUI.FieldInstanceType.Instance, "int", "count");
            count.Value = 5;
            // The int variable passed as an argument gives its value to the parameter in the same
            // position, so n becomes 5.
            function.Execute(new[] { count });

            Assert.Equal(5, function.Parameters[0].Value);
        }

        [Fact]
        public void TheVariablesPanelDeletesTheSelectedElementsVariable()
        {
            CreateLayout("EditorWindow", "MyWin");
            Click("XGUI: Toolbar", "Label", "GUIButton");
            Click("XGUI - Hierarchy", "Button", "Create Function");
            ClickAndType("Create Function", "TextField", 0, "Fn");
            Click("Create Function", "Button", "Create Function");
            Click("XGUI - Hierarchy", "Label", "Fn");
            Click("XGUI: Toolbar", "Label", "Local Variable");
            Click("XGUI - Element Inspector", "Button", "Add Variable");
            Click("Create Local Variable", "Popup", "");
            EditorHost.Choose("int");
            ClickAndType("Create Local Variable", "TextField", 0, "count");
            Click("Create Local Variable", "Button", "Create Field");

            // The queued "ok" answers the confirmation raised by the delete.
            s.Answers.Enqueue("ok");
            // The selected element is the Local Variable block, and the "X" after the "Element
            // Variables" row deletes its variable.
            ClickAfter("Project Variables", "Element Variables", "X");
            s.Show("Project Variables");

            // ActiveGUIElement is still the Local Variable block, which must now hold no
            // variables.
            Assert.Empty(XGUIEditor.ActiveProject.ActiveGUIElement.variablesArray);
            Assert.Empty(s.Errors);
        }

        [Fact]
        public void APropertyVariableIsCreatedWithThePropertyNameGivenInTheWindow()
        {
            CreateLayout("EditorWindow", "MyWin");
            FillNewField("int", "count");
            // The toggle turns on property creation, and the second TextField then takes the
            // property name "Count".
            Click("Create New Field", "Toggle", "");
            ClickAndType("Create New Field", "TextField", 1, "Count");
            Click("Create New Field", "Button", "Create Field");

            var variable = ((IElement)XGUIEditor.ActiveProject).variablesArray.Single(v => v.Name == "count");
            Assert.True(variable.CreateProperty);
            Assert.Equal("Count", variable.PropertyName);
            Assert.Empty(s.Errors);
        }

        [Fact]
        public void ADictionaryVariablesValueShowsEachEntryOnce()
        {
            CreateLayout("EditorWindow", "MyWin");
            Click("Project Variables", "Button", "Add Parameter");
            Click("Create New Field", "Button", "Dictionary<T,V>");
            // The first popup sets the key type to string and the second sets the value type to
            // int.
            Click("Create New Field", "Popup", "", 0);
            EditorHost.Choose("string");
            Click("Create New Field", "Popup", "", 1);
            EditorHost.Choose("int");
            ClickAndType("Create New Field", "TextField", 0, "scores");
            Click("Create New Field", "Button", "Create Field");
            var variable = ((IElement)XGUIEditor.ActiveProject).variablesArray.Single(v => v.Name == "scores");
            // The value is assigned in code, so the panel has entries to draw.
            variable.Value = new Dictionary<string, int> { { "a", 1 }, { "b", 2 } };

            Click("Project Variables", "Button", "scores");
            var shown = s.Show("Project Variables");

            // Each key appears once, in insertion order, and there is one IntField for each of the
            // two values.
            Assert.Equal(new[] { "a", "b" }, shown.Where(r => r.Text == "a" || r.Text == "b").Select(r => r.Text));
            Assert.Equal(2, shown.Count(r => r.Kind == "IntField"));
            Assert.Empty(s.Errors);
        }

        [Fact]
        public void CtrlZInAnInspectorLayoutsPreviewUndoes()
        {
            CreateLayout("InspectorWindow", "MyInsp");
            Click("XGUI: Toolbar", "Label", "GUIButton");

            // The MyInsp preview is drawn before the key press so that Ctrl+Z is handled there and
            // removes the only button.
            s.Show("MyInsp");
            s.Answers.Enqueue("ok");
            EditorHost.Key(KeyCode.Z, ctrl: true);

            Assert.Empty(XGUIEditor.ActiveProject.Children);
            Assert.Empty(s.Errors);
        }
    }
}
