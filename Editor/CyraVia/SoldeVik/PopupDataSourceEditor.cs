/*
 * A popup that shows XGUIEditor's data-field editor for one field of an element, with a Close
 * button, and grows its height until the editor fits. Closing is deferred: OnGUI sets
 * _ShouldClose, and Update clears the field and closes the window. A null field closes it on the
 * next tick, and Update refocuses the popup whenever another window gains focus.
 */
using UnityEngine;
using UnityEditor;
using CyraVia.SoldeVik.Utilities;

namespace CyraVia.SoldeVik
{
    public class PopupDataSourceEditor : EditorWindow
    {
        public string Title;
        protected bool _ShouldClose = false;
        protected IDataField TargetDatafield;
        protected XGUIElement TargetElement;

        public static void ShowEditor(string title, XGUIElement element, IDataField datafield)
        {
            PopupDataSourceEditor window = CreateInstance<PopupDataSourceEditor>();
            float height = 100;
            // The 390 cap does not change the starting height of 100; later growth in OnGUI is not
            // capped.
            height = Mathf.Min(390, height);

            window.Title = title;
            window.TargetDatafield = datafield;
            window.TargetElement = element;
            window.ShowPopup();
            window.Focus();
            // Centred on the main editor window at 250 by 100 after being shown.
            window.CenterOnMainWin(new Vector2(250, height));
        }

        public void OnGUI()
        {
            GUI.skin = ControlWindow.ActiveEditorSkin;
            GUI.Box(new Rect(0, 0, this.position.size.x, this.position.size.y), "", "GreyBox");
            Rect editorRect;
            if (TargetDatafield != null)
            {
                XGUIEditor.DisplayDataFieldEditor(TargetElement, TargetDatafield, TargetElement.Layout);
                // The editor's last rect is used below to check whether it fits inside the window.
                editorRect = GUILayoutUtility.GetLastRect();
            }
            else
            {
                _ShouldClose = true;
                return;
            }
            if (GUILayout.Button("Close", "XGUIButton"))
                _ShouldClose = true;

            if (Event.current.type == EventType.Layout)
            {
                // Each Layout pass where the editor ends below the window's bottom adds 30
                // pixels of height and repaints, until the editor fits.
                if (editorRect.yMax > this.position.height)
                {
                    Rect windowRect = this.position;
                    float newHeight = windowRect.height + 30;
                    windowRect.size = new Vector2(windowRect.size.x, newHeight);
                    this.position = windowRect;
                    this.Repaint();
                }
            }
        }


        public void Update()
        {
            if (_ShouldClose)
            {
                // The field is cleared before closing, so any OnGUI that still runs takes the null
                // branch.
                TargetDatafield = null;
                Close();
            }

            if (focusedWindow != this)
                Focus();
        }

        public void OnLostFocus()
        {
        }
    }
}
