// Stand-in for Unity's UnityEditor API, written for this project (XGUI) from its callers; not Unity's code.
// EditorWindow: the windows of the stand-in editor. Opening, focus and drawing are kept by
// UnityEditor.StandIn.EditorHost, which calls the window's messages by reflection as Unity does.
using System;
using System.Collections.Generic;
using UnityEditor.StandIn;
using UnityEngine;
using UnityEngine.StandIn;

namespace UnityEditor
{
    public class EditorWindow : ScriptableObject
    {
        // The dock area that hosts the window (read by reflection, see Docking.cs).
        internal object m_Parent;
        internal GUIState guiState = new GUIState();
        internal bool isOpen;
        internal bool isClosing;

        private Rect m_Position = new Rect(100, 100, 400, 300);
        private GUIContent m_TitleContent;

        public EditorWindow()
        {
            m_Parent = new DockArea(this);
        }

        public Rect position
        {
            get { return m_Position; }
            // As in Unity, a window is never smaller than its minSize; a new size lays it out anew.
            set
            {
                var old = m_Position.size;
                m_Position = new Rect(value.x, value.y, Math.Max(value.width, m_MinSize.x), Math.Max(value.height, m_MinSize.y));
                if (!m_Position.size.Equals(old))
                    guiState.LastRecords = new List<ControlRecord>();
            }
        }

        private Vector2 m_MinSize;
        public Vector2 minSize
        {
            get { return m_MinSize; }
            set { m_MinSize = value; position = m_Position; }
        }
        public Vector2 maxSize { get; set; }
        public bool wantsMouseMove { get; set; }

        public GUIContent titleContent
        {
            get { return m_TitleContent ?? (m_TitleContent = new GUIContent(GetType().Name)); }
            set { m_TitleContent = value; }
        }

        // True while the window shares its split view with other windows.
        internal bool docked
        {
            get { return ((DockArea)m_Parent).container.rootSplitView.children.Count > 1; }
        }

        public static EditorWindow focusedWindow
        {
            get { return EditorHost.Focused; }
        }

        public static T GetWindow<T>() where T : EditorWindow
        {
            return GetWindow<T>(false, null, true);
        }

        public static T GetWindow<T>(bool utility) where T : EditorWindow
        {
            return GetWindow<T>(utility, null, true);
        }

        public static T GetWindow<T>(string title) where T : EditorWindow
        {
            return GetWindow<T>(false, title, true);
        }

        public static T GetWindow<T>(bool utility, string title) where T : EditorWindow
        {
            return GetWindow<T>(utility, title, true);
        }

        public static T GetWindow<T>(bool utility, string title, bool focus) where T : EditorWindow
        {
            return (T)GetWindow(typeof(T), utility, title, focus);
        }

        public static EditorWindow GetWindow(Type t, bool utility, string title)
        {
            return GetWindow(t, utility, title, true);
        }

        // The first open window of the type is handed back; otherwise a new one is made and shown.
        static EditorWindow GetWindow(Type t, bool utility, string title, bool focus)
        {
            EditorWindow window = null;
            foreach (var open in EditorHost.Windows)
            {
                if (t.IsInstanceOfType(open))
                {
                    window = open;
                    break;
                }
            }
            if (window == null)
            {
                window = (EditorWindow)CreateInstance(t);
                if (title != null)
                    window.titleContent = new GUIContent(title);
                EditorHost.Open(window);
            }
            else if (focus)
                EditorHost.FocusWindow(window);
            return window;
        }

        public void Show()
        {
            EditorHost.Open(this);
        }

        public void ShowUtility()
        {
            EditorHost.Open(this);
        }

        public void ShowPopup()
        {
            EditorHost.Open(this);
        }

        public void Focus()
        {
            EditorHost.FocusWindow(this);
        }

        public void Close()
        {
            EditorHost.CloseWindow(this);
        }

        // A script reload: the new window takes this one's place on screen and in its dock.
        protected internal override UnityEngine.Object StandInReload()
        {
            var fresh = (EditorWindow)base.StandInReload();
            fresh.m_Position = m_Position;
            fresh.m_MinSize = m_MinSize;
            fresh.maxSize = maxSize;
            fresh.wantsMouseMove = wantsMouseMove;
            fresh.m_TitleContent = m_TitleContent;
            fresh.m_Parent = m_Parent;
            ((DockArea)m_Parent).owner = fresh;
            fresh.isOpen = isOpen;
            return fresh;
        }

        // Nothing is drawn on screen; the next Show draws the window again.
        public void Repaint()
        {
        }
    }
}
