// Stand-in for Unity's UnityEditor API, written for this project (XGUI); not Unity's code.
// EditorHost is the editor application's own part: it opens a project, runs the start-up methods,
// keeps the menu items, the open windows and focus, and turns commands into IMGUI event passes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEditor.Callbacks;
using UnityEngine;
using UnityEngine.StandIn;

namespace UnityEditor.StandIn
{
    public static class EditorHost
    {
        static readonly List<EditorWindow> s_Windows = new List<EditorWindow>();
        static readonly SortedDictionary<string, MethodInfo> s_Menus = new SortedDictionary<string, MethodInfo>(StringComparer.Ordinal);
        static readonly Dictionary<Type, Type> s_CustomEditors = new Dictionary<Type, Type>();
        static readonly Dictionary<(Type, string), MethodInfo> s_Messages = new Dictionary<(Type, string), MethodInfo>();
        static EditorWindow s_Focused;
        static InspectorWindow s_Inspector;
        static GUIState s_GameState = new GUIState();
        static bool s_Started;
        static List<MethodInfo> s_StartUpMethods = new List<MethodInfo>();

        // The context menu shown by GenericMenu.ShowAsContext, until one of its items is chosen.
        internal static GenericMenu OpenMenu;

        // Size of the Game view that the scene's MonoBehaviours draw into.
        static readonly Vector2 GameViewSize = new Vector2(1024, 768);

        // Answers for modal calls: kind is "dialog", "save-folder", "open-folder", "save-file";
        // returns the chosen button's text ("ok"/"cancel"/"alt") or a path, "" for cancel.
        public static Func<string, string, string, string> Responder;

        public static string ProjectFolder { get; private set; }

        public static IReadOnlyList<string> Menus
        {
            get { return s_Menus.Keys.ToList(); }
        }

        public static IReadOnlyList<EditorWindow> Windows
        {
            get { return s_Windows; }
        }

        public static EditorWindow Focused
        {
            get { return s_Focused; }
        }

        // The IMGUI state of a window: its last records, keyboard focus, open popup.
        public static GUIState StateOf(EditorWindow window)
        {
            return window.guiState;
        }

        // The GenericMenu items that Choose picks from (separators left out), or null.
        public static IReadOnlyList<string> MenuItems
        {
            get { return OpenMenu == null ? null : OpenMenu.items.Where(i => !i.separator).Select(i => i.text).ToList(); }
        }

