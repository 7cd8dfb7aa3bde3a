using CyraVia.SoldeVik.Utilities;
using UnityEditor;
using UnityEngine;
using System;

namespace CyraVia.SoldeVik
{
    /// <summary>
    /// Controller for MonoBehaviour projects, which are hosted on a RuntimeController component in
    /// the scene.
    /// </summary>
    [RegisterProjectController(typeof(MonoBehaviourProject))]
    public class MonoBehaviourController : ProjectController, IProjectController
    {

        private GameObject targetObject = null;
        private GameObject askedTarget = null;
        private bool overwriteAnswer;

        /// <summary>
        /// Static twin of CreateProject() for callers that do not hold a controller instance.
        /// </summary>
        public static IProject createProject()
        {
            XProjectSettings newSettings = new XProjectSettings(typeof(MonoBehaviourProject));
            return new MonoBehaviourProject(newSettings);
        }
    

        public override IProject CreateProject()
        {
            XProjectSettings newSettings = new XProjectSettings(typeof(MonoBehaviourProject));
            return new MonoBehaviourProject(newSettings);
        }

        public override IProject CreateProject(XProjectSettings settings)
        {
            return new MonoBehaviourProject(settings);
        }
        public override void DisplayProjectCreation(IProject project)
        {
            GUILayout.Label("MonoBehaviour Controller", "PanelHeader");
            GUILayout.BeginVertical("GreyBox");
                base.DisplayProjectCreation(project);
                GUILayout.BeginHorizontal();
                    displayHelpIcon("This is the GameObject you wish to create the project on. If no GameObject is selected, a new one will be created."); 
                    GUILayout.Label("GameObject", "SectionLabel");
                    // The chosen object lives on the controller and is read later by
                    // ValidateProjectSettings and LoadProjectInEditor.
                    targetObject = (GameObject)EditorGUILayout.ObjectField(targetObject, typeof(GameObject), true);
                    displayValidationIcon(true);
                GUILayout.EndHorizontal();
            GUILayout.EndVertical();
        }

        /// <summary>
        /// The creation-dialog target is used once, then cleared so the next project starts with no
        /// target.
        /// </summary>
        public override IProjectPreview LoadProjectInEditor(IProject project)
        {
            RuntimeController runtimeController = null;
            //if you didnt create one yet, and you have a project you can associate this with.
            if (targetObject == null)
            {
                // Choosing "Use Exisiting" leaves runtimeController null, and the preview is still
                // opened with a null controller.
                if (EditorUtility.DisplayDialog("Action Required", "Loading a MonoBehaviour Project requires a target. Would you like to generate a new Runtime Controller GO with this project? OR use an exisiting GameObject in the scene?", "Create New", "Use Exisiting"))
                {
                    //Option 1: Create a new Go Target and assign the project immediatley.
                    GameObject newGoTarget = new GameObject();
                    // The new GameObject takes the project's name so it can be found in the
                    // hierarchy.
                    newGoTarget.name = project.Name;
                    runtimeController = newGoTarget.AddComponent<RuntimeController>();
                    runtimeController.MyProject = project;
                }
            }
            //if you actually had a runtime controller, GOOD! ASSIGN IT!
            else
            {
                //Ensures that I grab the last known runtimeControllerRef and assigns the project to it;
                runtimeController = targetObject.GetComponent<RuntimeController>();
                // An existing RuntimeController is reused and its project replaced, so one
                // GameObject never holds two.
                if (runtimeController == null)
                    runtimeController = targetObject.AddComponent<RuntimeController>();
                runtimeController.MyProject = project;

                runtimeController.setupEditorVariables(); //This is required incase the project has the target type as a variable.
            }

            MonoBehaviourPreview editor = MonoBehaviourPreview.ShowWithTarget(project, runtimeController);

            targetObject = null;
            askedTarget = null;
            return editor;
        }

        public override bool ValidateProjectSettings(XProjectSettings settings)
        {
            if (base.ValidateProjectSettings(settings) == false)
                return false;

            // With no target chosen, validation passes because a new GameObject is made on load.
            if (targetObject != null)
            {            
                if (targetObject.GetComponent<RuntimeController>() != null)
                {
                    // Validation runs on every draw, so the question is asked once for each chosen
                    // GameObject and its answer kept.
                    if (askedTarget != targetObject)
                    {
                        askedTarget = targetObject;
                        overwriteAnswer = EditorUtility.DisplayDialog("Action Required", "This GameObject already had a RuntimeController on it. Do you wish to overwrite it?", "Yes", "Nope");
                    }
                    return overwriteAnswer;
                }
            }

            return true;
        }


        /// <summary>
        /// Same flow as LoadProjectInEditor, but takes the target as an argument instead of the
        /// creation-dialog field.
        /// </summary>
        public static IProjectPreview LoadInEditor(GameObject targetObject, IProject project)
        {
            //if you didnt create one yet, and you have a project you can associate this with.
            RuntimeController runtimeController = null;
            if (targetObject == null)
            {
                if (EditorUtility.DisplayDialog("Action Required", "Loading a MonoBehaviour Project requires a target. Would you like to generate a new Runtime Controller GO with this project? OR use an exisiting GameObject in the scene?", "Create New", "Use Exisiting"))
                {
                    //Option 1: Create a new Go Target and assign the project immediatley.
                    GameObject newGoTarget = new GameObject();
                    newGoTarget.name = project.Name;
                    runtimeController = newGoTarget.AddComponent<RuntimeController>();
                    runtimeController.MyProject = project;
                }
            }
            //if you actually had a runtime controller, GOOD! ASSIGN IT!
            else
            {
                //Ensures that I grab the last known runtimeControllerRef and assigns the project to it;
                runtimeController = targetObject.GetComponent<RuntimeController>();
                if (runtimeController == null)
                    runtimeController = targetObject.AddComponent<RuntimeController>();
                runtimeController.MyProject = project;

                runtimeController.setupEditorVariables(); //This is required incase the project has the target type as a variable.
            }

            MonoBehaviourPreview editor = MonoBehaviourPreview.ShowWithTarget(project, runtimeController);

            // Only the local parameter is cleared; the caller's reference is unaffected.
            targetObject = null;
            return editor;
        }
    }
}
