/*
 * Preview window for InspectorWindowProject that mimics a custom inspector. A target object field
 * at the top supplies the object, and a SerializedObject of it, for the project's elements to work
 * against. setupEditorVariables resolves the "TargetType" setting with XGUI.FindType and registers
 * getter and setter pairs for serializedObject, target and myTarget. An empty project shows a
 * welcome panel and a drop area; otherwise OnGUI checks XGUI control keys and displays the
 * project.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEditor;
using CyraVia.SoldeVik.Utilities;



namespace CyraVia.SoldeVik
{
    [RegisterProjectPreview(typeof(InspectorWindowProject))]
    public class InspectorPreview : PreviewWindow, IProjectPreview
    {
        /// <summary>
        /// Backs both the "target" and "myTarget" variables, so setting either one changes both.
        /// </summary>
        private UnityEngine.Object targetObject = null;
        private Type _TargetType;
        private SerializedObject serializedObject;

        public static void ShowInspectorPreview()
        {
            InspectorPreview window = EditorWindow.GetWindow<InspectorPreview>();
            window.ShowUtility();
        }

        public override void setupEditorVariables()
        {
            string fullName = _ActiveProject.Settings.Properties["TargetType"];
            _TargetType = XGUI.FindType(fullName);

            // If the type name cannot be resolved, no variables are registered.
            if (_TargetType == null)
                return;

            updateVariable("serializedObject", typeof(SerializedObject), () => serializedObject, (p) => serializedObject = (SerializedObject)p);
            updateVariable("target", typeof(UnityEngine.Object), () => targetObject, (p) => targetObject = (UnityEngine.Object)p);
            // Exposes the same object as "target", but typed as the resolved target type.
            updateVariable("myTarget", _TargetType, () => targetObject, (p) => targetObject = (UnityEngine.Object)p);
        }

        public override void OnGUI()
        {
            //We always want to display the target box, as its the crux of the inspector preview, itself.

            GUILayout.BeginHorizontal(EditorStyles.helpBox, GUILayout.ExpandWidth(true));
                GUILayout.Label("Target:", EditorStyles.miniLabel);
                targetObject = EditorGUILayout.ObjectField(targetObject, _TargetType, true);
                //If you have a target, then peek the SerializedObject
                if (targetObject != null)
                {
                    // A new SerializedObject is built on every OnGUI event while a target is set.
                    serializedObject = new SerializedObject(targetObject);
                }
                else
                    serializedObject = null;
            GUILayout.EndHorizontal();

            // With no elements, a drop area covering the window lets the first element be dropped
            // in through DropActions.
            if (ActiveProject.Children.Count == 0)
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
                    GUILayout.Label("No UI Elements in Project OnGUI function.\r\n\r\nYou have not added any UI elements to your projects main layout yet. You can add elements to the project from the elements toolbar. Once an element is added it will display here.", EditorStyles.wordWrappedLabel);
                    GUILayout.EndHorizontal();
                    GUILayout.FlexibleSpace();
                GUILayout.EndHorizontal();

                DragDropManager.DropAreaGUI(this, ActiveProject, this.position, DropActions);
            }
            else
            {
                ControlWindow.CheckForXGUIControlKeys();
                _ActiveProject.Display(false);
            }
        }

        public override void AddToolMenuOptions(GenericMenu menu)
        {
            menu.AddItem(new GUIContent("Generate Controller"), false, mnuGenerateController);
        }

        public void mnuGenerateController()
        {
        }
    }
}
