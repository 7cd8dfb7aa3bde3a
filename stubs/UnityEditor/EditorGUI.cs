// Stand-in for Unity's UnityEditor API, written for this project (XGUI) from its callers; not Unity's code.
// EditorGUI draws nothing: every control records itself through UnityEngine.StandIn.IMGUI and
// answers the current event there (a typed text is parsed into the field's value).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Object = UnityEngine.Object;

namespace UnityEditor
{
    public sealed class EditorGUI
    {
        // Each BeginChangeCheck keeps the GUI.changed of the code around it.
        static readonly Stack<bool> s_ChangedStack = new Stack<bool>();

        public static void BeginChangeCheck()
        {
            s_ChangedStack.Push(GUI.changed);
            GUI.changed = false;
        }

        public static bool EndChangeCheck()
        {
            bool changed = GUI.changed;
            GUI.changed = (s_ChangedStack.Count > 0 && s_ChangedStack.Pop()) || changed;
            return changed;
        }

        internal static void ResetChangeChecks()
        {
            s_ChangedStack.Clear();
        }

        /// <summary>
        /// The bounds are only recorded and come back unchanged, so nothing typed can edit them;
        /// Unity's BoundsField lets the user change the center and extents.
        /// </summary>
        public static Bounds BoundsField(Rect position, GUIContent label, Bounds value)
        {
            IMGUI.Record("BoundsField", position, label?.text, value, null);
            return value;
        }

        public static Color ColorField(Rect position, GUIContent label, Color value)
        {
            return DoColorField(position, label?.text, value);
        }

        /// <summary>
        /// As with BoundsField, the curve is only recorded and returned as given, while Unity's
        /// CurveField opens a curve editor that can change it.
        /// </summary>
        public static AnimationCurve CurveField(Rect position, GUIContent label, AnimationCurve value)
        {
            IMGUI.Record("CurveField", position, label?.text, value, null);
            return value;
        }

        public static double DoubleField(Rect position, double value)
        {
            return DoDoubleField(position, null, value, null);
        }

        public static double DoubleField(Rect position, double value, GUIStyle style)
        {
            return DoDoubleField(position, null, value, style);
        }

        public static Enum EnumPopup(Rect position, Enum selected)
        {
            return DoEnumPopup(position, null, selected, null);
        }

        public static Enum EnumPopup(Rect position, Enum selected, GUIStyle style)
        {
            return DoEnumPopup(position, null, selected, style);
        }

        public static float FloatField(Rect position, float value)
        {
            return DoFloatField(position, null, value, null);
        }

        public static float FloatField(Rect position, float value, GUIStyle style)
        {
            return DoFloatField(position, null, value, style);
        }

        public static bool Foldout(Rect position, bool foldout, GUIContent content)
        {
            return IMGUI.Toggle("Foldout", position, content?.text, foldout, null);
        }

        public static int IntField(Rect position, int value)
        {
            return DoIntField(position, null, value, null);
        }

        public static int IntField(Rect position, int value, GUIStyle style)
        {
            return DoIntField(position, null, value, style);
        }

        public static int IntPopup(Rect position, int selectedValue, string[] displayedOptions, int[] optionValues)
        {
            return DoIntPopup(position, null, selectedValue, displayedOptions, optionValues, null);
        }

        public static int IntPopup(Rect position, int selectedValue, string[] displayedOptions, int[] optionValues, GUIStyle style)
        {
            return DoIntPopup(position, null, selectedValue, displayedOptions, optionValues, style);
        }

        public static int IntSlider(Rect position, int value, int leftValue, int rightValue)
        {
            return DoIntSlider(position, null, value, leftValue, rightValue);
        }

        public static long LongField(Rect position, string label, long value)
        {
            return DoLongField(position, label, value, null);
        }

        public static long LongField(Rect position, string label, long value, GUIStyle style)
        {
            return DoLongField(position, label, value, style);
        }

        public static void MinMaxSlider(Rect position, ref float minValue, ref float maxValue, float minLimit, float maxLimit)
        {
            DoMinMaxSlider(position, ref minValue, ref maxValue, minLimit, maxLimit);
        }

        public static Object ObjectField(Rect position, Object obj, Type objType, bool allowSceneObjects)
        {
            return DoObjectField(position, null, obj, objType, allowSceneObjects);
        }

        public static int Popup(Rect position, int selectedIndex, string[] displayedOptions)
        {
            return IMGUI.Popup("Popup", position, null, selectedIndex, displayedOptions, null);
        }

