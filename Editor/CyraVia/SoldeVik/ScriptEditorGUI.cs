using UnityEngine;

namespace CyraVia.SoldeVik
{
    /// <summary>
    /// Code text box: the text in a text area inside the given rect, with a column of line numbers
    /// on its left whose style alternates from line to line.
    /// </summary>
    public class ScriptEditorGUI
    {
        public class EditorSettings
        {
            public GUISkin skin;
            public GUIStyle baseStyle;
            public GUIStyle LineNumberStyle;
            public GUIStyle AltLineNumberStyle;
        }

        private const float LineNumberWidth = 40;

        private Rect _Rect;
        private string _ControlName;
        private EditorSettings _Settings;
        private string _Text = "";

        public string Text { set { _Text = value; } }
        public Rect Rect { set { _Rect = value; } }

        public ScriptEditorGUI(Rect rect, string controlName, EditorSettings settings)
        {
            _Rect = rect;
            _ControlName = controlName;
            _Settings = settings;
        }

        public void OnGUI()
        {
            float lineHeight = _Settings.baseStyle.lineHeight;
            string[] lines = _Text.Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                GUIStyle numberStyle = i % 2 == 0 ? _Settings.LineNumberStyle : _Settings.AltLineNumberStyle;
                GUI.Label(new Rect(_Rect.x, _Rect.y + i * lineHeight, LineNumberWidth, lineHeight), (i + 1).ToString(), numberStyle);
            }

            GUI.SetNextControlName(_ControlName);
            _Text = GUI.TextArea(new Rect(_Rect.x + LineNumberWidth, _Rect.y, _Rect.width - LineNumberWidth, _Rect.height), _Text, _Settings.baseStyle);
        }
    }
}
