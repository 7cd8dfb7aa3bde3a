using System;
using System.Collections.Generic;
using UnityEditor;
using UnityEngine;

namespace CyraVia.SoldeVik
{
    /// <summary>
    /// Control panel of the workspace, docked above the preview. It holds the edit mode switch,
    /// the editor skin named in the settings and the list of panels that show the edited project.
    /// </summary>
    public class ControlWindow : EditorWindow
    {
        public static ControlWindow Instance;

        /// <summary>
        /// Read by the preview, which draws its edit overlays only while this is on.
        /// </summary>
        public bool EditMode = true;

        private static List<EditorWindow> _DataWindows = new List<EditorWindow>();

        private static GUISkin _ActiveEditorSkin;
        private static string _ActiveEditorSkinName;
        private static bool _LastBlinkState;
        private static DateTime _LastAutoSave = DateTime.Now;

        /// <summary>
        /// The skin named by the settings' ActiveSkinName, looked up the way the launcher finds
        /// its skin. It is looked up again when the name changes, and on every call while no skin
        /// was found.
        /// </summary>
        public static GUISkin ActiveEditorSkin
        {
            get
            {
                string skinName = XGUIEditor.Settings.ActiveSkinName;
                if (_ActiveEditorSkin == null || _ActiveEditorSkinName != skinName)
                {
                    _ActiveEditorSkinName = skinName;
                    string[] skinGUIDs = AssetDatabase.FindAssets(skinName + " t:GUISkin");
                    _ActiveEditorSkin = skinGUIDs.Length > 0 ? AssetDatabase.LoadAssetAtPath(AssetDatabase.GUIDToAssetPath(skinGUIDs[0]), typeof(GUISkin)) as GUISkin : null;
                }
                return _ActiveEditorSkin;
            }
        }

        /// <summary>
        /// On for half a second, off for the next half.
        /// </summary>
        public static bool BlinkStateOn
        {
            get { return DateTime.Now.Millisecond < 500; }
        }

        public static void ShowControlWindow()
        {
            if (Instance == null)
                Instance = EditorWindow.GetWindow<ControlWindow>("XGUI - Controls");
            Instance.Show();
        }

        /// <summary>
        /// Each panel is listed once; closed panels are dropped on the next refresh.
        /// </summary>
        public static void RegisterDataWindow(EditorWindow window)
        {
            if (!_DataWindows.Contains(window))
                _DataWindows.Add(window);
        }

        /// <summary>
        /// Repaints the registered panels and the preview window being edited.
        /// </summary>
        public static void RefreshDisplayWindows()
        {
            _DataWindows.RemoveAll(w => w == null);
            for (int i = 0; i < _DataWindows.Count; i++)
                _DataWindows[i].Repaint();

            EditorWindow preview = XGUIEditor.ActivePreviewWindow as EditorWindow;
            if (preview != null)
                preview.Repaint();
        }

        /// <summary>
        /// Called from the OnGUI of the preview and the hierarchy: Ctrl+S saves, Ctrl+Z undoes.
        /// </summary>
        public static void CheckForXGUIControlKeys()
        {
            Event e = Event.current;
            if (e.type != EventType.KeyDown || !e.control) return;
            if (e.keyCode == KeyCode.S) { SaveActiveProject(); e.Use(); }
            else if (e.keyCode == KeyCode.Z) { PerformUndo(); e.Use(); }
        }

        public static void SaveActiveProject()
        {
            if (XGUIEditor.ActiveProject != null)
                XGUIEditor.ActiveProject.Save();
        }

        /// <summary>
        /// Undoes the newest recorded change, then repaints the panels that show the layout.
        /// </summary>
        public static void PerformUndo()
        {
            XGUIEditor.PerformUndo();
            RefreshDisplayWindows();
            GUIHierarchyWindow.RefreshWindow();
        }

        public void OnEnable()
        {
            Instance = this;
        }

        public void Update()
        {
            // The panels are repainted when the blink state flips, so blinking entries show it.
            if (_LastBlinkState != BlinkStateOn)
            {
                _LastBlinkState = BlinkStateOn;
                RefreshDisplayWindows();
            }

            // Saves the layout being edited every AutoSaveTimer minutes while AutoSave is on.
            if (XGUIEditor.Settings.AutoSave && (DateTime.Now - _LastAutoSave).TotalMinutes >= XGUIEditor.Settings.AutoSaveTimer)
            {
                _LastAutoSave = DateTime.Now;
                SaveActiveProject();
            }
        }

        public void OnGUI()
        {
            GUI.skin = ActiveEditorSkin;
            GUILayout.BeginHorizontal();
            bool editMode = GUILayout.Toggle(EditMode, "Edit Mode");
            if (editMode != EditMode)
            {
                EditMode = editMode;
                RefreshDisplayWindows();
            }
            if (GUILayout.Button("Save"))
                SaveActiveProject();
            if (GUILayout.Button("Undo"))
                PerformUndo();
            if (GUILayout.Button("Layout Settings"))
                DynamicDisplayWindow.showDataPanel("Settings Panel");
            if (GUILayout.Button("Generate Code"))
                TemplateSelectionWindow.ShowWindow(XGUIEditor.ActiveProject);
            if (GUILayout.Button("View Code"))
                CodeViewWindow.ShowCodePreview();
            if (GUILayout.Button("Generate Canvas") && XGUIEditor.ActiveProject != null)
                XGUIEditor.ActiveProject.GenerateToCanvas();
            GUILayout.EndHorizontal();
        }
    }
}
