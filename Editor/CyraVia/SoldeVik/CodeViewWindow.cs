/*
 * Two editor windows that show code in a ScriptEditorGUI. CodeEditorWindow shows a string passed
 * to ShowCodePreview beneath a title bar. CodeViewWindow listens to GUIHierarchyWindow's
 * element-selected event and shows the code that XGUIEditor.LayoutGenerator produces for the
 * selected element, with its blank lines removed. Both create their ScriptEditorGUI on the first
 * OnGUI, after GUI.skin has been set to ControlWindow.ActiveEditorSkin, because the editor's
 * styles are read from that skin. Both resize the editor only on Repaint events.
 */
using UnityEngine;
using UnityEditor;

namespace CyraVia.SoldeVik
{
    public class CodeEditorWindow : EditorWindow
    {
        protected Vector2 CodeScrollPos;

        private ScriptEditorGUI editorGUI;
        private ScriptEditorGUI.EditorSettings editorSettings;

        private string displayCode;
        private string _Title;

        public delegate string GetCodeDel();
        public delegate void SetCodeDel(string code);

        /// <summary>
        /// getCodeFunction and setCodeFunction are accepted but not stored. A reused window shows
        /// the new code string in its existing editor.
        /// </summary>
        public static void ShowCodePreview(string title, string code, GetCodeDel getCodeFunction, SetCodeDel setCodeFunction)
      {
          CodeEditorWindow window = EditorWindow.GetWindow<CodeEditorWindow>("XCode: " + title);
          // displayCode lets an editor that does not exist yet pick up the text on its first
          // OnGUI; an editor that already exists is updated directly below.
          window._Title = title;
          window.displayCode = code;
          if (window.editorGUI != null)
              window.editorGUI.Text = code;
      }

        public void OnGUI()
        {
            GUI.skin = ControlWindow.ActiveEditorSkin;
            // The title bar is 20 pixels high; the code editor starts at y 26, below it.
            GUILayout.BeginHorizontal("GreyBox", GUILayout.Height(20), GUILayout.ExpandWidth(true));
            GUILayout.Space(40);
            GUILayout.Label(_Title);
            GUILayout.EndHorizontal();

            InitializeScriptEditor(this.position);
            editorGUI.OnGUI();
          
        }

        private void InitializeScriptEditor(Rect position)
        {
            if (editorGUI == null)
            {
                editorSettings = new ScriptEditorGUI.EditorSettings()
                {
                    skin = GUI.skin,
                    baseStyle = GUI.skin.GetStyle("CodeTextArea"),
                    LineNumberStyle = GUI.skin.GetStyle("CodeLineLabel"),
                    AltLineNumberStyle = GUI.skin.GetStyle("CodeLineLabelAlt")
                };
                // The editor is shifted down 26 pixels for the header, and its height is reduced
                // by the same 26 pixels.
                editorGUI = new ScriptEditorGUI(new Rect(0, 26, position.width, position.height-26), "txtCodePreviewWindow", editorSettings);
                editorGUI.Text = displayCode;
            }
            // The editor rect follows the window's current size but is changed only during Repaint
            // events.
            if (Event.current.type == EventType.Repaint)
                editorGUI.Rect = new Rect(0, 26, position.width, position.height-26);
        }

       
    }



    public class CodeViewWindow : EditorWindow
    {
        protected XGUIElement _ViewingElement = null;
        protected XGUIElement _PreviousViewingElement = null;

        protected Vector2 CodeScrollPos;

        private ScriptEditorGUI editorGUI;
        private ScriptEditorGUI.EditorSettings editorSettings;

        private string displayCode;
      
        public static void ShowCodePreview()
      {
          CodeViewWindow window = EditorWindow.GetWindow<CodeViewWindow>("Code Preview");
          
          // Both fields end up null, so the window shows nothing until a selection event arrives.
          window._ViewingElement = null;
          window._PreviousViewingElement = window._ViewingElement;
      }

       public void OnEnable()
       {
           // Subscribes only if the hierarchy window exists at the moment this window is enabled;
           // OnDisable removes the handler under the same condition.
           if (GUIHierarchyWindow.Instance != null)
               GUIHierarchyWindow.Instance.OnElementSelected += HandleElementSelected;
       }

       public void OnDisable()
       {
           if (GUIHierarchyWindow.Instance != null)
               GUIHierarchyWindow.Instance.OnElementSelected -= HandleElementSelected;
       }

       public void OnGUI()
       {
           GUI.skin = ControlWindow.ActiveEditorSkin;
            InitializeScriptEditor(this.position);
            editorGUI.OnGUI();
       }

       /// <summary>
       /// Needs editorGUI, which is created by an earlier OnGUI.
       /// </summary>
       private void HandleElementSelected(XGUIElement element)
       {
           _ViewingElement = element;
           displayCode = XGUIEditor.LayoutGenerator.GetElementDisplayCode(_ViewingElement);

           // Collapses CRLF runs: first each triple becomes one, then each double becomes one.
           // "a\r\n\r\n\r\nb" and "a\r\n\r\nb" both end as "a\r\nb", so no blank lines remain
           // between lines.
           while (displayCode.IndexOf("\r\n\r\n\r\n") > 0)
               displayCode = displayCode.Replace("\r\n\r\n\r\n", "\r\n");
           while (displayCode.IndexOf("\r\n\r\n") > 0)
               displayCode = displayCode.Replace("\r\n\r\n", "\r\n");

           editorGUI.Text = displayCode;
           this.Repaint();
       }

       private void InitializeScriptEditor(Rect position)
       {
           if (editorGUI == null)
           {
               editorSettings = new ScriptEditorGUI.EditorSettings()
                      {
                          skin = GUI.skin,
                          baseStyle = GUI.skin.GetStyle("CodeTextArea"),
                          LineNumberStyle = GUI.skin.GetStyle("CodeLineLabel"),
                          AltLineNumberStyle = GUI.skin.GetStyle("CodeLineLabelAlt")
                      };
               // There is no header here, so the editor fills the window from 0,0. It starts
               // without text, which HandleElementSelected supplies later.
               editorGUI = new ScriptEditorGUI(new Rect(0, 0, position.width, position.height), "txtCodePreviewWindow", editorSettings);
           }
           if (Event.current.type == EventType.Repaint)
               editorGUI.Rect = new Rect(0, 0, position.width, position.height);
       }
    }
}