        public static int Popup(Rect position, int selectedIndex, string[] displayedOptions, GUIStyle style)
        {
            return IMGUI.Popup("Popup", position, null, selectedIndex, displayedOptions, style);
        }

        /// <summary>
        /// includeChildren is ignored, and the property is only recorded by its path and never
        /// edited, whereas Unity's PropertyField draws the property and writes changes back to it.
        /// </summary>
        public static bool PropertyField(Rect position, SerializedProperty property, bool includeChildren)
        {
            return DoPropertyField(position, property);
        }

        public static Rect RectField(Rect position, Rect value)
        {
            return DoRectField(position, null, value);
        }

        public static Rect RectField(Rect position, string label, Rect value)
        {
            return DoRectField(position, label, value);
        }

        public static float Slider(Rect position, float value, float leftValue, float rightValue)
        {
            return DoSlider(position, null, value, leftValue, rightValue);
        }

        public static string TextArea(Rect position, string text)
        {
            return IMGUI.TextField("TextArea", position, null, text, null);
        }

        public static string TextArea(Rect position, string text, GUIStyle style)
        {
            return IMGUI.TextField("TextArea", position, null, text, style);
        }

        public static string TextField(Rect position, string text)
        {
            return IMGUI.TextField("TextField", position, null, text, null);
        }

        public static string TextField(Rect position, string text, GUIStyle style)
        {
            return IMGUI.TextField("TextField", position, null, text, style);
        }

        public static Vector2 Vector2Field(Rect position, string label, Vector2 value)
        {
            return DoVector2Field(position, label, value);
        }

        public static Vector3 Vector3Field(Rect position, string label, Vector3 value)
        {
            return DoVector3Field(position, label, value);
        }

        public static Vector4 Vector4Field(Rect position, string label, Vector4 value)
        {
            return DoVector4Field(position, label, value);
        }

        // ---- shared by EditorGUI and EditorGUILayout ----

        internal static Color DoColorField(Rect rect, string label, Color value)
        {
            return IMGUI.Field("ColorField", rect, label, value, null, s =>
            {
                Color c;
                if (ColorUtility.TryParseHtmlString(s.Trim(), out c))
                    return c;
                float[] f = Numbers(s);
                if (f != null && f.Length == 3) return new Color(f[0], f[1], f[2]);
                if (f != null && f.Length == 4) return new Color(f[0], f[1], f[2], f[3]);
                return value;
            });
        }

        internal static double DoDoubleField(Rect rect, string label, double value, GUIStyle style)
        {
            return IMGUI.Field("DoubleField", rect, label, value, style, s =>
            {
                double d;
                return double.TryParse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : value;
            });
        }

        internal static float DoFloatField(Rect rect, string label, float value, GUIStyle style)
        {
            return IMGUI.Field("FloatField", rect, label, value, style, s => ParseFloat(s, value));
        }

        internal static int DoIntField(Rect rect, string label, int value, GUIStyle style)
        {
            return IMGUI.Field("IntField", rect, label, value, style, s => ParseInt(s, value));
        }

        internal static long DoLongField(Rect rect, string label, long value, GUIStyle style)
        {
            return IMGUI.Field("LongField", rect, label, value, style, s =>
            {
                long l;
                return long.TryParse(s.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out l) ? l : value;
            });
        }

        // A popup over the names of the value's enum type.
        internal static Enum DoEnumPopup(Rect rect, string label, Enum selected, GUIStyle style)
        {
            Type type = selected.GetType();
            string[] names = Enum.GetNames(type);
            int index = Array.IndexOf(names, selected.ToString());
            int chosen = IMGUI.Popup("EnumPopup", rect, label, index, names, style);
            if (chosen == index || chosen < 0 || chosen >= names.Length)
                return selected;
            return (Enum)Enum.Parse(type, names[chosen]);
        }

        internal static int DoIntPopup(Rect rect, string label, int selectedValue, string[] displayedOptions, int[] optionValues, GUIStyle style)
        {
            int index = optionValues == null ? selectedValue : Array.IndexOf(optionValues, selectedValue);
            int chosen = IMGUI.Popup("IntPopup", rect, label, index, displayedOptions, style);
            if (chosen == index || chosen < 0)
                return selectedValue;
            if (optionValues == null)
                return chosen;
            return chosen < optionValues.Length ? optionValues[chosen] : selectedValue;
        }

        internal static int DoIntSlider(Rect rect, string label, int value, int leftValue, int rightValue)
        {
            return IMGUI.Field("IntSlider", rect, label, value, null,
                s => Math.Min(Math.Max(ParseInt(s, value), Math.Min(leftValue, rightValue)), Math.Max(leftValue, rightValue)));
        }

