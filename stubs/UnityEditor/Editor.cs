// Stand-in for Unity's UnityEditor API, written for this project (XGUI) from its callers; not Unity's code.
// An inspector for one object; UnityEditor.StandIn.EditorHost.Select makes one for the selected asset.
using UnityEngine;

namespace UnityEditor
{
    public class Editor : ScriptableObject
    {
        public Object target { get; set; }

        public virtual void OnInspectorGUI()
        {
        }

        public virtual bool UseDefaultMargins()
        {
            return true;
        }
    }
}
