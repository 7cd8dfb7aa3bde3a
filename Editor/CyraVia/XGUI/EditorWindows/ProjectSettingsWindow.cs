/*
 * Editor window that shows a Project Settings header over a grey background, using the shared
 * editor skin. A static Instance tracks the open window: it is set when the window is shown or
 * focused and cleared when it is destroyed. ShowProjectSettingsWindow reuses that instance if
 * present and registers it with ControlWindow on every call.
 */
using UnityEngine;
using UnityEditor;
using CyraVia.SoldeVik;

namespace CyraVia.XGUI.EditorWindows
{
    public class ProjectSettingsWindow : EditorWindow
    {
        public static ProjectSettingsWindow Instance; //This can feel dirty, but with the formality of using EditorWindow as a singleton, it's necessary.

        public static void ShowProjectSettingsWindow()
        {
            if (Instance == null)
                Instance = EditorWindow.GetWindow<ProjectSettingsWindow>("Project Settings");

            
            Instance.Show();

            ControlWindow.RegisterDataWindow(Instance);
        }

        public void OnGUI()
        {
            GUI.skin = ControlWindow.ActiveEditorSkin;
            // Named styles such as GreyBox and PanelHeader come from this skin, so only a plain
            // message is drawn until the skin has loaded.
            if (GUI.skin == null)
            {
                GUILayout.BeginHorizontal();
                GUILayout.Label("There was an issue loading the GUISkin. If the file is there, this should go away in just one second.");
                GUILayout.EndHorizontal();
                return;
            }
            // The box covers the whole window in local coordinates and gives the panel its
            // background.
            GUI.Box(new Rect(0, 0, this.position.size.x, this.position.size.y), "", "GreyBox");

            GUILayout.Label("Project Settings", "PanelHeader");
        }

        public void OnFocus()
        {
            Instance = this;
        }

        public void OnDestroy()
        {
            Instance = null;
        }
    }
}
