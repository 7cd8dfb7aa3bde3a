/*
 * A component, also run in edit mode, that owns an IProject: it draws it in OnGUI, keeps it as an
 * XML string through Unity's serialization callbacks and destroys it in OnDestroy. On Awake and
 * after each load it registers "gameObject" and "transform" variables whose getters read this
 * component's own object.
 */
using UnityEngine;
using System;

namespace CyraVia.SoldeVik {
    [Serializable()]
    [ExecuteInEditMode()]
    public class RuntimeController : MonoBehaviour, ISerializationCallbackReceiver {
        [SerializeField()]
        private string _serializedProject;

        [NonSerialized()]
        public IProject MyProject;

        public void Awake() {
            setupEditorVariables();
        }

        public void setupEditorVariables() {
            this.updateVariable("gameObject", typeof(GameObject),
                () => this.gameObject, null);
            this.updateVariable("transform", typeof(Transform),
                () => this.transform, null);
        }

        public void updateVariable(
            string name, Type varType,
            ControlVariable.GetValueDelegate getFun,
            ControlVariable.SetValueDelegate setFun) {

            // With no project there is nowhere to store variables, so the call does nothing.
            if (this.MyProject == null) return;

            ControlVariable var = MyProject.GetVariableByName(name);
            if (var == null) {
                var = new ControlVariable(this.MyProject, varType, name,
                                          getFun, setFun);
                MyProject.AddVariable(var);
            }
            else {
                // An existing variable is kept and only its delegates replaced, so repeated calls
                // add no duplicate.
                var._GetValueFunction = getFun;
                var._SetValueFunction = setFun;
            }
        }

        [ExecuteInEditMode()]
        public void OnGUI() {
            if (MyProject != null)
                MyProject.Display(false);
        }

        public void OnFocus() {

        }

        public void OnBeforeSerialize() {
            // MyProject is not serialized by Unity, so its XML form is copied into the serialized
            // field first.
            if (MyProject != null)
                _serializedProject = MyProject.ToXML();
        }

        public void OnAfterDeserialize() {
            if (!string.IsNullOrEmpty(_serializedProject)) {
                MyProject = XProject.LoadProjectFromXML(_serializedProject);
                setupEditorVariables();
            }
        }

        public void OnDestroy() {
            if (MyProject != null)
                MyProject.Destroy();

            MyProject = null;
        }
    }
}
