// Stand-in for Unity's UnityEditor API, written for this project (XGUI) from its callers; not Unity's code.
using UnityEngine;

namespace UnityEditor
{
    public sealed class Selection
    {
        // The selected asset or scene object (set by UnityEditor.StandIn.EditorHost.Select).
        internal static Object activeObject;

        public static GameObject activeGameObject
        {
            get { return activeObject as GameObject; }
            set { activeObject = value; }
        }
    }
}
