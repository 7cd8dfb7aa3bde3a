/*
 * Walks the Launcher to create an EditorWindow layout named My Window in a chosen folder, then
 * checks the folders and file written and the workspace windows opened.
 */
using System.IO;
using System.Linq;
using CyraVia.SoldeVik;
using UnityEditor.StandIn;
using Xunit;

namespace XGUI.Tests
{
    public class CreateLayoutTests
    {
        [Fact]
        public void LauncherCreatesEditorWindowLayoutInSelectedFolderAndOpensItsWorkspace()
        {
            var session = new EditorSession();
            Directory.CreateDirectory(session.Asset("Assets/MyUI"));
            // The queued path answers the folder dialog that Select opens, which puts the layout
            // under Assets/MyUI.
            session.Answers.Enqueue(session.Asset("Assets/MyUI"));

            EditorHost.RunMenu("Window/XGUI/Launcher");
            EditorHost.Show();
            EditorHost.Click("EditorWindow");
            var shown = EditorHost.Show();
            EditorHost.Click(shown.First(r => r.Kind == "TextField").Index);
            EditorHost.Type("My Window");
            EditorHost.Click("Select");
            EditorHost.Show();
            EditorHost.Click("Create");

            // The folder and .xgui file use My_Window, with the space replaced by an underscore,
            // while the layout and its window keep My Window.
            var folder = session.Asset("Assets/MyUI/My_Window");
            Assert.True(File.Exists(Path.Combine(folder, "My_Window.xgui")));
            Assert.True(Directory.Exists(Path.Combine(folder, "Resources/Images")));
            Assert.True(Directory.Exists(Path.Combine(folder, "Source/Editor")));
            Assert.Equal("My Window", XGUIEditor.ActiveProject.Name);
            var titles = EditorHost.Windows.Select(w => w.titleContent.text).ToList();
            Assert.Contains("My Window", titles);
            Assert.Contains("XGUI - Hierarchy", titles);
            Assert.Contains("XGUI - Element Inspector", titles);
            Assert.Empty(session.Errors);
        }
    }
}
