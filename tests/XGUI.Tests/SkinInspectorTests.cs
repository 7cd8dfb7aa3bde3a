using System.IO;
using UnityEditor.StandIn;
using Xunit;

namespace XGUI.Tests
{
    public class SkinInspectorTests
    {
        [Fact]
        public void AStyleDuplicatedInTheInspectorIsInTheExportedSkin()
        {
            var session = new EditorSession();
            Assert.True(EditorHost.Select("Assets/XGUI/Skins/XGUISkin.guiskin"));
            EditorHost.Show();
            Assert.True(EditorHost.Click("XGUIDeleteButton", 1));
            Assert.True(EditorHost.Choose("Duplicate"));

            string exported = session.Asset("Assets/XGUI/Skins/Exported.guiskin");
            session.Answers.Enqueue(exported);
            Assert.True(EditorHost.Click("XGUIDeleteButton(clone)", 1));
            Assert.True(EditorHost.Choose("Export Skin"));

            Assert.Contains("XGUIDeleteButton(clone)", File.ReadAllLines(exported));
            Assert.True(Directory.Exists(session.Asset("Assets/XGUI/Skins/SkinImages")));
            Assert.Empty(session.Errors);
        }
    }
}