        // Opens the Unity project folder, as a domain reload would: what the last start left is
        // dropped, then the start-up methods of the given assemblies run.
        public static void Start(string projectFolder, params Assembly[] assemblies)
        {
            if (s_Started)
                AssemblyReloadEvents.RaiseBeforeAssemblyReload();
            s_Started = true;

            foreach (var window in s_Windows)
                UnityEngine.Object.DestroyImmediate(window);
            if (s_Inspector != null && s_Inspector.editor != null)
                UnityEngine.Object.DestroyImmediate(s_Inspector.editor);
            s_Windows.Clear();
            s_Menus.Clear();
            s_CustomEditors.Clear();
            s_Focused = null;
            s_Inspector = null;
            s_GameState = new GUIState();
            OpenMenu = null;
            Selection.activeObject = null;
            DragAndDrop.PrepareStartDrag();
            AssetDatabase.Reset();
            Scene.Reset();

            ProjectFolder = Path.GetFullPath(projectFolder).Replace('\\', '/').TrimEnd('/');
            Application.dataPath = ProjectFolder + "/Assets";
            // The Unity editor runs in its project folder, so relative paths start there.
            Directory.SetCurrentDirectory(ProjectFolder);

            var types = assemblies.SelectMany(LoadableTypes).ToList();
            var methods = types.SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)).ToList();
            s_StartUpMethods = methods.Where(m => m.IsDefined(typeof(InitializeOnLoadMethodAttribute), false))
                .Concat(methods.Where(m => m.IsDefined(typeof(DidReloadScripts), false))).ToList();
            s_StartUpMethods.ForEach(Run);
            foreach (var m in methods)
            {
                var item = m.GetCustomAttribute<MenuItem>(false);
                if (item != null && !item.validate)
                    s_Menus[item.menuItem.TrimStart('/')] = m;
            }
            foreach (var t in types)
            {
                var custom = t.GetCustomAttribute<CustomEditor>(false);
                if (custom != null && typeof(Editor).IsAssignableFrom(t))
                    s_CustomEditors[custom.inspectedType] = t;
            }
        }

        // A script reload, as Unity's domain reload on a recompile or on entering Play mode: the
        // open windows and the scene's components that scripts define are serialized
        // (OnBeforeSerialize), the reload is announced (beforeAssemblyReload), they get OnDisable,
        // and new objects of the same types are built in their places from their serialized
        // fields (OnAfterDeserialize); the old ones are dropped without a message. The start-up
        // methods run again; then the windows get OnEnable, the components that run in edit mode
        // Awake and OnEnable, and the focused window OnFocus. Static fields keep their values
        // here: a process can't unload its assemblies.
        public static void Reload()
        {
            var scripts = s_Windows.Where(w => w.GetType().Assembly != typeof(EditorWindow).Assembly).Cast<UnityEngine.Object>()
                .Concat(Scene.Objects.SelectMany(Components).OfType<MonoBehaviour>().Where(c => c.GetType().Assembly != typeof(MonoBehaviour).Assembly))
                .ToList();
            var saved = scripts.Select(JsonUtility.ToJson).ToList();
            AssemblyReloadEvents.RaiseBeforeAssemblyReload();
            scripts.ForEach(o => Send(o, "OnDisable"));
            OpenMenu = null;
            var rebuilt = scripts.Select(o => o.StandInReload()).ToList();
            for (int i = 0; i < scripts.Count; i++)
            {
                int index = s_Windows.FindIndex(w => ReferenceEquals(w, scripts[i]));
                if (index >= 0)
                    s_Windows[index] = (EditorWindow)rebuilt[i];
                if (ReferenceEquals(s_Focused, scripts[i]))
                    s_Focused = (EditorWindow)rebuilt[i];
            }
            for (int i = 0; i < rebuilt.Count; i++)
                JsonUtility.FromJsonOverwrite(saved[i], rebuilt[i]);
            s_StartUpMethods.ForEach(Run);
            foreach (var window in rebuilt.OfType<EditorWindow>())
                Send(window, "OnEnable");
            foreach (var component in rebuilt.OfType<MonoBehaviour>().Where(c => c.GetType().IsDefined(typeof(ExecuteInEditMode), true)))
            {
                Send(component, "Awake");
                Send(component, "OnEnable");
            }
            if (s_Focused != null)
                Send(s_Focused, "OnFocus");
            EndCommand();
        }

        static IEnumerable<Type> LoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }

        // Runs a static method as Unity does for its callbacks: an exception is printed and the
        // editor goes on.
        static void Run(MethodInfo m)
        {
            try
            {
                m.Invoke(null, null);
            }
            catch (TargetInvocationException e) when (!(e.InnerException is ExitGUIException))
            {
                Debug.LogException(e.InnerException);
            }
            catch (TargetInvocationException)
            {
            }
        }

        public static bool RunMenu(string path)
        {
            MethodInfo m;
            if (path == null || !s_Menus.TryGetValue(path.TrimStart('/'), out m))
                return false;
            Run(m);
            EndCommand();
            return true;
        }

        // ---- windows ----

        // Show, ShowUtility, ShowPopup: the window joins the open windows and takes focus.
        internal static void Open(EditorWindow window)
        {
            if (window.isOpen)
            {
                FocusWindow(window);
                return;
            }
            window.isOpen = true;
            s_Windows.Add(window);
            FocusWindow(window);
        }

        internal static void FocusWindow(EditorWindow window)
        {
            if (!window.isOpen || window.isClosing || window == s_Focused)
                return;
            var previous = s_Focused;
            s_Focused = window;
            if (previous != null)
                Send(previous, "OnLostFocus");
            if (s_Focused == window)
                Send(window, "OnFocus");
        }

        // Closing destroys the window (shown or not); it then compares equal to null.
        internal static void CloseWindow(EditorWindow window)
        {
            if (window.isClosing)
                return;
            window.isClosing = true;
            bool wasFocused = s_Focused == window;
            if (wasFocused)
            {
                s_Focused = null;
                Send(window, "OnLostFocus");
            }
            Send(window, "OnDisable");
            Send(window, "OnDestroy");
            s_Windows.Remove(window);
            ((DockArea)window.m_Parent).Remove();
            window.isOpen = false;
            if (window == s_Inspector)
                s_Inspector = null;
            UnityEngine.Object.DestroyImmediate(window);
            if (wasFocused && s_Focused == null && s_Windows.Count > 0)
                FocusWindow(s_Windows[s_Windows.Count - 1]);
        }

        public static void Focus(int index)
        {
            FocusWindow(s_Windows[index]);
            EndCommand();
        }

        public static void Close(int index)
        {
            CloseWindow(s_Windows[index]);
            EndCommand();
        }

        // Finds a message method (public or not) on the window's own class or a base class.
        static MethodInfo FindMessage(Type type, string name)
        {
            MethodInfo found;
            if (s_Messages.TryGetValue((type, name), out found))
                return found;
            for (Type t = type; t != null && t != typeof(ScriptableObject); t = t.BaseType)
            {
                found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
                if (found != null)
                    break;
            }
            s_Messages[(type, name)] = found;
            return found;
        }

        // The message as a call that throws what the method throws (ExitGUIException included).
        static Action Message(object target, string name)
        {
            var m = FindMessage(target.GetType(), name);
            if (m == null)
                return null;
            return () =>
            {
                try
                {
                    m.Invoke(target, null);
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            };
        }

        // Sends a message outside of a GUI pass; an exception is printed as Unity's console would.
        static void Send(object target, string name)
        {
            var call = Message(target, name);
            if (call == null)
                return;
            try
            {
                call();
            }
            catch (ExitGUIException)
            {
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        // ---- drawing and input ----

        // A Layout pass, then the pass of the given event, as Unity sends them to OnGUI.
        static List<ControlRecord> Pass(EditorWindow window, Event e)
        {
            var onGUI = Message(window, "OnGUI") ?? (() => { });
            EditorGUI.ResetChangeChecks();
            IMGUI.RunPass(window.guiState, new Event { type = EventType.Layout, mousePosition = e.mousePosition }, window.position.size, onGUI);
            EditorGUI.ResetChangeChecks();
            return IMGUI.RunPass(window.guiState, e, window.position.size, onGUI);
        }

        public static List<ControlRecord> Show()
        {
            var records = s_Focused == null ? new List<ControlRecord>() : Pass(s_Focused, new Event { type = EventType.Repaint });
            UpdateAll();
            return records;
        }

        static List<ControlRecord> Records(EditorWindow window)
        {
            if (window.guiState.LastRecords.Count == 0)
                Pass(window, new Event { type = EventType.Repaint });
            return window.guiState.LastRecords;
        }

        public static void Click(int controlIndex, int button = 0)
        {
            var window = s_Focused;
            if (window == null)
                return;
            Vector2 at = VisibleCentre(Records(window), controlIndex);
            Pass(window, new Event { type = EventType.MouseDown, mousePosition = at, button = button });
            if (window.isOpen)
                Pass(window, new Event { type = EventType.MouseUp, mousePosition = at, button = button });
            if (button == 1 && window.isOpen)
                Pass(window, new Event { type = EventType.ContextClick, mousePosition = at, button = button });
            EndCommand();
        }

        // The centre of the part of control N that shows; a control out of sight can't be reached.
        static Vector2 VisibleCentre(List<ControlRecord> records, int controlIndex)
        {
            if (controlIndex < 0 || controlIndex >= records.Count)
                throw new ArgumentOutOfRangeException(nameof(controlIndex), "no control #" + controlIndex);
            if (!records[controlIndex].InSight)
                throw new InvalidOperationException("control #" + controlIndex + " is out of sight (scroll to it)");
            return records[controlIndex].Visible.center;
        }

        // The mouse wheel turned by dy (Unity's delta: positive scrolls down) over control N of the
        // focused window.
        public static void Scroll(int controlIndex, float dy)
        {
            var window = s_Focused;
            if (window == null)
                return;
            Vector2 at = VisibleCentre(Records(window), controlIndex);
            Pass(window, new Event { type = EventType.ScrollWheel, mousePosition = at, delta = new Vector2(0, dy) });
            EndCommand();
        }

        public static bool Click(string text, int button = 0)
        {
            var window = s_Focused;
            if (window == null)
                return false;
            var records = Records(window);
            var found = records.FirstOrDefault(r => r.Text == text)
                ?? records.FirstOrDefault(r => string.Equals(r.Text, text, StringComparison.OrdinalIgnoreCase));
            if (found == null)
                return false;
            Click(found.Index, button);
            return true;
        }

        // The typed text goes to the text field that has keyboard focus, as one key event.
        public static void Type(string text)
        {
            var window = s_Focused;
            if (window == null)
                return;
            window.guiState.TypedText = text;
            Pass(window, new Event { type = EventType.KeyDown });
            EndCommand();
        }

        // A key press: KeyDown, then KeyUp.
        public static void Key(KeyCode key, bool ctrl = false, bool shift = false)
        {
            var window = s_Focused;
            if (window == null)
                return;
            Pass(window, new Event { type = EventType.KeyDown, keyCode = key, control = ctrl, shift = shift });
            if (window.isOpen)
                Pass(window, new Event { type = EventType.KeyUp, keyCode = key, control = ctrl, shift = shift });
            EndCommand();
        }

        // Picks from the open context menu, or else from the open popup of the focused window.
        public static bool Choose(int index)
        {
            if (OpenMenu != null)
            {
                var items = OpenMenu.items.Where(i => !i.separator).ToList();
                if (index < 0 || index >= items.Count)
                    return false;
                var item = items[index];
                OpenMenu = null;
                if (item.func != null)
                {
                    try
                    {
                        item.func();
                    }
                    catch (ExitGUIException)
                    {
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
                EndCommand();
                return true;
            }
            var window = s_Focused;
            if (window == null || window.guiState.OpenPopup < 0)
                return false;
            var popup = window.guiState.LastRecords.FirstOrDefault(r => r.Index == window.guiState.OpenPopup);
            if (popup == null || popup.Options == null || index < 0 || index >= popup.Options.Length)
                return false;
            window.guiState.PendingPopupIndex = window.guiState.OpenPopup;
            window.guiState.PendingPopupValue = index;
            window.guiState.OpenPopup = -1;
            // The chosen value is taken in this pass; the repaint after it shows its effect.
            Pass(window, new Event { type = EventType.Layout });
            EndCommand();
            return true;
        }

        public static bool Choose(string text)
        {
            if (OpenMenu != null)
            {
                var items = OpenMenu.items.Where(i => !i.separator).ToList();
                int i = items.FindIndex(it => it.text == text);
                if (i < 0)
                    i = items.FindIndex(it => it.text.Split('/').Last() == text);
                return i >= 0 && Choose(i);
            }
            var window = s_Focused;
            if (window == null || window.guiState.OpenPopup < 0)
                return false;
            var popup = window.guiState.LastRecords.FirstOrDefault(r => r.Index == window.guiState.OpenPopup);
            return popup != null && popup.Options != null && Choose(Array.IndexOf(popup.Options, text));
        }

        // Control N of the focused window starts a drag (MouseDown, MouseDrag); the drag is then
        // updated and dropped over control M of the window at windowIndex (M < 0: its centre);
        // focus stays where it was. A press that starts no drag moves within its own window to
        // control M and is let go there.
        public static void Drag(int controlIndex, int windowIndex, int targetControlIndex)
        {
            var source = s_Focused;
            if (source == null)
                return;
            var records = Records(source);
            var target = s_Windows[windowIndex];
            Vector2 from = VisibleCentre(records, controlIndex);
            Vector2 within = target == source && targetControlIndex >= 0 && targetControlIndex < records.Count
                ? VisibleCentre(records, targetControlIndex) : from;

            DragAndDrop.PrepareStartDrag();
            Pass(source, new Event { type = EventType.MouseDown, mousePosition = from });
            Pass(source, new Event { type = EventType.MouseDrag, mousePosition = from });
            if (!DragAndDrop.dragging)
            {
                // No drag was started: the mouse moves on within the window and is let go.
                Pass(source, new Event { type = EventType.MouseDrag, mousePosition = within, delta = within - from });
                Pass(source, new Event { type = EventType.MouseUp, mousePosition = within });
                EndCommand();
                return;
            }

            DropOn(target, targetControlIndex);
        }

        // The drag in progress goes over control M of the target window (M < 0: its centre) and is
        // dropped there; only a drag that the window accepted is dropped.
        static void DropOn(EditorWindow target, int targetControlIndex)
        {
            var targetRecords = Records(target);
            Vector2 to = targetControlIndex >= 0 && targetControlIndex < targetRecords.Count
                ? VisibleCentre(targetRecords, targetControlIndex)
                : new Vector2(target.position.width / 2, target.position.height / 2);
            DragAndDrop.visualMode = DragAndDropVisualMode.None;
            Pass(target, new Event { type = EventType.DragUpdated, mousePosition = to });
            if (DragAndDrop.visualMode != DragAndDropVisualMode.None)
                Pass(target, new Event { type = EventType.DragPerform, mousePosition = to });
            DragAndDrop.EndDrag();
            EndCommand();
        }

        // An asset dragged from the Project window by its path, dropped over control M of the window
        // at windowIndex (M < 0: its centre).
        public static void DragAsset(string assetPath, int windowIndex, int targetControlIndex)
        {
            DragAndDrop.PrepareStartDrag();
            DragAndDrop.objectReferences = new UnityEngine.Object[] { AssetDatabase.LoadMainAssetAtPath(assetPath) };
            DragAndDrop.StartDrag(assetPath);
            DropOn(s_Windows[windowIndex], targetControlIndex);
        }

        // An asset path (its [CustomEditor] opens in the Inspector window) or a scene GameObject.
        public static bool Select(string nameOrAssetPath)
        {
            UnityEngine.Object selected = null;
            if (File.Exists(AssetDatabase.FullPath(nameOrAssetPath)))
                selected = AssetDatabase.LoadMainAssetAtPath(nameOrAssetPath);
            if (selected != null)
            {
                Selection.activeObject = selected;
                Inspect(selected);
            }
            else
            {
                var go = Scene.Objects.FirstOrDefault(o => o != null && o.name == nameOrAssetPath);
                if (go == null)
                    return false;
                Selection.activeGameObject = go;
            }
            foreach (var window in s_Windows.ToList())
                if (window.isOpen)
                    Send(window, "OnSelectionChange");
            EndCommand();
            return true;
        }

        static void Inspect(UnityEngine.Object target)
        {
            Type editorType = null;
            for (Type t = target.GetType(); t != null && editorType == null; t = t.BaseType)
                s_CustomEditors.TryGetValue(t, out editorType);
            Editor editor = null;
            if (editorType != null)
            {
                editor = (Editor)ScriptableObject.CreateInstance(editorType);
                editor.target = target;
            }
            if (s_Inspector == null)
            {
                s_Inspector = ScriptableObject.CreateInstance<InspectorWindow>();
                s_Inspector.titleContent = new GUIContent("Inspector");
            }
            if (s_Inspector.editor != null)
                UnityEngine.Object.DestroyImmediate(s_Inspector.editor);
            s_Inspector.editor = editor;
            s_Inspector.guiState = new GUIState();
            Open(s_Inspector);
            FocusWindow(s_Inspector);
        }

        // The Game view: OnGUI of every enabled MonoBehaviour of the scene, in one pass.
        public static List<ControlRecord> Game()
        {
            Action onGUI = () =>
            {
                foreach (var go in Scene.Objects.ToList())
                {
                    foreach (var mb in Components(go).OfType<MonoBehaviour>().ToList())
                    {
                        var call = Message(mb, "OnGUI");
                        if (call == null)
                            continue;
                        try
                        {
                            call();
                        }
                        catch (ExitGUIException)
                        {
                            throw;
                        }
                        catch (Exception e)
                        {
                            Debug.LogException(e);
                        }
                    }
                }
            };
            EditorGUI.ResetChangeChecks();
            IMGUI.RunPass(s_GameState, new Event { type = EventType.Layout }, GameViewSize, onGUI);
            EditorGUI.ResetChangeChecks();
            var records = IMGUI.RunPass(s_GameState, new Event { type = EventType.Repaint }, GameViewSize, onGUI);
            UpdateAll();
            return records;
        }

        // The components of a scene object, in the order they were added.
        internal static IEnumerable<Component> Components(GameObject go)
        {
            return go.m_Components;
        }

        // After a command the focused window is drawn again, so its records show what it shows
        // now (as Unity repaints after input); then every window gets its Update.
        static void EndCommand()
        {
            if (s_Focused != null)
                Pass(s_Focused, new Event { type = EventType.Repaint });
            UpdateAll();
        }

        // One Update of every open window.
        public static void UpdateAll()
        {
            foreach (var window in s_Windows.ToList())
                if (window.isOpen)
                    Send(window, "Update");
        }

        // ---- modal calls ----

        internal static string Ask(string kind, string title, string message)
        {
            return Responder == null ? "" : (Responder(kind, title, message) ?? "");
        }
    }

    // The Inspector: draws the [CustomEditor] of the selected asset.
    internal class InspectorWindow : EditorWindow
    {
        internal Editor editor;

        void OnGUI()
        {
            if (editor != null)
                editor.OnInspectorGUI();
        }
    }
}
