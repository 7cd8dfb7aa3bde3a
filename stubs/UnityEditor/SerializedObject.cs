// Stand-in for Unity's UnityEditor API, written for this project (XGUI) from its callers; not Unity's code.
using UnityEngine;

namespace UnityEditor
{
    public class SerializedObject
    {
        internal Object targetObject;

        public SerializedObject(Object obj)
        {
            targetObject = obj;
        }
    }

    public class SerializedProperty
    {
        internal string propertyPath;
    }
}
