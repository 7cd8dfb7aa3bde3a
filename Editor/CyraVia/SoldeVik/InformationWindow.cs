/*
 * A fixed-size popup that shows a titled message and keeps taking focus back until its close
 * button is pressed. The button only sets _shouldClose; Update calls Close on the next tick.
 */
using UnityEngine;
using UnityEditor;
using CyraVia.SoldeVik.Utilities;

namespace CyraVia.SoldeVik
{
    internal class InformationWindow : EditorWindow
    {
        public string Title;
        public string displayText;
        public bool _shouldClose = false;

        public static void ShowInformation(string title, string text, Vector2 position, Vector2 size)
        {
            // GetWindow reuses an open InformationWindow, so a second call replaces the first
            // one's title, text and placement.
            InformationWindow window = GetWindow<InformationWindow>();
            window.titleContent = new GUIContent(title);

            window.minSize = size;
            window.maxSize = size;
            window.position = new Rect(position, size);
            window.Title = title;
            window.displayText = text;
            window._shouldClose = false;

            window.ShowPopup();
            window.Focus();
        }

        public void OnGUI()
        {
            GUI.skin = ControlWindow.ActiveEditorSkin;
            GUI.Box(new Rect(0, 0, this.position.size.x, this.position.size.y), "", "InformationBox");
            GUILayout.BeginHorizontal();
            GUILayout.Label(Title, "PanelHeader");

            if (GUILayout.Button("", "XGUIDeleteButton"))
                _shouldClose = true;

            GUILayout.EndHorizontal();
            GUILayout.Label(displayText, "InformationLabel");
        }



        public void Update()
        {
            // Whenever another window gains focus, keyboard and hot control are cleared and focus
            // is taken back, which makes the popup modal in effect.
            if (focusedWindow != this)
            {
                GUIUtility.keyboardControl = 0;
                GUIUtility.hotControl = 0;
                Focus();
            }

            if (_shouldClose)
                Close();
        }
    }
}
