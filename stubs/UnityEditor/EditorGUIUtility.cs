// Stand-in for Unity's UnityEditor API, written for this project (XGUI) from its callers; not Unity's code.
using UnityEngine;

namespace UnityEditor
{
    public sealed class EditorGUIUtility
    {
        static float s_LabelWidth;

        // 0 gives back the editor's default width.
        public static float labelWidth
        {
            get { return s_LabelWidth > 0 ? s_LabelWidth : 150; }
            set { s_LabelWidth = value; }
        }

        // A built-in icon: a blank image named after the icon, no text.
        public static GUIContent IconContent(string name)
        {
            var icon = new Texture2D(16, 16);
            icon.name = name;
            return new GUIContent(icon, "");
        }
    }
}
