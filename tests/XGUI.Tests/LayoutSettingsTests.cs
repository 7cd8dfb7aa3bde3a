/*
 * Fills the Layout Settings panel, saves the layout and checks the attributes in its .xgui XML,
 * then removes the added default type with its X button and finds the type again. TypeInto finds a
 * label among the drawn controls and types into the first text field at or after it, so it relies
 * on each field being drawn after its label.
 */
using System.IO;
using System.Linq;
using CyraVia.SoldeVik;
using UnityEditor.StandIn;
using Xunit;

namespace XGUI.Tests
{
    public class LayoutSettingsTests
    {
        static void TypeInto(string label, string text)
        {
            var shown = EditorHost.Show();
            var at = shown.FindIndex(r => r.Text == label);
            EditorHost.Click(shown.Skip(at).First(r => r.Kind == "TextField").Index);
            EditorHost.Type(text);
        }

        [Fact]
        public void SettingsChangedInThePanelAreInTheSavedLayout()
        {
            var session = new EditorSession();
            EditorSession.CreateLayout("EditorWindow", "Set Me");

            session.Show("XGUI - Controls");
            EditorHost.Click("Layout Settings");
            TypeInto("Menu Link", "Tools/Set Me");
            TypeInto("Namespace", "My.Tools");
            // Find Type then Add Type resolve the short name LayoutSettingPanel and add it as a
            // default type, which the XML stores under its full name.
            TypeInto("Type Name: ", "LayoutSettingPanel");
            EditorHost.Show();
            EditorHost.Click("Find Type");
            EditorHost.Show();
            EditorHost.Click("Add Type");
            EditorHost.Show();

            session.Show("XGUI - Controls");
            EditorHost.Click("Save");

            // The file sits under Set_Me because spaces in the layout name become underscores in
            // folder and file names.
            var xml = File.ReadAllText(session.Asset("Assets/XGUI/Layouts/Set_Me/Set_Me.xgui"));
            Assert.Contains("menuLink=\"Tools/Set Me\"", xml);
            Assert.Contains("namespace=\"My.Tools\"", xml);
            Assert.Contains("<defaulttype name=\"CyraVia.SoldeVik.LayoutSettingPanel\"", xml);

            // Its X takes it out of the list and the registry, so the same type is found again.
            session.Show("Data Panel");
            Assert.True(EditorHost.Click("X"));
            Assert.DoesNotContain(EditorHost.Show(), r => r.Text == "X");
            TypeInto("Type Name: ", "LayoutSettingPanel");
            EditorHost.Show();
            EditorHost.Click("Find Type");
            // After removal, searching again must list LayoutSettingPanel as a found type.
            Assert.Contains(EditorHost.Show(), r => r.Kind == "Label" && r.Text == "LayoutSettingPanel");
            Assert.Empty(session.Errors);
        }
    }
}
