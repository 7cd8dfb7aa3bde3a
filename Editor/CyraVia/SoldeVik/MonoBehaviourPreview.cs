/*
 * Preview window that edits the project owned by a RuntimeController in the scene instead of
 * holding its own. ShowWithTarget opens it on a given controller, and OnSelectionChange retargets
 * it whenever the selected GameObject carries a RuntimeController. ActiveProject reads and writes
 * through the current controller. With no controller set, the window draws a welcome image, a hint
 * and a drop area instead of the base preview.
 */
using System;
using System.Linq;

using UnityEngine;
using UnityEditor;
using CyraVia.SoldeVik.Utilities;

namespace CyraVia.SoldeVik
{
    [Serializable]
    [RegisterProjectPreview(typeof(MonoBehaviourProject))]
    public class MonoBehaviourPreview : PreviewWindow, IProjectPreview
    {
        [SerializeField]
        public RuntimeController TargetRuntimeController;

        /// <summary>
        /// Initialize runs only for a non-null controller; in either case the window is registered,
        /// repainted whenever the project reports a change, and shown.
        /// </summary>
        public static MonoBehaviourPreview ShowWithTarget(IProject project, RuntimeController rc)
        {
            var win = MonoBehaviourPreview.GetWindow<MonoBehaviourPreview>("Mono Preview");
            win.wantsMouseMove = true;

            win.TargetRuntimeController = rc;
            if (rc != null)
            {
                win.Initialize();
            }
            win.CenterOnMainWin(new Vector2(800, 600));
            XGUIEditor.RegisterNewPreviewWindow(win, project);
            project.OnAltered += () => win.Repaint();
            win.Show();
            return win;
        }

        /// <summary>
        /// Null while no controller is set; assigning it with no controller does nothing.
        /// </summary>
        public override IProject ActiveProject
        {
            get 
            {
                if (TargetRuntimeController == null) return null;
                else return TargetRuntimeController.MyProject;
            }
            set 
            {
                if (TargetRuntimeController != null) TargetRuntimeController.MyProject = value;
            }
        }

        public override void setupEditorVariables()
        {
            // Variable setup is delegated to the target controller rather than done on the window.
            TargetRuntimeController.setupEditorVariables();
        }

        public void OnSelectionChange()
        {
            // Selections that are empty or lack a RuntimeController leave the current target
            // unchanged.
            var selObj = Selection.activeGameObject;            
            if (selObj == null) return;

            var rc = selObj.GetComponent<RuntimeController>();
            if (rc == null) return;

            TargetRuntimeController = rc;
            // The title follows the new controller's project, and wysiwyg is set to null before
            // the repaint.
            titleContent = new GUIContent(ActiveProject.Name);
            wysiwyg = null;
            Repaint();
        }

        public override void OnGUI()
        {
            if (TargetRuntimeController != null)
            {
                base.OnGUI();
            }
            else
            {
				GUILayout.BeginHorizontal();
				GUILayout.FlexibleSpace();
				GUILayout.Label(UIImages.GetImage("UI Backgrounds/welcome-image"));
				GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal();

				GUILayout.BeginHorizontal();
                GUILayout.FlexibleSpace();
                GUILayout.BeginHorizontal(EditorStyles.helpBox);
                GUILayout.Label(UIImages.GetImage("UI Icons/information-icon"), GUILayout.Width(64));
                GUILayout.Label("You do not have a GameObject selected which has a Runtime Controller on it. Select a GameObject with a Runtime Controller on it to begin editing.",EditorStyles.wordWrappedLabel);
                GUILayout.EndHorizontal();
                GUILayout.FlexibleSpace();
                GUILayout.EndHorizontal();
                // ActiveProject is null in this branch, since no controller is set.
                DragDropManager.DropAreaGUI(this,this.ActiveProject, base.position, DropActions);
            }
        }

        private void displayNoTargetGUI()
        {
            GUILayout.Label("No Runtime Controller has been selected. Please select one from the main hierarchy window");
        }

        // The project belongs to the RuntimeController in the scene, so it is not destroyed with
        // the window; the window only leaves the preview registry.
        public override void OnDestroy() { XGUIEditor.UnregisterPreviewWindow(this); }

        #region IProjectPreview implements

        void IProjectPreview.Show()
        {
            base.Show();
        }
        void IProjectPreview.Focus()
        {
            base.Focus();
        }

        #endregion
    }
}
