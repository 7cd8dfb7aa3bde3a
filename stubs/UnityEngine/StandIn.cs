// Stand-in for Unity's UnityEngine API: the engine behind it (IMGUI passes, scene, loaded objects,
// asset files, messages), written for this project; not Unity's code. The seam with the editor
// stand-in is stubs/STANDIN-CONTRACT.md.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.StandIn
{
    public class ControlRecord
    {
        public int Index;
        public string Kind;
        public string Text;
        public object Value;
        public string Style;
        public Rect Rect;
        public string[] Options;
    }

    public class GUIState
    {
        public int KeyboardControl = -1;
        public string TypedText;
        public int OpenPopup = -1;
        public int PendingPopupIndex = -1;
        public int PendingPopupValue;
        public List<ControlRecord> LastRecords = new List<ControlRecord>();

        // Per layout group (by its order in the pass): the widths asked for and the number of
        // children without one, measured in the last pass, so a horizontal group can split its width.
        internal Dictionary<int, (float fixedWidth, int flexible)> Measures = new Dictionary<int, (float, int)>();
    }

    /// <summary>The scene: GameObjects made with new GameObject() (and Instantiate copies).</summary>
    public static class Scene
    {
        public static List<GameObject> Objects { get; } = new List<GameObject>();

        // Destroys every scene object (its MonoBehaviours get OnDestroy) and empties the scene.
        public static void Reset()
        {
            foreach (GameObject go in Objects.ToArray()) Object.DestroyImmediate(go);
            Objects.Clear();
        }
    }

    /// <summary>Every UnityEngine.Object made and not destroyed (Resources.FindObjectsOfTypeAll).</summary>
    public static class Loaded
    {
        public static List<Object> Objects { get; } = new List<Object>();
    }

    /// <summary>Unity's messages (Awake, OnEnable, OnGUI...): a method of that name without
    /// parameters, public or not, found on the object's class or its bases.</summary>
    public static class Messages
    {
        // Returns whether the object has the method. An exception inside it is printed as Unity's
        // console would, except ExitGUIException, which goes on to the running IMGUI pass.
        public static bool Send(object target, string method)
        {
            if (target == null) return false;
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m == null) continue;
                try { m.Invoke(target, null); }
                catch (TargetInvocationException e) when (e.InnerException is ExitGUIException) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
                return true;
            }
            return false;
        }
    }

    /// <summary>Asset files under Application.dataPath, loaded once per path.</summary>
    public static class AssetFiles
    {
        static readonly Dictionary<string, Object> Cache = new Dictionary<string, Object>();

        // Image (.png/.jpg/.psd/.tga): a blank Texture2D; .prefab: a GameObject with a RectTransform,
        // not in the scene; .guiskin: a GUISkin with one custom style a line. Other kinds: null.
        // The object's name is the file name without extension, StandInAssetPath its "Assets/..." path.
        public static Object Load(string fullPath)
        {
            string key = Path.GetFullPath(fullPath);
            if (Cache.TryGetValue(key, out Object known) && known != null) return known;
            if (!File.Exists(key)) return null;
            Object asset = Read(key);
            if (asset == null) return null;
            asset.name = Path.GetFileNameWithoutExtension(key);
            Remember(key, asset);
            return asset;
        }

        // Makes obj the asset of that file (e.g. after the editor saved it there).
        public static void Remember(string fullPath, Object obj)
        {
            string key = Path.GetFullPath(fullPath);
            obj.StandInAssetPath = ToAssetPath(key);
            Cache[key] = obj;
        }

        public static void Reset() => Cache.Clear();

        // "<project>/Assets/a/b.png" -> "Assets/a/b.png".
        public static string ToAssetPath(string fullPath)
        {
            string full = Path.GetFullPath(fullPath).Replace('\\', '/');
            string assets = Path.GetFullPath(Application.dataPath).Replace('\\', '/').TrimEnd('/');
            return full.StartsWith(assets + "/") ? "Assets" + full.Substring(assets.Length) : full;
        }

        static Object Read(string file)
        {
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".png": case ".jpg": case ".jpeg": case ".psd": case ".tga":
                    (int w, int h) = PngSize(file);
                    return new Texture2D(w, h);
                case ".prefab":
                    var go = new GameObject(false);
                    go.UseRectTransform();
                    return go;
                case ".guiskin":
                    var skin = ScriptableObject.CreateInstance<GUISkin>();
                    var styles = new List<GUIStyle>();
                    foreach (string line in File.ReadAllLines(file))
                        if (line.Trim().Length > 0) styles.Add(new GUIStyle { name = line.Trim() });
                    skin.customStyles = styles.ToArray();
                    return skin;
            }
            return null;
        }

        // Width and height from a PNG header; 1x1 for anything else.
        static (int, int) PngSize(string file)
        {
            byte[] head = new byte[24];
            using (FileStream s = File.OpenRead(file)) if (s.Read(head, 0, 24) < 24 || head[1] != 'P' || head[2] != 'N' || head[3] != 'G') return (1, 1);
            return (BigEndian(head, 16), BigEndian(head, 20));
        }

        static int BigEndian(byte[] b, int i) => (b[i] << 24) | (b[i + 1] << 16) | (b[i + 2] << 8) | b[i + 3];
    }

    public static class IMGUI
    {
        sealed class Group
        {
            public Rect Rect;          // local to the clip it is in; height is what is available
            public bool Horizontal;
            public float Cursor;       // length used along the group's direction
            public float Cross;        // largest size across it
            public float Share;        // width of a child without a Width option (horizontal)
            public int Id;
            public float FixedWidth;   // measured in this pass
            public int Flexible;
            public float? Height;      // Height option
            public bool HasWidth;      // Width option
            public ControlRecord Record;
            public Rect OuterLastRect;  // area or scroll view: the last rect outside it, given back at its end
        }

        sealed class Pass
        {
            public GUIState State;
            public List<ControlRecord> Records = new List<ControlRecord>();
            public List<Group> Groups = new List<Group>();
            public List<Vector2> Clips = new List<Vector2>();
            public Vector2 Offset;
            public Rect LastRect;
            public int NextGroupId;
        }

        struct LayoutOptions
        {
            public float? Width;
            public float? Height;
        }

        const float DefaultShare = 100f;
        const float DefaultScrollHeight = 200f;

        static Pass s_Pass = NewPass(new GUIState(), new Vector2(800, 600));

        public static GUIState State => s_Pass.State;
        public static List<ControlRecord> Records => s_Pass.Records;
        internal static Rect LastRect => s_Pass.LastRect;

        static Pass NewPass(GUIState state, Vector2 size)
        {
            var pass = new Pass { State = state };
            pass.Groups.Add(new Group { Rect = new Rect(0, 0, size.x, size.y), Id = -1 });
            return pass;
        }

        public static List<ControlRecord> RunPass(GUIState state, Event e, Vector2 size, Action onGUI)
        {
            Pass saved = s_Pass;
            Event savedEvent = Event.current;
            s_Pass = NewPass(state, size);
            Event.current = e;
            GUI.changed = false;
            GUI.backgroundColor = GUI.contentColor = Color.white;
            GUI.skin = null;
            try { onGUI(); }
            catch (Exception ex)
            {
                while (ex is TargetInvocationException && ex.InnerException != null) ex = ex.InnerException;
                if (!(ex is ExitGUIException)) Debug.LogException(ex);
            }
            finally
            {
                if (e != null) e.mousePosition += s_Pass.Offset;
                state.LastRecords = s_Pass.Records;
                s_Pass = saved;
                Event.current = savedEvent;
            }
            return state.LastRecords;
        }

        // ---- layout ----

        static Group Current => s_Pass.Groups[s_Pass.Groups.Count - 1];

        static LayoutOptions Read(GUILayoutOption[] options)
        {
            var o = new LayoutOptions();
            if (options == null) return o;
            foreach (GUILayoutOption option in options)
            {
                if (option.type == GUILayoutOption.Type.Width) o.Width = option.value;
                if (option.type == GUILayoutOption.Type.Height) o.Height = option.value;
            }
            return o;
        }

        static Rect NextRect(Group g, float? width, float height)
        {
            float w = width ?? (g.Horizontal ? g.Share : g.Rect.width);
            return g.Horizontal
                ? new Rect(g.Rect.x + g.Cursor, g.Rect.y, w, height)
                : new Rect(g.Rect.x, g.Rect.y + g.Cursor, w, height);
        }

        static void Advance(Group g, Rect r, bool hasWidth)
        {
            if (g.Horizontal)
            {
                g.Cursor += r.width;
                g.Cross = Math.Max(g.Cross, r.height);
                if (hasWidth) g.FixedWidth += r.width; else g.Flexible++;
            }
            else
            {
                g.Cursor += r.height;
                g.Cross = Math.Max(g.Cross, r.width);
            }
        }

        static float Remaining(Group g) => g.Horizontal ? g.Rect.height : Math.Max(0, g.Rect.height - g.Cursor);

        static Rect Place(float? width, float height, bool hasWidth)
        {
            Group g = Current;
            Rect r = NextRect(g, width, height);
            Advance(g, r, hasWidth);
            return s_Pass.LastRect = r;
        }

        public static Rect GetLayoutRect(GUILayoutOption[] options, float defaultHeight = 18f)
        {
            LayoutOptions o = Read(options);
            return Place(o.Width, o.Height ?? defaultHeight, o.Width != null);
        }

        internal static void Space(float pixels)
        {
            if (Current.Horizontal) Place(pixels, 0, true);
            else Place(null, pixels, true);
        }

        internal static void FlexibleSpace()
        {
            if (Current.Horizontal) Place(null, 0, false);
            else Place(null, 0, true);
        }

        // Height of a scroll view without a Height option: what is left of its group.
        internal static float ScrollHeight()
        {
            float left = Remaining(Current);
            return left > 0 ? left : DefaultScrollHeight;
        }

        public static void BeginLayoutGroup(bool horizontal, GUILayoutOption[] options)
        {
            LayoutOptions o = Read(options);
            Group parent = Current;
            Rect r = NextRect(parent, o.Width, o.Height ?? Remaining(parent));
            var g = new Group { Rect = r, Horizontal = horizontal, Id = s_Pass.NextGroupId++, Height = o.Height, HasWidth = o.Width != null };
            if (horizontal)
                g.Share = State.Measures.TryGetValue(g.Id, out var m) && m.flexible > 0
                    ? Math.Max(0, (r.width - m.fixedWidth) / m.flexible)
                    : DefaultShare;
            s_Pass.Groups.Add(g);
        }

        // A group that shows text (GUILayout.BeginVertical(text, style)) gets its record's rect at its end.
        internal static void BeginLayoutGroup(bool horizontal, GUILayoutOption[] options, string text, GUIStyle style)
        {
            BeginLayoutGroup(horizontal, options);
            Current.Record = Record(horizontal ? "BeginHorizontal" : "BeginVertical", Current.Rect, text, null, style);
        }

        public static void EndLayoutGroup()
        {
            Group g = Current;
            s_Pass.Groups.RemoveAt(s_Pass.Groups.Count - 1);
            State.Measures[g.Id] = (g.FixedWidth, g.Flexible);
            var r = new Rect(g.Rect.x, g.Rect.y, g.Rect.width, g.Height ?? (g.Horizontal ? g.Cross : g.Cursor));
            if (g.Record != null) g.Record.Rect = ToWindow(r);
            Advance(Current, r, g.HasWidth);
            s_Pass.LastRect = r;
        }

        public static void BeginArea(Rect rect)
        {
            BeginClipped(rect, rect.position);
        }

        public static void EndArea()
        {
            s_Pass.LastRect = Current.OuterLastRect;
            s_Pass.Groups.RemoveAt(s_Pass.Groups.Count - 1);
            PopClip();
        }

        // The content of a scroll view is shifted by the scroll position.
        public static void BeginScroll(Rect rect, Vector2 scroll)
        {
            BeginClipped(rect, rect.position - scroll);
        }

        static void BeginClipped(Rect rect, Vector2 shift)
        {
            PushClip(shift);
            s_Pass.Groups.Add(new Group { Rect = new Rect(0, 0, rect.width, rect.height), Id = -1, OuterLastRect = s_Pass.LastRect });
        }

        public static void EndScroll() => EndArea();

        // GUI.BeginGroup: what is inside is drawn, and sees the mouse, relative to the group's corner.
        internal static void PushClip(Vector2 shift)
        {
            s_Pass.Clips.Add(shift);
            s_Pass.Offset += shift;
            if (Event.current != null) Event.current.mousePosition -= shift;
        }

        internal static void PopClip()
        {
            Vector2 shift = s_Pass.Clips[s_Pass.Clips.Count - 1];
            s_Pass.Clips.RemoveAt(s_Pass.Clips.Count - 1);
            s_Pass.Offset -= shift;
            if (Event.current != null) Event.current.mousePosition += shift;
        }

        static Rect ToWindow(Rect r) => new Rect(r.x + s_Pass.Offset.x, r.y + s_Pass.Offset.y, r.width, r.height);

        // ---- controls ----

        public static ControlRecord Record(string kind, Rect rect, string text, object value, GUIStyle style)
        {
            var record = new ControlRecord { Index = Records.Count, Kind = kind, Text = text, Value = value, Style = style?.name, Rect = ToWindow(rect) };
            Records.Add(record);
            return record;
        }

        // The current event when it is of that type and the mouse is inside rect; else null.
        static Event MouseIn(Rect rect, EventType type)
        {
            Event e = Event.current;
            return e != null && e.type == type && rect.Contains(e.mousePosition) ? e : null;
        }

        public static bool Button(string kind, Rect rect, string text, GUIStyle style)
        {
            Record(kind, rect, text, null, style);
            MouseIn(rect, EventType.MouseDown)?.Use();
            Event up = MouseIn(rect, EventType.MouseUp);
            if (up == null) return false;
            up.Use();
            GUI.changed = true;
            return true;
        }

        public static bool Toggle(string kind, Rect rect, string text, bool value, GUIStyle style)
        {
            ControlRecord record = Record(kind, rect, text, value, style);
            MouseIn(rect, EventType.MouseDown)?.Use();
            Event up = MouseIn(rect, EventType.MouseUp);
            if (up == null) return value;
            up.Use();
            GUI.changed = true;
            record.Value = !value;
            return !value;
        }

        public static string TextField(string kind, Rect rect, string label, string value, GUIStyle style) =>
            Field(kind, rect, label, value, style, typed => typed);

        public static int Popup(string kind, Rect rect, string label, int selected, string[] options, GUIStyle style)
        {
            ControlRecord record = Record(kind, rect, label, selected, style);
            record.Options = options;
            Event down = MouseIn(rect, EventType.MouseDown);
            if (down != null)
            {
                State.OpenPopup = record.Index;
                down.Use();
            }
            if (State.PendingPopupIndex != record.Index) return selected;
            State.PendingPopupIndex = -1;
            if (State.PendingPopupValue != selected) GUI.changed = true;
            record.Value = State.PendingPopupValue;
            return State.PendingPopupValue;
        }

        public static T Field<T>(string kind, Rect rect, string label, T value, GUIStyle style, Func<string, T> parse)
        {
            ControlRecord record = Record(kind, rect, label, value, style);
            Event down = MouseIn(rect, EventType.MouseDown);
            if (down != null)
            {
                State.KeyboardControl = record.Index;
                down.Use();
            }
            else if (State.KeyboardControl == record.Index && Event.current?.rawType == EventType.MouseDown)
                State.KeyboardControl = -1;   // a click elsewhere takes the focus away
            if (State.KeyboardControl != record.Index || State.TypedText == null) return value;
            value = parse(State.TypedText);
            State.TypedText = null;
            GUI.changed = true;
            record.Value = value;
            return value;
        }
    }
}
