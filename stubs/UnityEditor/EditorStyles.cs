// Stand-in for Unity's UnityEditor API, written for this project (XGUI) from its callers; not Unity's code.
// The editor's own styles: plain GUIStyle objects named like their property.
using UnityEngine;

namespace UnityEditor
{
    public sealed class EditorStyles
    {
        static GUIStyle s_CenteredGreyMiniLabel, s_HelpBox, s_Label, s_MiniButtonRight, s_MiniLabel,
            s_Toolbar, s_ToolbarButton, s_ToolbarPopup, s_WordWrappedLabel;

        /// <summary>
        /// Each style is made on first use and reused after that, with only its name set and no
        /// font, size, padding or colours, unlike Unity, whose EditorStyles come from the editor
        /// skin.
        /// </summary>
        static GUIStyle Named(ref GUIStyle style, string name)
        {
            return style ?? (style = new GUIStyle { name = name });
        }

        public static GUIStyle centeredGreyMiniLabel { get { return Named(ref s_CenteredGreyMiniLabel, "centeredGreyMiniLabel"); } }
        public static GUIStyle helpBox { get { return Named(ref s_HelpBox, "helpBox"); } }
        public static GUIStyle label { get { return Named(ref s_Label, "label"); } }
        public static GUIStyle miniButtonRight { get { return Named(ref s_MiniButtonRight, "miniButtonRight"); } }
        public static GUIStyle miniLabel { get { return Named(ref s_MiniLabel, "miniLabel"); } }
        public static GUIStyle toolbar { get { return Named(ref s_Toolbar, "toolbar"); } }
        public static GUIStyle toolbarButton { get { return Named(ref s_ToolbarButton, "toolbarButton"); } }
        public static GUIStyle toolbarPopup { get { return Named(ref s_ToolbarPopup, "toolbarPopup"); } }
        public static GUIStyle wordWrappedLabel { get { return Named(ref s_WordWrappedLabel, "wordWrappedLabel"); } }
    }
}
