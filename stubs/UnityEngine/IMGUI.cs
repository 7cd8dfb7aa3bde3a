// Stand-in for Unity's UnityEngine API (IMGUI: Event, GUI, GUILayout, styles), written for this project; not Unity's code.
// Nothing is drawn: each control records itself and answers the current event through
// UnityEngine.StandIn.IMGUI (StandIn.cs). GUI.* controls use the rect they are given, GUILayout.*
// controls take the next rect of plain stacking.
using System;
using System.Globalization;
using UnityEngine.StandIn;

namespace UnityEngine
{
    /// <summary>
    /// Unity's EventType has further members, such as MouseEnterWindow and MouseLeaveWindow, which
    /// this stub leaves out.
    /// </summary>
    public enum EventType
    {
        MouseDown = 0,
        MouseUp = 1,
        MouseMove = 2,
        MouseDrag = 3,
        KeyDown = 4,
        KeyUp = 5,
        ScrollWheel = 6,
        Repaint = 7,
        Layout = 8,
        DragUpdated = 9,
        DragPerform = 10,
        Ignore = 11,
        Used = 12,
        ValidateCommand = 13,
        ExecuteCommand = 14,
        DragExited = 15,
        ContextClick = 16,
    }

    /// <summary>
    /// Only these keys exist, numbered in order from 0; Unity's KeyCode has many more and gives
    /// them other numbers (Backspace is 8 there, 1 here), so a key stored as a number does not
    /// carry over between the two.
    /// </summary>
    public enum KeyCode
    {
        None,
        Backspace, Tab, Return, Escape, Space, Delete,
        UpArrow, DownArrow, RightArrow, LeftArrow,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
    }

    public enum ScaleMode
    {
        StretchToFill,
        ScaleAndCrop,
        ScaleToFit,
    }

    public enum TextAnchor
    {
        UpperLeft, UpperCenter, UpperRight,
        MiddleLeft, MiddleCenter, MiddleRight,
        LowerLeft, LowerCenter, LowerRight,
    }

    public enum FontStyle
    {
        Normal, Bold, Italic, BoldAndItalic,
    }

    public enum TextClipping
    {
        Overflow, Clip,
    }

    public enum ImagePosition
    {
        ImageLeft, ImageAbove, ImageOnly, TextOnly,
    }

    public enum HorizontalWrapMode
    {
        Wrap, Overflow,
    }

    public enum VerticalWrapMode
    {
        Truncate, Overflow,
    }

    public class Event
    {
        private EventType m_Type;
        private EventType m_RawType;

        public static Event current { get; set; }

        // rawType keeps the type the event had before Use().
        public EventType type
        {
            get => m_Type;
            set { m_Type = value; m_RawType = value; }
        }

        public EventType rawType => m_RawType;
        public int button { get; set; }
        public Vector2 mousePosition { get; set; }
        public Vector2 delta { get; set; }
        public KeyCode keyCode { get; set; }
        public bool control { get; set; }
        public bool shift { get; set; }

        /// <summary>
        /// Unity logs a warning when Use is called on a Repaint or Layout event; here any event is
        /// simply marked Used without a word.
        /// </summary>
        public void Use() => m_Type = EventType.Used;

        public override string ToString() => "Event:" + m_Type;
    }

    /// <summary>Thrown by GUIUtility.ExitGUI; the pass that runs OnGUI ends quietly on it.</summary>
    public sealed class ExitGUIException : Exception
    {
    }

    [Serializable]
    public class GUIContent
    {
        [SerializeField] private string m_Text = "";
        [SerializeField] private Texture m_Image;
        [SerializeField] private string m_Tooltip = "";

        public string text { get => m_Text; set => m_Text = value; }
        public Texture image { get => m_Image; set => m_Image = value; }
        public string tooltip { get => m_Tooltip; set => m_Tooltip = value; }

