using System.Linq;
using CyraVia.SoldeVik;
using UnityEditor.StandIn;
using Xunit;

namespace XGUI.Tests
{
    public class InspectorBindingTests
    {
        readonly EditorSession s = new EditorSession();

        // Clicks the nth control of a window with this kind and text, as drawn now.
        void Click(string window, string kind, string text, int nth = 0)
        {
            EditorHost.Click(s.Show(window).Where(r => r.Kind == kind && (r.Text ?? "") == text).ElementAt(nth).Index);
        }

        // Creates an Editor Window layout from the Launcher and adds a button and a label with the toolbar.
        void CreateLayoutWithButtonAndLabel()
        {
            EditorHost.RunMenu("Window/XGUI/Launcher");
            Click("XGUI Launcher", "Button", "EditorWindow");
            Click("XGUI Launcher", "TextField", "");
            EditorHost.Type("MyWin");
            Click("XGUI Launcher", "Button", "Create");
            Click("XGUI: Toolbar", "Label", "GUIButton");
            Click("XGUI: Toolbar", "Label", "GUILabel");
        }

        [Fact]
        public void AnEditInTheInspectorChangesTheElement()
        {
            CreateLayoutWithButtonAndLabel();
            var button = ((IElement)XGUIEditor.ActiveProject).Children[0];
            Click("XGUI - Hierarchy", "Label", "Button_1");

            Click("XGUI - Element Inspector", "TextField", "");
            EditorHost.Type("Label_2");
            Assert.Equal("Button_1", button.Name);
            Click("XGUI - Element Inspector", "TextField", "");
            EditorHost.Type("OkButton");
            Click("XGUI - Element Inspector", "Button", "GUIContent");
            Click("XGUI - Element Inspector", "TextField", "", 1);
            EditorHost.Type("Hello");

            Assert.Equal("OkButton", button.Name);
            Assert.Equal("Hello", button._ContentText.Value);
            Assert.Contains(s.Show("MyWin"), r => r.Kind == "Button" && r.Text == "Hello");
            Assert.Empty(s.Errors);
        }

        [Fact]
        public void ALabelBoundToALayoutVariableShowsItsValue()
        {
            CreateLayoutWithButtonAndLabel();
            Click("Project Variables", "Button", "Add Parameter");
            Click("Create New Field", "Popup", "");
            EditorHost.Choose("string");
            Click("Create New Field", "TextField", "");
            EditorHost.Type("greeting");
            Click("Create New Field", "Button", "Create Field");

            Click("XGUI - Hierarchy", "Label", "Label_2");
            Click("XGUI - Element Inspector", "Button", "GUIContent");
            Click("XGUI - Element Inspector", "Button", "Data Source");
            Click("XGUI - Element Inspector", "Button", "Local");
            Click("Data Source Selection", "Button", "Select");

            Click("Project Variables", "Button", "greeting");
            Click("Project Variables", "TextField", "");
            EditorHost.Type("Hi there");
            Click("XGUI - Controls", "Toggle", "Edit Mode");

            Assert.Contains(s.Show("MyWin"), r => r.Kind == "Label" && r.Text == "Hi there");
            Assert.Empty(s.Errors);
        }
    }
}
