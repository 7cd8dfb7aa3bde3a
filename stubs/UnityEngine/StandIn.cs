// Stand-in for Unity's UnityEngine API: the engine behind it (IMGUI passes, scene, loaded objects,
// asset files, messages), written for this project; not Unity's code. The seam with the editor
// stand-in is stubs/STANDIN-CONTRACT.md.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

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
        public Rect Visible;              // the part of Rect inside the window and its clips (scroll views, areas, groups)
        public string[] Options;

        // Whether any of it shows, so that the mouse can reach it.
        public bool InSight => Visible.width > 0 && Visible.height > 0;
    }

    public class GUIState
    {
        public int KeyboardControl = -1;
        public string TypedText;
        public int OpenPopup = -1;
        public int PendingPopupIndex = -1;
        public int PendingPopupValue;
        public int HotControl = -1;       // Index of the control that took the MouseDown
        public List<ControlRecord> LastRecords = new List<ControlRecord>();

        // Per layout group, area and scroll view (by its order in the pass): what it measured in
        // the last pass, so a group can split its space; and the positions scroll views were moved to.
        internal Dictionary<int, IMGUI.Measure> Measures = new Dictionary<int, IMGUI.Measure>();
        internal Dictionary<int, Vector2> Scrolled = new Dictionary<int, Vector2>();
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
        // not in the scene; .guiskin: a GUISkin (WriteSkin). Other kinds: null.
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
                    JsonConvert.PopulateObject(File.ReadAllText(file), skin, SkinSettings);
                    return skin;
            }
            return null;
        }

        // A .guiskin file is the skin as JSON: its styles with every member of GUIStyle, a texture
        // or font as the "Assets/..." path of its file; a member left out keeps its default.
        public static void WriteSkin(GUISkin skin, string fullPath) =>
            File.WriteAllText(fullPath, JsonConvert.SerializeObject(skin, SkinSettings));

        static readonly JsonSerializerSettings SkinSettings = new JsonSerializerSettings
        {
            ContractResolver = new SkinMembers(),
            Converters = { new AssetReference() },
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            Formatting = Formatting.Indented,
        };

        // Structs (Color, Vector2) by their fields, the skin's classes by their settable properties.
        sealed class SkinMembers : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type type) => type.IsValueType
                ? type.GetFields(BindingFlags.Instance | BindingFlags.Public).Cast<MemberInfo>().ToList()
                : type.GetProperties(BindingFlags.Instance | BindingFlags.Public)
                    .Where(p => p.CanRead && p.CanWrite && p.DeclaringType != typeof(Object)).Cast<MemberInfo>().ToList();
        }

        sealed class AssetReference : JsonConverter
        {
            public override bool CanConvert(Type type) => typeof(Object).IsAssignableFrom(type) && type != typeof(GUISkin);

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) =>
                writer.WriteValue(((Object)value)?.StandInAssetPath);

            public override object ReadJson(JsonReader reader, Type type, object existing, JsonSerializer serializer) =>
                reader.Value is string path ? Load(Path.Combine(Path.GetDirectoryName(Application.dataPath), path)) : null;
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
        // What a layout group measured of its children in a pass, for the next pass: along a
        // horizontal group the least width they need and how many take a share of what is left;
        // down a vertical group the heights of the children that do not stretch, and how many
        // stretch (scroll views and groups without a Height option that expand or hold one that
        // stretches) to share the rest.
        internal sealed class Measure
        {
            public float MinWidth;
            public int Flexible;
            public float FixedHeight;
            public int Stretchy;
        }

        sealed class Group
        {
            public Rect Rect;          // local to the clip it is in; height is what is available
            public bool Horizontal;
            public float Cursor;       // length used along the group's direction
            public float Cross;        // largest size across it
            public float Extra;        // horizontal: width a child without a Width option gets beyond its least width
            public int Id;
            public Measure Measured = new Measure();   // in this pass
            public float? Height;      // Height option
            public bool HasWidth;      // Width option
            public bool Stretchy;      // takes a share of the height its vertical group has left
            public ControlRecord Record;
            public Rect OuterLastRect;  // area or scroll view: the last rect outside it, given back at its end
            public Rect View;           // scroll view: its rect, outside it
            public Vector2 Scroll;      // scroll view: its scroll position
        }

        // GUI.BeginGroup, an area or a scroll view.
        sealed class Clip
        {
            public Vector2 Shift;      // of what is inside, from outside
            public Vector2 Mouse;      // the mouse position outside it
            public Rect Visible;       // window coordinates
        }

        sealed class Pass
        {
            public GUIState State;
            public List<ControlRecord> Records = new List<ControlRecord>();
            public List<Group> Groups = new List<Group>();
            public List<Clip> Clips = new List<Clip>();
            public Rect Window;
            public Vector2 Offset;
            public Rect LastRect;
            public int NextGroupId;
        }

        struct LayoutOptions
        {
            public float? Width;
            public float? Height;
            public bool ExpandHeight;
        }

        const float DefaultShare = 100f;
        const float MinFlexibleWidth = 50f;
        const float DefaultScrollHeight = 200f;
        const float ScrollWheelPixels = 20f;
        static readonly Vector2 FarAway = new Vector2(-100000, -100000);

        static Pass s_Pass = NewPass(new GUIState(), new Vector2(800, 600));

        public static GUIState State => s_Pass.State;
        public static List<ControlRecord> Records => s_Pass.Records;
        internal static Rect LastRect => s_Pass.LastRect;

        static Pass NewPass(GUIState state, Vector2 size)
        {
            var pass = new Pass { State = state, Window = new Rect(0, 0, size.x, size.y) };
            pass.Groups.Add(new Group { Rect = pass.Window, Id = -1 });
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
                if (e != null && s_Pass.Clips.Count > 0) e.mousePosition = s_Pass.Clips[0].Mouse;
                // The mouse is let go: no control holds it any more.
                if (e?.rawType == EventType.MouseUp) state.HotControl = -1;
                state.Measures[-1] = s_Pass.Groups[0].Measured;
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
                if (option.type == GUILayoutOption.Type.ExpandHeight) o.ExpandHeight = option.value != 0;
            }
            return o;
        }

        // minWidth: the least width of a child without a Width option.
        static Rect NextRect(Group g, float? width, float height, float minWidth)
        {
            float w = width ?? (g.Horizontal ? minWidth + g.Extra : g.Rect.width);
            return g.Horizontal
                ? new Rect(g.Rect.x + g.Cursor, g.Rect.y, w, height)
                : new Rect(g.Rect.x, g.Rect.y + g.Cursor, w, height);
        }

        static void Advance(Group g, Rect r, bool hasWidth, float minWidth, bool stretchy = false)
        {
            Measure m = g.Measured;
            float least = hasWidth ? r.width : minWidth;
            if (g.Horizontal)
            {
                g.Cursor += r.width;
                g.Cross = Math.Max(g.Cross, r.height);
                m.MinWidth += least;
                if (!hasWidth) m.Flexible++;
                if (stretchy) m.Stretchy++;
            }
            else
            {
                g.Cursor += r.height;
                g.Cross = Math.Max(g.Cross, r.width);
                m.MinWidth = Math.Max(m.MinWidth, least);
                if (stretchy) m.Stretchy++; else m.FixedHeight += r.height;
            }
        }

        static float Remaining(Group g) => g.Horizontal ? g.Rect.height : Math.Max(0, g.Rect.height - g.Cursor);

        static Rect Place(float? width, float height, bool hasWidth)
        {
            Group g = Current;
            Rect r = NextRect(g, width, height, MinFlexibleWidth);
            Advance(g, r, hasWidth, MinFlexibleWidth);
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

        // A scroll view without a Height option stretches.
        internal static Rect GetScrollViewRect(GUILayoutOption[] options)
        {
            LayoutOptions o = Read(options);
            Group g = Current;
            Rect r = NextRect(g, o.Width, o.Height ?? StretchHeight(g), MinFlexibleWidth);
            Advance(g, r, o.Width != null, MinFlexibleWidth, o.Height == null);
            return s_Pass.LastRect = r;
        }

        // The height of a child that stretches: down a vertical group, its share of what the
        // group's other children leave (as measured in the last pass); else, and the first time,
        // what is left of the group.
        static float StretchHeight(Group g)
        {
            if (!g.Horizontal && State.Measures.TryGetValue(g.Id, out Measure m) && m.Stretchy > 0)
                return Math.Max(0, (g.Rect.height - m.FixedHeight) / m.Stretchy);
            float left = Remaining(g);
            return left > 0 ? left : DefaultScrollHeight;
        }

        public static void BeginLayoutGroup(bool horizontal, GUILayoutOption[] options)
        {
            LayoutOptions o = Read(options);
            Group parent = Current;
            int id = s_Pass.NextGroupId++;
            State.Measures.TryGetValue(id, out Measure last);
            float least = last != null ? Math.Max(last.MinWidth, MinFlexibleWidth) : MinFlexibleWidth;
            bool stretchy = o.Height == null && (o.ExpandHeight || last?.Stretchy > 0);
            Rect r = NextRect(parent, o.Width, o.Height ?? (stretchy ? StretchHeight(parent) : Remaining(parent)), least);
            var g = new Group { Rect = r, Horizontal = horizontal, Id = id, Height = stretchy ? r.height : o.Height, HasWidth = o.Width != null, Stretchy = stretchy };
            if (horizontal)
                g.Extra = last != null && last.Flexible > 0
                    ? Math.Max(0, (r.width - last.MinWidth) / last.Flexible)
                    : DefaultShare - MinFlexibleWidth;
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
            State.Measures[g.Id] = g.Measured;
            var r = new Rect(g.Rect.x, g.Rect.y, g.Rect.width, g.Height ?? (g.Horizontal ? g.Cross : g.Cursor));
            if (g.Record != null) SetRect(g.Record, r);
            // It stretches also when a child of it was found to stretch in this pass.
            Advance(Current, r, g.HasWidth, Math.Max(g.Measured.MinWidth, MinFlexibleWidth), g.Stretchy || (g.Height == null && g.Measured.Stretchy > 0));
            s_Pass.LastRect = r;
        }

        public static void BeginArea(Rect rect)
        {
            BeginClipped(rect, rect.position);
        }

        public static void EndArea()
        {
            Group g = Current;
            State.Measures[g.Id] = g.Measured;
            s_Pass.LastRect = g.OuterLastRect;
            s_Pass.Groups.RemoveAt(s_Pass.Groups.Count - 1);
            PopClip();
        }

        // The content of a scroll view is shifted by the scroll position. A ScrollWheel event
        // over the view in the last pass moved it: the new position is returned here, as Unity
        // does on the next pass.
        public static Vector2 BeginScroll(Rect rect, Vector2 scroll)
        {
            if (State.Scrolled.Remove(s_Pass.NextGroupId, out Vector2 moved)) scroll = moved;
            BeginClipped(rect, rect.position - scroll);
            Current.View = rect;
            Current.Scroll = scroll;
            return scroll;
        }

        static void BeginClipped(Rect rect, Vector2 shift)
        {
            PushClip(rect, shift);
            s_Pass.Groups.Add(new Group { Rect = new Rect(0, 0, rect.width, rect.height), Id = s_Pass.NextGroupId++, OuterLastRect = s_Pass.LastRect });
        }

        // A ScrollWheel event over the view (not taken by a view inside it) scrolls it by 20 pixels
        // a unit of the wheel's delta, kept within its content.
        public static void EndScroll()
        {
            Group content = Current;
            EndArea();
            Event e = Event.current;
            if (e == null || e.type != EventType.ScrollWheel || !Hit(content.View)) return;
            float maxX = Math.Max(0, content.Cross - content.View.width);
            float maxY = Math.Max(0, content.Cursor - content.View.height);
            State.Scrolled[content.Id] = new Vector2(
                Mathf.Clamp(content.Scroll.x + e.delta.x * ScrollWheelPixels, 0, maxX),
                Mathf.Clamp(content.Scroll.y + e.delta.y * ScrollWheelPixels, 0, maxY));
            e.Use();
        }

        // GUI.BeginGroup, areas and scroll views: what is inside is drawn, and sees the mouse,
        // relative to the shifted corner, and is visible only within rect; a mouse outside what
        // is visible is far away for what is inside.
        internal static void PushClip(Rect rect, Vector2 shift)
        {
            Event e = Event.current;
            bool mouseInside = Hit(rect);
            s_Pass.Clips.Add(new Clip { Shift = shift, Mouse = e?.mousePosition ?? default, Visible = Intersect(Visible, ToWindow(rect)) });
            s_Pass.Offset += shift;
            if (e != null) e.mousePosition = mouseInside ? e.mousePosition - shift : FarAway;
        }

        internal static void PopClip()
        {
            Clip clip = s_Pass.Clips[s_Pass.Clips.Count - 1];
            s_Pass.Clips.RemoveAt(s_Pass.Clips.Count - 1);
            s_Pass.Offset -= clip.Shift;
            if (Event.current != null) Event.current.mousePosition = clip.Mouse;
        }

        static Rect Visible => s_Pass.Clips.Count > 0 ? s_Pass.Clips[s_Pass.Clips.Count - 1].Visible : s_Pass.Window;

        static Rect ToWindow(Rect r) => new Rect(r.x + s_Pass.Offset.x, r.y + s_Pass.Offset.y, r.width, r.height);

        static Rect Intersect(Rect a, Rect b)
        {
            float x = Math.Max(a.x, b.x), y = Math.Max(a.y, b.y);
            return new Rect(x, y, Math.Max(0, Math.Min(a.xMax, b.xMax) - x), Math.Max(0, Math.Min(a.yMax, b.yMax) - y));
        }

        // ---- controls ----

        public static ControlRecord Record(string kind, Rect rect, string text, object value, GUIStyle style)
        {
            var record = new ControlRecord { Index = Records.Count, Kind = kind, Text = text, Value = value, Style = style?.name };
            SetRect(record, rect);
            Records.Add(record);
            return record;
        }

        static void SetRect(ControlRecord record, Rect rect)
        {
            record.Rect = ToWindow(rect);
            record.Visible = Intersect(record.Rect, Visible);
        }

        // Whether the mouse is over the visible part of rect.
        static bool Hit(Rect rect)
        {
            Event e = Event.current;
            return e != null && rect.Contains(e.mousePosition) && Visible.Contains(e.mousePosition + s_Pass.Offset);
        }

        // The current event when it is of that type and the mouse is over rect; else null.
        static Event MouseIn(Rect rect, EventType type)
        {
            Event e = Event.current;
            return e != null && e.type == type && Hit(rect) ? e : null;
        }

        // As Unity's buttons and toggles: a MouseDown over the control makes it the hot control;
        // only the hot control takes the MouseUp, which presses it when the mouse is still over it.
        static bool Pressed(ControlRecord record, Rect rect)
        {
            Event down = MouseIn(rect, EventType.MouseDown);
            if (down != null)
            {
                State.HotControl = record.Index;
                down.Use();
                return false;
            }
            Event e = Event.current;
            if (e == null || e.type != EventType.MouseUp || State.HotControl != record.Index) return false;
            State.HotControl = -1;
            bool inside = Hit(rect);
            e.Use();
            if (inside) GUI.changed = true;
            return inside;
        }

        public static bool Button(string kind, Rect rect, string text, GUIStyle style) =>
            Pressed(Record(kind, rect, text, null, style), rect);

        public static bool Toggle(string kind, Rect rect, string text, bool value, GUIStyle style)
        {
            ControlRecord record = Record(kind, rect, text, value, style);
            if (!Pressed(record, rect)) return value;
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
