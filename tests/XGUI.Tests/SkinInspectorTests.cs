/*
 * Works in the inspector of a GUISkin asset. The test duplicates a custom style, sets the clone's
 * normal text color and font size, and exports the skin through a queued save path. It then
 * reloads the exported asset and checks the clone's values and the SkinImages folder. After finds
 * the control drawn right after a label.
 */
using System.IO;
using System.Linq;
using UnityEditor;
using UnityEditor.StandIn;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace XGUI.Tests
{
    public class SkinInspectorTests
    {
        // The control drawn right after the label.
        static int After(string label)
        {
            var shown = EditorHost.Show();
            // If no row has the label, FindIndex gives -1 and the first row drawn is returned.
            return shown[shown.FindIndex(r => r.Text == label) + 1].Index;
        }

        [Fact]
        public void AStyleDuplicatedAndEditedInTheInspectorIsInTheExportedSkinWithItsValues()
        {
            var session = new EditorSession();
            Assert.True(EditorHost.Select("Assets/XGUI/Skins/XGUISkin.guiskin"));
            EditorHost.Scroll(EditorHost.Show().First(r => r.Text == "ButtonGreen").Index, 60);
            // The second argument opens the row's context menu, from which "Duplicate" is then
            // chosen.
            Assert.True(EditorHost.Click("XGUIDeleteButton", 1));
            Assert.True(EditorHost.Choose("Duplicate"));
            EditorHost.Scroll(EditorHost.Show().First(r => r.Text == "XGUIDeleteButton").Index, 1);
            Assert.True(EditorHost.Click("XGUIDeleteButton(clone)"));
            EditorHost.Click(After("Normal"));
            // "#FF0000FF" is opaque red, which is checked later as Color(1, 0, 0, 1).
            EditorHost.Type("#FF0000FF");
            EditorHost.Scroll(After("Normal"), 10);
            EditorHost.Click(After("Font Size"));
            EditorHost.Type("21");

            string exported = session.Asset("Assets/XGUI/Skins/Exported.guiskin");
            // The export path is queued as the answer for the save dialog that "Export Skin"
            // opens.
            session.Answers.Enqueue(exported);
            Assert.True(EditorHost.Click("XGUIDeleteButton(clone)", 1));
            Assert.True(EditorHost.Choose("Export Skin"));

            AssetFiles.Reset();
            // The clone was added last, so it must be the last custom style in the exported skin.
            var style = ((GUISkin)AssetDatabase.LoadMainAssetAtPath("Assets/XGUI/Skins/Exported.guiskin")).customStyles.Last();
            Assert.Equal("XGUIDeleteButton(clone)", style.name);
            Assert.Equal(new Color(1, 0, 0, 1), style.normal.textColor);
            Assert.Equal(21, style.fontSize);
            Assert.True(Directory.Exists(session.Asset("Assets/XGUI/Skins/SkinImages")));
            Assert.Empty(session.Errors);
        }
    }
}