        public GUIContent() { }
        public GUIContent(string text) { this.text = text; }
        public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
        public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
        public GUIContent(Texture image, string tooltip) { this.image = image; this.tooltip = tooltip; }
        public GUIContent(string text, Texture image, string tooltip) { this.text = text; this.image = image; this.tooltip = tooltip; }

        public override string ToString() => text;
    }

    public class RectOffset
    {
        public int left { get; set; }
        public int right { get; set; }
        public int top { get; set; }
        public int bottom { get; set; }

        public RectOffset() { }
        public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }

        internal RectOffset Copy() => new RectOffset(left, right, top, bottom);
    }

    public class GUIStyleState
    {
        public Texture2D background { get; set; }
        public Color textColor { get; set; } = new Color(0, 0, 0, 1);

        internal GUIStyleState Copy() => new GUIStyleState { background = background, textColor = textColor };
    }

    public class GUIStyle
    {
        const float DefaultFontSize = 12f;

        public string name { get; set; } = "";
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public GUIStyleState hover { get; set; } = new GUIStyleState();
        public GUIStyleState active { get; set; } = new GUIStyleState();
        public GUIStyleState focused { get; set; } = new GUIStyleState();
        public GUIStyleState onNormal { get; set; } = new GUIStyleState();
        public GUIStyleState onHover { get; set; } = new GUIStyleState();
        public GUIStyleState onActive { get; set; } = new GUIStyleState();
        public GUIStyleState onFocused { get; set; } = new GUIStyleState();
        public RectOffset border { get; set; } = new RectOffset();
        public RectOffset margin { get; set; } = new RectOffset();
        public RectOffset padding { get; set; } = new RectOffset();
        public RectOffset overflow { get; set; } = new RectOffset();
        public Font font { get; set; }
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; }
        public TextClipping clipping { get; set; }
        public ImagePosition imagePosition { get; set; }
        public Vector2 contentOffset { get; set; }
        public float fixedWidth { get; set; }
        public float fixedHeight { get; set; }
        public bool wordWrap { get; set; }
        public bool richText { get; set; }
        public bool stretchWidth { get; set; }
        public bool stretchHeight { get; set; }

        // No font is measured here: a line is as high as the font size (0 = the default size).
        public float lineHeight => fontSize > 0 ? fontSize : DefaultFontSize;

        public GUIStyle() { }

        public GUIStyle(GUIStyle other)
        {
            if (other == null) return;
            name = other.name;
            normal = other.normal.Copy(); hover = other.hover.Copy(); active = other.active.Copy(); focused = other.focused.Copy();
            onNormal = other.onNormal.Copy(); onHover = other.onHover.Copy(); onActive = other.onActive.Copy(); onFocused = other.onFocused.Copy();
            border = other.border.Copy(); margin = other.margin.Copy(); padding = other.padding.Copy(); overflow = other.overflow.Copy();
            font = other.font; fontSize = other.fontSize; fontStyle = other.fontStyle; alignment = other.alignment;
            clipping = other.clipping; imagePosition = other.imagePosition; contentOffset = other.contentOffset;
            fixedWidth = other.fixedWidth; fixedHeight = other.fixedHeight; wordWrap = other.wordWrap;
            richText = other.richText; stretchWidth = other.stretchWidth; stretchHeight = other.stretchHeight;
        }

        // A style name stands for that style of the current skin (a warning and a new style of that
        // name when the skin has none).
        public static implicit operator GUIStyle(string str) => GUI.skin.GetStyle(str);

        public override string ToString() => name;
    }

    public sealed class GUILayoutOption
    {
        /// <summary>
        /// Only these four kinds exist; Unity's GUILayout also offers MinWidth, MaxWidth, MinHeight
        /// and MaxHeight options.
        /// </summary>
        internal enum Type { Width, Height, ExpandWidth, ExpandHeight }

        internal readonly Type type;
        internal readonly float value;

        internal GUILayoutOption(Type type, float value) { this.type = type; this.value = value; }
    }

    public static class GUI
    {
        private static GUISkin s_Skin;
        private static GUISkin s_DefaultSkin;

        // Null sets the built-in default skin back.
        public static GUISkin skin
        {
            // Unlike Unity, reading the skin outside OnGUI does not throw here, and the default
            // skin is a new GUISkin whose styles are blank apart from their names, not Unity's
            // built-in look.
            get => s_Skin ?? (s_DefaultSkin ??= new GUISkin { name = "GameSkin" });
            set => s_Skin = value;
        }

        /// <summary>
        /// These colours are only stored; nothing is drawn, so they tint nothing.
        /// </summary>
        public static Color backgroundColor { get; set; } = Color.white;
        public static Color contentColor { get; set; } = Color.white;
        public static bool changed { get; set; }

        // Control names matter only to focus by name, which nothing here asks for.
        public static void SetNextControlName(string name) { }

        public static void BeginGroup(Rect position, string text)
        {
            IMGUI.Record("BeginGroup", position, text, null, null);
            IMGUI.PushClip(position, position.position);
        }

        public static void EndGroup() => IMGUI.PopClip();

        public static void EndScrollView() => IMGUI.EndScroll();

        public static void Box(Rect position, string text) => Box(position, text, skin.box);
        public static void Box(Rect position, string text, GUIStyle style) => IMGUI.Record("Box", position, text, null, style);

        public static void Label(Rect position, string text, GUIStyle style) => IMGUI.Record("Label", position, text, null, style);
        public static void Label(Rect position, GUIContent content) => Label(position, content, skin.label);
        public static void Label(Rect position, GUIContent content, GUIStyle style) => IMGUI.Record("Label", position, content?.text, content?.image, style);

        public static bool Button(Rect position, GUIContent content) => Button(position, content, skin.button);
        public static bool Button(Rect position, GUIContent content, GUIStyle style) => IMGUI.Button("Button", position, content?.text, style);

        public static bool Toggle(Rect position, bool value, GUIContent content) => IMGUI.Toggle("Toggle", position, content?.text, value, skin.toggle);

        public static string TextField(Rect position, string text) => TextField(position, text, skin.textField);
        public static string TextField(Rect position, string text, GUIStyle style) => IMGUI.TextField("TextField", position, null, text, style);

        public static string TextArea(Rect position, string text) => TextArea(position, text, skin.textArea);
        public static string TextArea(Rect position, string text, GUIStyle style) => IMGUI.TextField("TextArea", position, null, text, style);

        public static string PasswordField(Rect position, string password, char maskChar) => PasswordField(position, password, maskChar, skin.textField);
        public static string PasswordField(Rect position, string password, char maskChar, GUIStyle style)
        {
            string value = IMGUI.TextField("PasswordField", position, null, password, style);
            IMGUI.Records[IMGUI.Records.Count - 1].Value = new string(maskChar, value?.Length ?? 0);
            return value;
        }

        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) =>
            HorizontalSlider(position, value, leftValue, rightValue, skin.horizontalSlider, skin.horizontalSliderThumb);
        /// <summary>
        /// The thumb style is ignored here and in VerticalSlider; only the slider style reaches the
        /// record, where Unity draws the thumb with it.
        /// </summary>
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb) =>
            Slider("HorizontalSlider", position, value, leftValue, rightValue, slider);

        public static float VerticalSlider(Rect position, float value, float topValue, float bottomValue) =>
            VerticalSlider(position, value, topValue, bottomValue, skin.verticalSlider, skin.verticalSliderThumb);
        public static float VerticalSlider(Rect position, float value, float topValue, float bottomValue, GUIStyle slider, GUIStyle thumb) =>
            Slider("VerticalSlider", position, value, topValue, bottomValue, slider);

        // A typed number moves the slider, kept between its ends.
        internal static float Slider(string kind, Rect position, float value, float start, float end, GUIStyle style) =>
            IMGUI.Field(kind, position, null, value, style,
                typed => Mathf.Clamp(float.Parse(typed, CultureInfo.InvariantCulture), Math.Min(start, end), Math.Max(start, end)));

        public static void DrawTexture(Rect position, Texture image) => DrawTexture(position, image, ScaleMode.StretchToFill);
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) => IMGUI.Record("DrawTexture", position, image?.name, image, null);
        /// <summary>
        /// Every argument after scaleMode is ignored, and scaleMode itself is unused by the
        /// overload above; only the rect, the texture and its name are recorded.
        /// </summary>
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect, Color color, float borderWidth, float borderRadius) =>
            DrawTexture(position, image, scaleMode);

        /// <summary>
        /// texCoords is ignored, so the record cannot tell which part of the texture Unity would
        /// have shown.
        /// </summary>
        public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords) =>
            IMGUI.Record("DrawTextureWithTexCoords", position, image?.name, image, null);
    }

    public static class GUILayout
    {
        const float RowHeight = 18f;

        // A style with a fixed height gives its controls that height.
        static float H(GUIStyle style) => style != null && style.fixedHeight > 0 ? style.fixedHeight : RowHeight;

        /// <summary>
        /// Unity measures each control from its style and content; here a control is one row of 18
        /// pixels unless its style has a fixed height, with the options handed on to
        /// IMGUI.GetLayoutRect.
        /// </summary>
        static Rect Next(GUIStyle style, GUILayoutOption[] options) => IMGUI.GetLayoutRect(options, H(style));

        public static GUILayoutOption Width(float width) => new GUILayoutOption(GUILayoutOption.Type.Width, width);
        public static GUILayoutOption Height(float height) => new GUILayoutOption(GUILayoutOption.Type.Height, height);
        public static GUILayoutOption ExpandWidth(bool expand) => new GUILayoutOption(GUILayoutOption.Type.ExpandWidth, expand ? 1 : 0);
        public static GUILayoutOption ExpandHeight(bool expand) => new GUILayoutOption(GUILayoutOption.Type.ExpandHeight, expand ? 1 : 0);

        public static void BeginHorizontal(params GUILayoutOption[] options) => IMGUI.BeginLayoutGroup(true, options);
        /// <summary>
        /// The style is ignored, so unlike Unity it adds no padding, margin or background to the
        /// group; the same holds for BeginVertical with a style and no text.
        /// </summary>
        public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) => IMGUI.BeginLayoutGroup(true, options);
        public static void EndHorizontal() => IMGUI.EndLayoutGroup();

        public static void BeginVertical(params GUILayoutOption[] options) => IMGUI.BeginLayoutGroup(false, options);
        public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) => IMGUI.BeginLayoutGroup(false, options);
        public static void BeginVertical(string text, GUIStyle style, params GUILayoutOption[] options) => IMGUI.BeginLayoutGroup(false, options, text, style);
        public static void EndVertical() => IMGUI.EndLayoutGroup();

        public static void BeginArea(Rect screenRect) => IMGUI.BeginArea(screenRect);
        /// <summary>
        /// The style is ignored here as well, so the area gets no padding or background from it.
        /// </summary>
        public static void BeginArea(Rect screenRect, GUIStyle style) => IMGUI.BeginArea(screenRect);
        public static void EndArea() => IMGUI.EndArea();

        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) =>
            ScrollView(scrollPosition, options);
        /// <summary>
        /// alwaysShowHorizontal, alwaysShowVertical and the style of the next overload are ignored;
        /// only the options reach IMGUI.GetScrollViewRect.
        /// </summary>
        public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, params GUILayoutOption[] options) =>
            ScrollView(scrollPosition, options);
        public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle style, params GUILayoutOption[] options) =>
            ScrollView(scrollPosition, options);

        // The mouse wheel over the view scrolls it (IMGUI.EndScroll).
        static Vector2 ScrollView(Vector2 scrollPosition, GUILayoutOption[] options) =>
            IMGUI.BeginScroll(IMGUI.GetScrollViewRect(options), scrollPosition);

        public static void EndScrollView() => IMGUI.EndScroll();

        public static void Space(float pixels) => IMGUI.Space(pixels);
        public static void FlexibleSpace() => IMGUI.FlexibleSpace();

        public static void Label(string text, params GUILayoutOption[] options) => Label(text, GUI.skin.label, options);
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) => IMGUI.Record("Label", Next(style, options), text, null, style);
        public static void Label(GUIContent content, params GUILayoutOption[] options) => Label(content, GUI.skin.label, options);
        public static void Label(GUIContent content, GUIStyle style, params GUILayoutOption[] options) =>
            IMGUI.Record("Label", Next(style, options), content?.text, content?.image, style);
        public static void Label(Texture image, params GUILayoutOption[] options) =>
            IMGUI.Record("Label", Next(GUI.skin.label, options), image?.name, image, GUI.skin.label);

        public static bool Button(string text, params GUILayoutOption[] options) => Button(text, GUI.skin.button, options);
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) => IMGUI.Button("Button", Next(style, options), text, style);
        public static bool Button(GUIContent content, params GUILayoutOption[] options) => Button(content, GUI.skin.button, options);
        public static bool Button(GUIContent content, GUIStyle style, params GUILayoutOption[] options) => IMGUI.Button("Button", Next(style, options), content?.text, style);

        public static bool Toggle(bool value, string text, params GUILayoutOption[] options) =>
            IMGUI.Toggle("Toggle", Next(GUI.skin.toggle, options), text, value, GUI.skin.toggle);
        public static bool Toggle(bool value, GUIContent content, params GUILayoutOption[] options) =>
            IMGUI.Toggle("Toggle", Next(GUI.skin.toggle, options), content?.text, value, GUI.skin.toggle);

        public static string TextField(string text, params GUILayoutOption[] options) => TextField(text, GUI.skin.textField, options);
        public static string TextField(string text, GUIStyle style, params GUILayoutOption[] options) => GUI.TextField(Next(style, options), text, style);

        public static string TextArea(string text, params GUILayoutOption[] options) => TextArea(text, GUI.skin.textArea, options);
        public static string TextArea(string text, GUIStyle style, params GUILayoutOption[] options) => GUI.TextArea(Next(style, options), text, style);

        public static string PasswordField(string password, char maskChar, params GUILayoutOption[] options) => PasswordField(password, maskChar, GUI.skin.textField, options);
        public static string PasswordField(string password, char maskChar, GUIStyle style, params GUILayoutOption[] options) =>
            GUI.PasswordField(Next(style, options), password, maskChar, style);

        public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) =>
            HorizontalSlider(value, leftValue, rightValue, GUI.skin.horizontalSlider, GUI.skin.horizontalSliderThumb, options);
        public static float HorizontalSlider(float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb, params GUILayoutOption[] options) =>
            GUI.Slider("HorizontalSlider", Next(slider, options), value, leftValue, rightValue, slider);

        public static float VerticalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) =>
            VerticalSlider(value, leftValue, rightValue, GUI.skin.verticalSlider, GUI.skin.verticalSliderThumb, options);
        public static float VerticalSlider(float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb, params GUILayoutOption[] options) =>
            GUI.Slider("VerticalSlider", Next(slider, options), value, leftValue, rightValue, slider);
    }

    public static class GUILayoutUtility
    {
        // The rect of the last layout entry (control or group), in the coordinates its code sees.
        public static Rect GetLastRect() => IMGUI.LastRect;
    }

    public static class GUIUtility
    {
        // Unity's control ids start at 1 (0 = none); here a control's id is its record Index + 1.
        public static int keyboardControl
        {
            get => IMGUI.State.KeyboardControl + 1;
            set => IMGUI.State.KeyboardControl = value - 1;
        }

        public static int hotControl
        {
            get => IMGUI.State.HotControl + 1;
            set => IMGUI.State.HotControl = value - 1;
        }

        public static void ExitGUI() => throw new ExitGUIException();

        // Nothing is drawn, so turning what is drawn changes nothing recorded.
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { }
    }
}
