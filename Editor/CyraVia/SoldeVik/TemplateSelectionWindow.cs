/*
 * Lists the export templates known to XGUIEditor.templateManager for one project. Picking a
 * template asks whether to save the project first, generates source files with that template, and
 * then closes the window. ShowWindow stores the target project, and Update takes focus back
 * whenever another window has it.
 */
using UnityEngine;
using UnityEditor;

namespace CyraVia.SoldeVik
{
    public class TemplateSelectionWindow : EditorWindow
    {
        public Vector2 TemplateScrollPos;
        IProject TargetLayout;

        public static void ShowWindow(IProject targetLayout)
        {
            var win = EditorWindow.GetWindow<TemplateSelectionWindow>("Select Template");
            win.TargetLayout = targetLayout;
            win.minSize = new Vector2(200, 200);
            win.Show();
        }

        private void Update()
        {
            // Runs on every editor update, so the window keeps taking focus back until it is
            // closed.
            if (EditorWindow.focusedWindow != this) Focus();
        }

        public void OnGUI()
        {
            // TargetLayout is not serialized, so after a script reload it is the edited layout again,
            // the one the window was opened for.
            if (TargetLayout == null) TargetLayout = XGUIEditor.ActiveProject;
            GUI.skin = ControlWindow.ActiveEditorSkin;
            GUILayout.Label("Please Select the template you would like to export to", EditorStyles.wordWrappedLabel);
            TemplateScrollPos = GUILayout.BeginScrollView(TemplateScrollPos);
            for (int i = 0; i < XGUIEditor.templateManager.TemplateList.Count; i++)
            {
                if (GUILayout.Button(XGUIEditor.templateManager.TemplateList[i].Name, "XGUIButton"))
                {
                    buildLayout(XGUIEditor.templateManager.TemplateList[i]);
                    // The window closes right after the build call returns, ending the loop's
                    // draw.
                    Close();
                }
            }
            GUILayout.EndScrollView();
        }

        /// <summary>
        /// Build the layout to the selected target.
        /// </summary>
        public void buildLayout(TemplateData template)
        {
            // Yes saves the project before generating. No leaves it unsaved, and generation still
            // runs on the same project either way.
            var autosave = EditorUtility.DisplayDialog("Save Layout", "Would you like to save your layout before you generate source files?", "Yes", "No");

            if (autosave == true)
            {
                TargetLayout.Save();
            }

            XGUIEditor.LayoutGenerator.BuildSourceFiles(TargetLayout, template);
        }
    }
}