        internal static float DoSlider(Rect rect, string label, float value, float leftValue, float rightValue)
        {
            return IMGUI.Field("Slider", rect, label, value, null,
                s => Mathf.Clamp(ParseFloat(s, value), Mathf.Min(leftValue, rightValue), Mathf.Max(leftValue, rightValue)));
        }

        // Typed as "min max".
        internal static void DoMinMaxSlider(Rect rect, ref float minValue, ref float maxValue, float minLimit, float maxLimit)
        {
            Vector2 old = new Vector2(minValue, maxValue);
            Vector2 v = IMGUI.Field("MinMaxSlider", rect, null, old, null, s =>
            {
                float[] f = Numbers(s);
                if (f == null || f.Length != 2)
                    return old;
                float min = Mathf.Clamp(f[0], minLimit, maxLimit);
                float max = Mathf.Clamp(f[1], minLimit, maxLimit);
                return new Vector2(Mathf.Min(min, max), Mathf.Max(min, max));
            });
            minValue = v.x;
            maxValue = v.y;
        }

        // Records the object's name; a typed asset path (or, with scene objects allowed, the name
        // of a scene GameObject) picks the object.
        internal static Object DoObjectField(Rect rect, string label, Object obj, Type objType, bool allowSceneObjects)
        {
            Object result = IMGUI.Field("ObjectField", rect, label, obj, null, s => FindObject(s.Trim(), objType, allowSceneObjects, obj));
            IMGUI.Records[IMGUI.Records.Count - 1].Value = result == null ? null : result.name;
            return result;
        }

        static Object FindObject(string text, Type objType, bool allowSceneObjects, Object old)
        {
            if (text.Length == 0 || text == "None")
                return null;
            Object asset = AssetDatabase.LoadAssetAtPath(text, objType);
            if (asset != null)
                return asset;
            if (allowSceneObjects)
            {
                foreach (GameObject go in Scene.Objects)
                {
                    if (go == null || go.name != text)
                        continue;
                    if (objType.IsInstanceOfType(go))
                        return go;
                    var component = StandIn.EditorHost.Components(go).FirstOrDefault(objType.IsInstanceOfType);
                    if (component != null)
                        return component;
                }
            }
            return old;
        }

        internal static bool DoPropertyField(Rect rect, SerializedProperty property)
        {
            IMGUI.Record("PropertyField", rect, property == null ? null : property.propertyPath, null, null);
            return false;
        }

        // Typed as "x y width height".
        internal static Rect DoRectField(Rect rect, string label, Rect value)
        {
            return IMGUI.Field("RectField", rect, label, value, null, s =>
            {
                float[] f = Numbers(s);
                return f != null && f.Length == 4 ? new Rect(f[0], f[1], f[2], f[3]) : value;
            });
        }

        internal static Vector2 DoVector2Field(Rect rect, string label, Vector2 value)
        {
            return IMGUI.Field("Vector2Field", rect, label, value, null, s =>
            {
                float[] f = Numbers(s);
                return f != null && f.Length == 2 ? new Vector2(f[0], f[1]) : value;
            });
        }

        internal static Vector3 DoVector3Field(Rect rect, string label, Vector3 value)
        {
            return IMGUI.Field("Vector3Field", rect, label, value, null, s =>
            {
                float[] f = Numbers(s);
                return f != null && f.Length == 3 ? new Vector3(f[0], f[1], f[2]) : value;
            });
        }

        internal static Vector4 DoVector4Field(Rect rect, string label, Vector4 value)
        {
            return IMGUI.Field("Vector4Field", rect, label, value, null, s =>
            {
                float[] f = Numbers(s);
                return f != null && f.Length == 4 ? new Vector4(f[0], f[1], f[2], f[3]) : value;
            });
        }

        internal static float ParseFloat(string s, float old)
        {
            float f;
            return float.TryParse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : old;
        }

        internal static int ParseInt(string s, int old)
        {
            int i;
            return int.TryParse(s.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out i) ? i : old;
        }

        // Numbers separated by spaces or commas; null when one does not parse.
        static float[] Numbers(string s)
        {
            string[] parts = s.Split(new[] { ' ', ',', '(', ')' }, StringSplitOptions.RemoveEmptyEntries);
            var values = new float[parts.Length];
            for (int i = 0; i < parts.Length; i++)
                if (!float.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out values[i]))
                    return null;
            return values;
        }
    }
}
