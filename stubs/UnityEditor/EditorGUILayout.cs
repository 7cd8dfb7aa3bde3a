// Stand-in for Unity's UnityEditor API, written for this project (XGUI) from its callers; not Unity's code.
// EditorGUILayout takes its rects from the stand-in's plain stacking layout and draws each
// control as EditorGUI does.
using System;
using UnityEngine;
using UnityEngine.StandIn;
using Object = UnityEngine.Object;

namespace UnityEditor
{
    public sealed class EditorGUILayout
    {
        static Rect Next(GUILayoutOption[] options)
        {
            return IMGUI.GetLayoutRect(options ?? new GUILayoutOption[0]);
        }

        // The group's rect is known only after layout; like Unity's Layout pass, it is empty here.
        public static Rect BeginHorizontal(params GUILayoutOption[] options)
        {
            GUILayout.BeginHorizontal(options);
            return new Rect();
        }

        public static void EndHorizontal()
        {
            GUILayout.EndHorizontal();
        }

        public static Rect BeginVertical(params GUILayoutOption[] options)
        {
            GUILayout.BeginVertical(options);
            return new Rect();
        }

        public static Rect BeginVertical(GUIStyle style, params GUILayoutOption[] options)
        {
            GUILayout.BeginVertical(style, options);
            return new Rect();
        }

        public static void EndVertical()
        {
            GUILayout.EndVertical();
        }

        public static Bounds BoundsField(GUIContent label, Bounds value, params GUILayoutOption[] options)
        {
            return EditorGUI.BoundsField(Next(options), label, value);
        }

        public static Color ColorField(Color value, params GUILayoutOption[] options)
        {
            return EditorGUI.DoColorField(Next(options), null, value);
        }

        public static Color ColorField(GUIContent label, Color value, params GUILayoutOption[] options)
        {
            return EditorGUI.DoColorField(Next(options), label?.text, value);
        }

        public static AnimationCurve CurveField(AnimationCurve value, params GUILayoutOption[] options)
        {
            return EditorGUI.CurveField(Next(options), null, value);
        }

        public static AnimationCurve CurveField(GUIContent label, AnimationCurve value, params GUILayoutOption[] options)
        {
            return EditorGUI.CurveField(Next(options), label, value);
        }

        public static double DoubleField(double value, params GUILayoutOption[] options)
        {
            return EditorGUI.DoDoubleField(Next(options), null, value, null);
        }

        public static double DoubleField(double value, GUIStyle style, params GUILayoutOption[] options)
        {
            return EditorGUI.DoDoubleField(Next(options), null, value, style);
        }

        public static Enum EnumPopup(Enum selected, params GUILayoutOption[] options)
        {
            return EditorGUI.DoEnumPopup(Next(options), null, selected, null);
        }

        public static Enum EnumPopup(Enum selected, GUIStyle style, params GUILayoutOption[] options)
        {
            return EditorGUI.DoEnumPopup(Next(options), null, selected, style);
        }

        public static Enum EnumPopup(string label, Enum selected, GUIStyle style, params GUILayoutOption[] options)
        {
            return EditorGUI.DoEnumPopup(Next(options), label, selected, style);
        }

        public static float FloatField(float value, params GUILayoutOption[] options)
        {
            return EditorGUI.DoFloatField(Next(options), null, value, null);
        }

        public static float FloatField(float value, GUIStyle style, params GUILayoutOption[] options)
        {
            return EditorGUI.DoFloatField(Next(options), null, value, style);
        }

        public static bool Foldout(bool foldout, GUIContent content)
        {
            return EditorGUI.Foldout(Next(null), foldout, content);
        }

        public static int IntField(int value, params GUILayoutOption[] options)
        {
            return EditorGUI.DoIntField(Next(options), null, value, null);
        }

        public static int IntField(int value, GUIStyle style, params GUILayoutOption[] options)
        {
            return EditorGUI.DoIntField(Next(options), null, value, style);
        }

        public static int IntField(string label, int value, params GUILayoutOption[] options)
        {
            return EditorGUI.DoIntField(Next(options), label, value, null);
        }

        public static int IntPopup(int selectedValue, string[] displayedOptions, int[] optionValues, params GUILayoutOption[] options)
        {
            return EditorGUI.DoIntPopup(Next(options), null, selectedValue, displayedOptions, optionValues, null);
        }

        public static int IntPopup(int selectedValue, string[] displayedOptions, int[] optionValues, GUIStyle style, params GUILayoutOption[] options)
        {
            return EditorGUI.DoIntPopup(Next(options), null, selectedValue, displayedOptions, optionValues, style);
        }

        public static int IntSlider(int value, int leftValue, int rightValue, params GUILayoutOption[] options)
        {
            return EditorGUI.DoIntSlider(Next(options), null, value, leftValue, rightValue);
        }

