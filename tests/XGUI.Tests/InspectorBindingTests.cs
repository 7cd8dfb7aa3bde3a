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

            ClickAndType("XGUI - Element Inspector", "TextField", 0, "Label_2");
            Assert.Equal("Button_1", button.Name);
            ClickAndType("XGUI - Element Inspector", "TextField", 0, "OkButton");
            Click("XGUI - Element Inspector", "Button", "GUIContent");
            ClickAndType("XGUI - Element Inspector", "TextField", 1, "Hello");

            Assert.Equal("OkButton", button.Name);
            Assert.Equal("Hello", button._ContentText.Value);
            Assert.Contains(s.Show("MyWin"), r => r.Kind == "Button" && r.Text == "Hello");
            Assert.Empty(s.Errors);
        }

        [Fact]
        public void ALabelBoundToALayoutVariableShowsItsValue()
        {
            CreateLayoutWithButtonAndLabel();
            FillNewField("string", "greeting");
            Click("Create New Field", "Button", "Create Field");

            Click("XGUI - Hierarchy", "Label", "Label_2");
            Click("XGUI - Element Inspector", "Button", "GUIContent");
            Click("XGUI - Element Inspector", "Button", "Data Source");
            Click("XGUI - Element Inspector", "Button", "Local");
            Click("Data Source Selection", "Button", "Select");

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
            EnlargeWindows();
            ClickAndType("Data Source Selection", "TextField", 0, "System.Environment");
            Click("Data Source Selection", "Button", "Find Type");
            Click("Data Source Selection", "Button", "Add Type");
            Click("Data Source Selection", "Button", "Environment");
            ClickAfter("Data Source Selection", "MachineName", "Select");
            Click("XGUI - Controls", "Toggle", "Edit Mode");

            Assert.Contains(s.Show("MyWin"), r => r.Kind == "Label" && r.Text == System.Environment.MachineName);
            Assert.Empty(s.Errors);
        }
    }
}
