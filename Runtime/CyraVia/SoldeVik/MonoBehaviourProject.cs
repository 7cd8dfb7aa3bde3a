/*
 * Registers a project type under the "MonoBehaviour" label with an icon path and five element
 * groups; it adds only constructors, one of which stores given settings.
 */
using UnityEngine;

namespace CyraVia.SoldeVik {
    [RegisterProjectType("MonoBehaviour", "UI Icons/gameobject-icon", true, ElementGroups.GroupTypes.GUI | ElementGroups.GroupTypes.EDITOR_GUI | ElementGroups.GroupTypes.CODE | ElementGroups.GroupTypes.EDITOR_CODE | ElementGroups.GroupTypes.CUSTOM)]
    public class MonoBehaviourProject : XProject, IProject, IElement {
        public MonoBehaviourProject() : base() {

        }

        public MonoBehaviourProject(XProjectSettings settings) : base() {
            this.Settings = settings;
        }
    }
}