        // A knob is typed into like a slider; it is as tall as its size.
        public static float Knob(Vector2 knobSize, float value, float minValue, float maxValue, string unit, Color backgroundColor, Color activeColor, bool showValue, params GUILayoutOption[] options)
        {
            // backgroundColor, activeColor and showValue are unused here; Unity draws the knob in
            // those colors and shows the value when showValue is set.
            Rect rect = IMGUI.GetLayoutRect(options ?? new GUILayoutOption[0], knobSize.y);
            return IMGUI.Field("Knob", rect, unit, value, null,
                s => Mathf.Clamp(EditorGUI.ParseFloat(s, value), Mathf.Min(minValue, maxValue), Mathf.Max(minValue, maxValue)));
        }

        /// <summary>
        /// The layer is typed as a number here, while Unity's LayerField is a popup of the
        /// project's layer names.
        /// </summary>
        public static int LayerField(int layer, params GUILayoutOption[] options)
        {
            return IMGUI.Field("LayerField", Next(options), null, layer, null, s => EditorGUI.ParseInt(s, layer));
        }

        public static long LongField(long value, params GUILayoutOption[] options)
        {
            return EditorGUI.DoLongField(Next(options), null, value, null);
        }

        public static long LongField(long value, GUIStyle style, params GUILayoutOption[] options)
        {
            return EditorGUI.DoLongField(Next(options), null, value, style);
        }

        public static void MinMaxSlider(ref float minValue, ref float maxValue, float minLimit, float maxLimit, params GUILayoutOption[] options)
        {
            EditorGUI.DoMinMaxSlider(Next(options), ref minValue, ref maxValue, minLimit, maxLimit);
        }

        public static Object ObjectField(Object obj, Type objType, bool allowSceneObjects, params GUILayoutOption[] options)
        {
            return EditorGUI.DoObjectField(Next(options), null, obj, objType, allowSceneObjects);
        }

        public static int Popup(int selectedIndex, string[] displayedOptions, params GUILayoutOption[] options)
        {
            return IMGUI.Popup("Popup", Next(options), null, selectedIndex, displayedOptions, null);
        }

        public static int Popup(int selectedIndex, string[] displayedOptions, GUIStyle style, params GUILayoutOption[] options)
        {
            return IMGUI.Popup("Popup", Next(options), null, selectedIndex, displayedOptions, style);
        }

        public static bool PropertyField(SerializedProperty property, bool includeChildren, params GUILayoutOption[] options)
        {
            return EditorGUI.DoPropertyField(Next(options), property);
        }

        public static Rect RectField(Rect value, params GUILayoutOption[] options)
        {
            return EditorGUI.DoRectField(Next(options), null, value);
        }

        public static Rect RectField(string label, Rect value, params GUILayoutOption[] options)
        {
            return EditorGUI.DoRectField(Next(options), label, value);
        }

        public static void Separator()
        {
            GUILayout.Space(6);
        }

        public static void Space()
        {
            GUILayout.Space(6);
        }

        public static float Slider(float value, float leftValue, float rightValue, params GUILayoutOption[] options)
        {
            return EditorGUI.DoSlider(Next(options), null, value, leftValue, rightValue);
        }

        /// <summary>
        /// The tag is free text here, unlike Unity's TagField, which offers a popup of the defined
        /// tags.
        /// </summary>
        public static string TagField(string tag, params GUILayoutOption[] options)
        {
            return IMGUI.TextField("TagField", Next(options), null, tag, null);
        }

        public static string TextArea(string text, params GUILayoutOption[] options)
        {
            return IMGUI.TextField("TextArea", Next(options), null, text, null);
        }

        public static string TextArea(string text, GUIStyle style, params GUILayoutOption[] options)
        {
            return IMGUI.TextField("TextArea", Next(options), null, text, style);
        }

        public static string TextField(string text, params GUILayoutOption[] options)
        {
            return IMGUI.TextField("TextField", Next(options), null, text, null);
        }

        public static string TextField(string text, GUIStyle style, params GUILayoutOption[] options)
        {
            return IMGUI.TextField("TextField", Next(options), null, text, style);
        }

        public static string TextField(string label, string text, params GUILayoutOption[] options)
        {
            return IMGUI.TextField("TextField", Next(options), label, text, null);
        }

        public static string TextField(string label, string text, GUIStyle style, params GUILayoutOption[] options)
        {
            return IMGUI.TextField("TextField", Next(options), label, text, style);
        }

        public static bool Toggle(bool value, params GUILayoutOption[] options)
        {
            return IMGUI.Toggle("Toggle", Next(options), null, value, null);
        }

        public static Vector2 Vector2Field(string label, Vector2 value, params GUILayoutOption[] options)
        {
            return EditorGUI.DoVector2Field(Next(options), label, value);
        }

        public static Vector3 Vector3Field(string label, Vector3 value, params GUILayoutOption[] options)
        {
            return EditorGUI.DoVector3Field(Next(options), label, value);
        }

        public static Vector4 Vector4Field(string label, Vector4 value, params GUILayoutOption[] options)
        {
            return EditorGUI.DoVector4Field(Next(options), label, value);
        }
    }
}
