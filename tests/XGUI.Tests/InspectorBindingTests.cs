/*
 * Exercises the Element Inspector and data sources: tests build a layout through the Launcher and
 * toolbar, edit or bind an element through the inspector, Data Source Selection and Project
 * Variables windows, and check what the layout window draws or the element's values. The session
 * is an instance field, so xUnit builds a fresh one, with its own copied Assets folder, for each
 * test. The last test builds DataSource chains in code and reads them with GetValue and
 * GetValueObj, covering method arguments, conversions and null at a missing link.
 */
using System;
using System.Collections.Generic;
using CyraVia.SoldeVik;
using UnityEditor.StandIn;
using Xunit;
using static XGUI.Tests.EditorSession;

namespace XGUI.Tests
{
    public class InspectorBindingTests
    {
        readonly EditorSession s = new EditorSession();

        // Creates an Editor Window layout from the Launcher and adds a button and a label with the toolbar.
        void CreateLayoutWithButtonAndLabel()
        {
            // The button is added first, so it is Children[0] and named Button_1, and the label is
            // Children[1] and named Label_2.
            CreateLayout("EditorWindow", "MyWin");
            Click("XGUI: Toolbar", "Label", "GUIButton");
            Click("XGUI: Toolbar", "Label", "GUILabel");
        }

        [Fact]
        public void AnEditInTheInspectorChangesTheElement()
        {
            CreateLayoutWithButtonAndLabel();
            var button = ((IElement)XGUIEditor.ActiveProject).Children[0];
            Click("XGUI - Hierarchy", "Label", "Button_1");

            // Label_2 already belongs to the label, so the button must keep Button_1; a duplicate
            // name is refused.
            ClickAndType("XGUI - Element Inspector", "TextField", 0, "Label_2");
            Assert.Equal("Button_1", button.Name);
            ClickAndType("XGUI - Element Inspector", "TextField", 0, "OkButton");
            // Opening GUIContent adds the content fields, making the second text field the
            // button's text.
            Click("XGUI - Element Inspector", "Button", "GUIContent");
            ClickAndType("XGUI - Element Inspector", "TextField", 1, "Hello");

            Assert.Equal("OkButton", button.Name);
            Assert.Equal("Hello", button._ContentText.Value);
            // The layout window titled MyWin must now draw a button reading Hello.
            Assert.Contains(s.Show("MyWin"), r => r.Kind == "Button" && r.Text == "Hello");
            Assert.Empty(s.Errors);
        }

        [Fact]
        public void ALabelBoundToALayoutVariableShowsItsValue()
        {
            CreateLayoutWithButtonAndLabel();
            // A string field named greeting is filled in and confirmed with Create Field.
            FillNewField("string", "greeting");
            Click("Create New Field", "Button", "Create Field");

            Click("XGUI - Hierarchy", "Label", "Label_2");
            Click("XGUI - Element Inspector", "Button", "GUIContent");
            Click("XGUI - Element Inspector", "Button", "Data Source");
            // Select clicks the first Select drawn, and the label ends up showing greeting's value
            // only if that button belongs to greeting.
            Click("XGUI - Element Inspector", "Button", "Local");
            Click("Data Source Selection", "Button", "Select");

            // greeting's value is typed in Project Variables, and Edit Mode is toggled before the
            // label's text is checked.
            Click("Project Variables", "Button", "greeting");
            ClickAndType("Project Variables", "TextField", 0, "Hi there");
            Click("XGUI - Controls", "Toggle", "Edit Mode");

            Assert.Contains(s.Show("MyWin"), r => r.Kind == "Label" && r.Text == "Hi there");
            Assert.Empty(s.Errors);
        }

        [Fact]
        public void ALabelBoundToAStaticMemberOfATypeFoundByItsFullNameShowsItsValue()
        {
            CreateLayoutWithButtonAndLabel();
            Click("XGUI - Hierarchy", "Label", "Label_2");
            Click("XGUI - Element Inspector", "Button", "GUIContent");
            Click("XGUI - Element Inspector", "Button", "Data Source");
            Click("XGUI - Element Inspector", "Button", "Remote");
            // Data Source Selection opens only after Remote, so it is widened here; EnlargeWindows
            // covers only the windows already open.
            EnlargeWindows();
            // System.Environment is found by its full name, added and opened, then the Select
            // after MachineName binds the label to that static property.
            ClickAndType("Data Source Selection", "TextField", 0, "System.Environment");
            Click("Data Source Selection", "Button", "Find Type");
            Click("Data Source Selection", "Button", "Add Type");
            Click("Data Source Selection", "Button", "Environment");
            ClickAfter("Data Source Selection", "MachineName", "Select");
            Click("XGUI - Controls", "Toggle", "Edit Mode");

            // The expected text is the real machine name, read the same way the binding does.
            Assert.Contains(s.Show("MyWin"), r => r.Kind == "Label" && r.Text == System.Environment.MachineName);
            Assert.Empty(s.Errors);
        }

