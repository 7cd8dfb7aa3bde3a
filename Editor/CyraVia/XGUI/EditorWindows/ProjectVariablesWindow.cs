/*
 * Editor window that lists the active project's variables through LayoutVariablePanel, drawn with
 * the shared editor skin. ShowProjectVariablesWindow always calls GetWindow, sets a 250 by 300
 * minimum size, shows the window and registers it with ControlWindow. The static Instance is
 * updated on show and focus and cleared when the window is destroyed.
 */
using UnityEngine;
using UnityEditor;
using CyraVia.SoldeVik;

namespace CyraVia.XGUI.EditorWindows
{
    public class ProjectVariablesWindow : EditorWindow
    {
        public static ProjectVariablesWindow Instance; //This can feel dirty, but with the formality of using EditorWindow as a singleton, it's necessary.

        public static void ShowProjectVariablesWindow()
        {
            Instance = EditorWindow.GetWindow<ProjectVariablesWindow>("Project Variables");
            Instance.minSize = new Vector2(250, 300);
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
            GUI.Box(new Rect(0, 0, this.position.size.x, this.position.size.y), "", "GreyBox");

            GUILayout.Label("Project Variables", "PanelHeader");

            // The panel is drawn for whatever project XGUIEditor marks as active at the time of
            // this repaint.
            LayoutVariablePanel.Display(XGUIEditor.ActiveProject);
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
