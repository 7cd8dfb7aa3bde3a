/*
 * Shows a fixed-size popup that asks for one line of text. ShowWindow fills in the window's text
 * and callbacks, then centres and shows it. OnGUI draws the prompt with the skin's named styles
 * and runs the matching callback when a button is pressed. OnGUI then sets a flag that Update
 * reads to close the window.
 */
using UnityEngine;
using UnityEditor;

namespace CyraVia.SoldeVik
{
    /// <summary>
    /// Borderless popup asking for one line of text. The OK button hands the text to onOk, the
    /// cancel button calls onCancel; either closes the window.
    /// </summary>
    internal class InputWindow : EditorWindow
    {
        public string Title;
        public string Message;
        public string InputText;
        public string OkText;
        public string CancelText;
        private System.Action<string> _OnOk;
        private System.Action _OnCancel;
        private bool _ShouldClose = false;

        public static void ShowWindow(string title, string message, string defaultText, string okText, string cancelText, System.Action<string> onOk, System.Action onCancel)
        {
            // GetWindow returns the InputWindow that is already open, if there is one, so a second
            // call replaces that window's text and both callbacks.
            InputWindow window = GetWindow<InputWindow>();
            window.titleContent = new GUIContent(title);

            // Equal minimum and maximum sizes fix the popup at 350 by 110, the same size
            // CenterOnMainWin uses to place it.
            window.minSize = new Vector2(350, 110);
            window.maxSize = new Vector2(350, 110);
            window.CenterOnMainWin(new Vector2(350, 110));
            window.Title = title;
            window.Message = message;
            window.InputText = defaultText;
            window.OkText = okText;
            window.CancelText = cancelText;
            window._OnOk = onOk;
            window._OnCancel = onCancel;
            // The flag is cleared so that a reused window, which was about to close, stays open
            // for the new prompt.
            window._ShouldClose = false;

            window.ShowPopup();
            window.Focus();
        }

        public void OnGUI()
        {
            GUI.skin = ControlWindow.ActiveEditorSkin;
            GUI.Box(new Rect(0, 0, this.position.size.x, this.position.size.y), "", "InformationBox");
            GUILayout.Label(Title, "PanelHeader");
            GUILayout.Label(Message, "InformationLabel");
            // The name lets focus calls such as GUI.FocusControl target the text field.
            GUI.SetNextControlName("txtInputWindow");
            InputText = GUILayout.TextField(InputText);

            GUILayout.BeginHorizontal();
            if (GUILayout.Button(OkText, "XGUIButton"))
            {
                // A null callback is skipped, and the window still closes.
                if (_OnOk != null)
                    _OnOk(InputText);
                _ShouldClose = true;
            }
            if (GUILayout.Button(CancelText, "XGUIButton"))
            {
                if (_OnCancel != null)
                    _OnCancel();
                _ShouldClose = true;
            }
            GUILayout.EndHorizontal();
        }

        public void Update()
        {
            // The window is closed here, outside the GUI pass.
            if (_ShouldClose)
                Close();
        }
    }
}