        [Fact]
        public void ASetSourceOffersNoReadOnlyPropertyOfARemoteType()
        {
            CreateLayout("EditorWindow", "MyWin");
            Click("XGUI: Toolbar", "Label", "GUITextField");
            Click("XGUI - Hierarchy", "Label", "Text Field_1");
            Click("XGUI - Element Inspector", "Button", "Data Source");
            // nth 1 picks the second Remote button that the inspector draws for the text field.
            Click("XGUI - Element Inspector", "Button", "Remote", 1);
            EnlargeWindows();
            ClickAndType("Data Source Selection", "TextField", 0, "System.Environment");
            Click("Data Source Selection", "Button", "Find Type");
            Click("Data Source Selection", "Button", "Add Type");
            Click("Data Source Selection", "Button", "Environment");

            // The control after each member's label is checked: get-only MachineName must not be
            // followed by Select, while writable CurrentDirectory must.
            var shown = s.Show("Data Source Selection");
            Assert.NotEqual("Select", shown[shown.FindIndex(r => r.Text == "MachineName") + 1].Text);
            Assert.Equal("Select", shown[shown.FindIndex(r => r.Text == "CurrentDirectory") + 1].Text);
            Assert.Empty(s.Errors);
        }

        [Fact]
        public void APathPassesEachMethodItsOwnArgumentsAndEndsWithNullAtANullOrMissingMember()
        {
            CreateLayoutWithButtonAndLabel();
            var layout = (IElement)XGUIEditor.ActiveProject;
            var label = (Element)layout.Children[1];
            // The variable holds an exception made with no inner exception, so InnerException is
            // null.
            layout.AddVariable(new ControlVariable(layout, typeof(Exception), "error", null, null));
            layout.GetVariableByName("error").Value = new Exception("outer");

            // error.InnerException.Message, whose inner exception is null.
            var local = new DataSource(XGUIEditor.ActiveProject, label, "this", null, DataSource.DataSourceLinkType.Field, DataSource.DataSourceLocations.Local);
            local.AddChild("error", DataSource.DataSourceLinkType.Field, typeof(Exception));
            local.AddChild("InnerException", DataSource.DataSourceLinkType.Property, typeof(Exception));
            local.AddChild("Message", DataSource.DataSourceLinkType.Property, typeof(string));
            // The chain meets null at InnerException, and both readers must return null rather
            // than throw.
            Assert.Null(local.GetValue<string>(label));
            Assert.Null(local.GetValueObj(typeof(string), label));

            // String.Concat("ab", "cd").Length: the method in the middle takes its own arguments.
            var concat = new DataSource(XGUIEditor.ActiveProject, label, "String", typeof(string), DataSource.DataSourceLinkType.Type, DataSource.DataSourceLocations.Remote);
            concat.AddChild("Concat", DataSource.DataSourceLinkType.Method, typeof(string), new List<Type> { typeof(string), typeof(string) }, new List<string> { "str0", "str1" });
            // Concat("ab", "cd") gives abcd, whose Length 4 is read as an int, converted to the
            // string "4", and read again with no owner element.
            concat.GetChild(0).MethodParameterFields[0].SetObjValue("ab");
            concat.GetChild(0).MethodParameterFields[1].SetObjValue("cd");
            concat.AddChild("Length", DataSource.DataSourceLinkType.Property, typeof(int));
            Assert.Equal(4, concat.GetValue<int>(label));
            Assert.Equal("4", concat.GetValue<string>(label));
            Assert.Equal(4, concat.GetValueObj(typeof(int), null));

            // Environment.MachineName.Length, then a member that string lacks, then a method
            // returning null.
            var remote = new DataSource(XGUIEditor.ActiveProject, label, "Environment", typeof(Environment), DataSource.DataSourceLinkType.Type, DataSource.DataSourceLocations.Remote);
            remote.AddChild("MachineName", DataSource.DataSourceLinkType.Property, typeof(string));
            remote.AddChild("Length", DataSource.DataSourceLinkType.Property, typeof(int));
            Assert.Equal(Environment.MachineName.Length, remote.GetValueObj(typeof(int), null));
            // Renaming the second child to Size, a member string lacks, makes the whole chain read
            // null.
            remote.GetChild(1).Name = "Size";
            Assert.Null(remote.GetValueObj(typeof(int), null));
            remote.ClearChildren();
            remote.AddChild("GetEnvironmentVariable", DataSource.DataSourceLinkType.Method, typeof(string), new List<Type> { typeof(string) }, new List<string> { "variable" });
            // GetEnvironmentVariable is given a name the test expects to be unset, so the method
            // returns null and so does the chain.
            remote.GetChild(0).MethodParameterFields[0].SetObjValue("XGUI_UNSET_VARIABLE");
            Assert.Null(remote.GetValueObj(typeof(string), null));
            Assert.Empty(s.Errors);
        }
    }
}
