/*
 * Checks that Settings window changes round-trip through the xgui.settings file. The first test
 * sets the auto-save timer, the default layout folder and a registered type, then closes the
 * window. It then changes the in-memory state and calls LoadSettings to show that the saved values
 * come back and that skins found in the folder are listed. The second test writes a missing active
 * skin name into the file and expects the skin popup to fall back to the first skin.
 */
using System.IO;
using System.Linq;
using CyraVia.SoldeVik;
using UnityEditor.StandIn;
using Xunit;

namespace XGUI.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void SettingsWindowChangesAreSavedAndComeBackOnLoad()
        {
            var session = new EditorSession();
            var folder = session.Asset("Assets/MyLayouts");
            Directory.CreateDirectory(folder);
            // The folder path is queued as the answer that the folder picker in the Settings
            // window takes.
            session.Answers.Enqueue(folder);

            EditorHost.RunMenu("Window/XGUI/Settings");
            var shown = EditorHost.Show();
            // Focuses the slider so the typed "20" goes into it, and "Set" then applies the value
            // as the auto-save timer.
            EditorHost.Click(shown.Find(r => r.Kind == "HorizontalSlider").Index);
            EditorHost.Type("20");
            EditorHost.Click("Set");
            EditorHost.Click("Registered Types");
            shown = EditorHost.Show();
            EditorHost.Click(shown.Find(r => r.Kind == "TextField").Index);
            EditorHost.Type("RuntimeController");
            EditorHost.Click("Add");
            // Closing the Settings window writes the settings file, and the next assertion reads
            // that file directly.
            EditorHost.Close(0);

            var typeName = typeof(RuntimeController).FullName;
            Assert.Contains(typeName, File.ReadAllText(session.Asset("Assets/XGUI/xgui.settings")));
            // The type is unregistered in memory, so seeing it registered again proves that
            // LoadSettings restored it from the file.
            CyraVia.SoldeVik.XGUI.RemoveRegisteredType("RuntimeController");
            // The copied skin is not in the saved settings, so "Added" appearing after load shows
            // that skin names are read from the Skins folder.
            File.Copy(session.Asset("Assets/XGUI/Skins/XGUISkin.guiskin"), session.Asset("Assets/XGUI/Skins/Added.guiskin"));
            XGUIEditor.LoadSettings();

            Assert.Equal(20, XGUIEditor.Settings.AutoSaveTimer);
            Assert.Equal(folder, XGUIEditor.Settings.DefaultLayoutFolder);
            Assert.Equal(typeof(RuntimeController), CyraVia.SoldeVik.XGUI.GetRegisteredType("RuntimeController"));
            Assert.Contains("Added", XGUIEditor.Settings.GUISkinNames);
            Assert.Empty(session.Errors);
        }

        [Fact]
        public void ASavedSkinThatIsNoLongerThereShowsTheFirstSkin()
        {
            var session = new EditorSession();
            var path = session.Asset("Assets/XGUI/xgui.settings");
            // Edits the saved JSON text so the active skin name points at a skin that does not
            // exist.
            File.WriteAllText(path, File.ReadAllText(path).Replace("\"_ActiveSkinName\":\"XGUISkin\"", "\"_ActiveSkinName\":\"Renamed\""));
            XGUIEditor.LoadSettings();

            EditorHost.RunMenu("Window/XGUI/Settings");
            var skin = EditorHost.Show().Find(r => r.Kind == "Popup" && r.Options != null && r.Options.Contains("XGUISkin"));

            Assert.Empty(session.Errors);
            // The popup's Value is the selected option index, and it must pick the first entry of
            // GUISkinNames.
            Assert.Equal(XGUIEditor.Settings.GUISkinNames[0], skin.Options[(int)skin.Value]);
        }
    }
}
