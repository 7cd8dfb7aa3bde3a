/*
 * Checks startup. Settings and the layout generator must exist, and the Launcher must offer the
 * EditorWindow, InspectorWindow and MonoBehaviour project types. A second test checks that
 * ProjectCodeGenerator has an element generator for every element type listed in ElementTable.
 */
using System.Linq;
using CyraVia.SoldeVik;
using UnityEditor.StandIn;
using Xunit;

namespace XGUI.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartUpLogsNoErrorAndLauncherShowsTheThreeProjectTypes()
        {
            var session = new EditorSession();
            Assert.NotNull(XGUIEditor.Settings);
            Assert.NotNull(XGUIEditor.LayoutGenerator);

            Assert.True(EditorHost.RunMenu("Window/XGUI/Launcher"));
            var shown = EditorHost.Show().Select(r => r.Text).ToList();

            Assert.Contains("EditorWindow", shown);
            Assert.Contains("InspectorWindow", shown);
            Assert.Contains("MonoBehaviour", shown);
            Assert.Empty(session.Errors);
        }

        [Fact]
        public void EveryElementTypeHasACodeGenerator()
        {
            // The session is created only for the editor state it sets up, so the instance is not
            // kept.
            new EditorSession();
            var generator = new ProjectCodeGenerator();
            generator.LoadElementGenerators();

            // Collects the names of element types that have no generator. Distinct lists a type
            // once even if several table entries share it.
            var missing = ElementTable.GetAllElementInformation().Select(e => e.ElementType)
                .Where(t => !generator.ElementGenerators.ContainsKey(t)).Select(t => t.Name).Distinct();
            Assert.Empty(missing);
        }
    }
}
