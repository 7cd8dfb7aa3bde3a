// Stand-in for Unity's UnityEngine API (assets, Resources, Application, Debug, JsonUtility), written for this project; not Unity's code.
//
// Asset files are read by UnityEngine.StandIn.AssetFiles (StandIn.cs): an image is a blank
// Texture2D, a .prefab a GameObject with a RectTransform, a .guiskin a GUISkin written as JSON.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine.StandIn;

namespace UnityEngine
{
    /// <summary>
    /// Only ARGB32 is defined here; Unity's TextureFormat has many more formats.
    /// </summary>
    public enum TextureFormat
    {
        ARGB32,
    }

    /// <summary>
    /// Only FullRect is defined here; Unity's SpriteMeshType also has Tight.
    /// </summary>
    public enum SpriteMeshType
    {
        FullRect,
    }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
        private Color[] m_Pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            m_Pixels = new Color[width * height];
        }

        /// <summary>
        /// The format and mip chain are ignored, so every texture here is the same plain array of
        /// colours, where Unity creates the texture in the given format and with mipmaps when
        /// asked.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }

        public void SetPixel(int x, int y, Color color) => m_Pixels[y * width + x] = color;

        // Nothing is drawn, so there is nothing to upload.
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector4 border { get; private set; }

        /// <summary>
        /// Only texture, rect and border are kept; pivot, pixelsPerUnit, extrude and meshType are
        /// ignored, so this Sprite has no pivot or pixels-per-unit to read back, unlike Unity's.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType, Vector4 border)
        {
            return new Sprite { texture = texture, rect = rect, border = border, name = texture.name };
        }
    }

    public class Font : Object
    {
    }

    public class GUISkin : ScriptableObject
    {
        public GUIStyle box { get; set; } = new GUIStyle { name = "box" };
        public GUIStyle button { get; set; } = new GUIStyle { name = "button" };
        public GUIStyle horizontalScrollbar { get; set; } = new GUIStyle { name = "horizontalScrollbar" };
        public GUIStyle horizontalScrollbarLeftButton { get; set; } = new GUIStyle { name = "horizontalScrollbarLeftButton" };
        public GUIStyle horizontalScrollbarRightButton { get; set; } = new GUIStyle { name = "horizontalScrollbarRightButton" };
        public GUIStyle horizontalScrollbarThumb { get; set; } = new GUIStyle { name = "horizontalScrollbarThumb" };
        public GUIStyle horizontalSlider { get; set; } = new GUIStyle { name = "horizontalSlider" };
        public GUIStyle horizontalSliderThumb { get; set; } = new GUIStyle { name = "horizontalSliderThumb" };
        public GUIStyle label { get; set; } = new GUIStyle { name = "label" };
        public GUIStyle scrollView { get; set; } = new GUIStyle { name = "scrollView" };
        public GUIStyle textArea { get; set; } = new GUIStyle { name = "textArea" };
        public GUIStyle textField { get; set; } = new GUIStyle { name = "textField" };
        public GUIStyle toggle { get; set; } = new GUIStyle { name = "toggle" };
        public GUIStyle verticalScrollbar { get; set; } = new GUIStyle { name = "verticalScrollbar" };
        public GUIStyle verticalScrollbarDownButton { get; set; } = new GUIStyle { name = "verticalScrollbarDownButton" };
        public GUIStyle verticalScrollbarThumb { get; set; } = new GUIStyle { name = "verticalScrollbarThumb" };
        public GUIStyle verticalScrollbarUpButton { get; set; } = new GUIStyle { name = "verticalScrollbarUpButton" };
        public GUIStyle verticalSlider { get; set; } = new GUIStyle { name = "verticalSlider" };
        public GUIStyle verticalSliderThumb { get; set; } = new GUIStyle { name = "verticalSliderThumb" };
        public GUIStyle window { get; set; } = new GUIStyle { name = "window" };
        public GUIStyle[] customStyles { get; set; } = new GUIStyle[0];

        IEnumerable<GUIStyle> BuiltInStyles => new[] {
            box, button, horizontalScrollbar, horizontalScrollbarLeftButton, horizontalScrollbarRightButton,
            horizontalScrollbarThumb, horizontalSlider, horizontalSliderThumb, label, scrollView, textArea,
            textField, toggle, verticalScrollbar, verticalScrollbarDownButton, verticalScrollbarThumb,
            verticalScrollbarUpButton, verticalSlider, verticalSliderThumb, window };

        // Built-in and custom styles, by name regardless of case; null when there is none.
        public GUIStyle FindStyle(string styleName) =>
            BuiltInStyles.Concat(customStyles ?? new GUIStyle[0])
                .FirstOrDefault(s => s != null && string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase));

        // As FindStyle, but a missing style is reported and answered with a new style of that name.
        public GUIStyle GetStyle(string styleName)
        {
            GUIStyle style = FindStyle(styleName);
            if (style != null) return style;
            Debug.LogWarning("Unable to find style '" + styleName + "' in skin '" + name + "' " + Event.current?.type);
            return new GUIStyle { name = styleName };
        }

        protected internal override Object StandInClone()
        {
            var copy = (GUISkin)base.StandInClone();
            foreach (PropertyInfo p in typeof(GUISkin).GetProperties().Where(p => p.PropertyType == typeof(GUIStyle)))
                p.SetValue(copy, new GUIStyle((GUIStyle)p.GetValue(this)));
            copy.customStyles = customStyles.Select(s => new GUIStyle(s)).ToArray();
            return copy;
        }
    }

    public static class Resources
    {
        // path is relative to a Resources folder anywhere below Application.dataPath, without extension.
        public static Object Load(string path)
        {
            string file = FindInResources(path);
            return file == null ? null : AssetFiles.Load(file);
        }

        public static T Load<T>(string path) where T : Object => Load(path) as T;

        public static T[] FindObjectsOfTypeAll<T>() where T : Object =>
            Loaded.Objects.OfType<T>().ToArray();

        static string FindInResources(string path)
        {
            if (!Directory.Exists(Application.dataPath)) return null;
            foreach (string folder in Directory.GetDirectories(Application.dataPath, "Resources", SearchOption.AllDirectories).OrderBy(f => f))
            {
                string dir = Path.GetDirectoryName(Path.Combine(folder, path));
                if (!Directory.Exists(dir)) continue;
                string file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*")
                    .FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path));
                if (file != null) return file;
            }
            return null;
        }
    }

    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception,
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        /// <summary>The project's Assets folder; the editor stand-in sets it when it opens a project.</summary>
        public static string dataPath { get; set; } = Path.Combine(Directory.GetCurrentDirectory(), "Assets").Replace('\\', '/');

        /// <summary>
        /// Nothing is opened here and the URL is only printed, where Unity hands it to the system's
        /// default application.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);

        internal static void RaiseLog(string condition, string stackTrace, LogType type) =>
            logMessageReceived?.Invoke(condition, stackTrace, type);
    }

    // Writes to standard output as a console would, warnings and errors marked, and raises
    // Application.logMessageReceived.
    public static class Debug
    {
        public static void Log(object message) => Write("", message?.ToString() ?? "Null", LogType.Log);

        public static void LogWarning(object message) => Write("Warning: ", message?.ToString(), LogType.Warning);

        public static void LogError(object message) => Write("Error: ", message?.ToString(), LogType.Error);

        public static void LogException(Exception exception)
        {
            string text = exception.GetType().Name + ": " + exception.Message;
            Console.WriteLine("Error: " + text + Environment.NewLine + exception.StackTrace);
            Application.RaiseLog(text, exception.StackTrace ?? "", LogType.Exception);
        }

        static void Write(string prefix, string text, LogType type)
        {
            Console.WriteLine(prefix + text);
            Application.RaiseLog(text, new System.Diagnostics.StackTrace(2, false).ToString(), type);
        }
    }

    // Hands on to Newtonsoft.Json over the fields Unity would serialize: public fields and
    // [SerializeField] fields, not properties, of the types Unity serializes; a UnityEngine.Object
    // in a field is written as {"instanceID": n} and read back as the live object with that id;
    // ISerializationCallbackReceiver is called around it.
    public static class JsonUtility
    {
        static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityFieldsResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };

        public static string ToJson(object obj) => JsonConvert.SerializeObject(obj, Settings);

        /// <summary>
        /// Unity throws when T derives from UnityEngine.Object, since it only creates plain classes
        /// and structs this way; this stub has no such check and leaves the type to
        /// Newtonsoft.Json.
        /// </summary>
        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, Settings);

        public static void FromJsonOverwrite(string json, object objectToOverwrite) =>
            JsonConvert.PopulateObject(json, objectToOverwrite, Settings);

        // Unity's rule: primitives, enums, strings, structs, UnityEngine.Object references,
        // [Serializable] classes, and arrays and Lists of these; not delegates, interfaces or
        // other generic types.
        static bool Serializable(Type type)
        {
            // Any struct passes this test here, where Unity serializes a custom struct only when
            // it carries [Serializable].
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type.IsValueType || typeof(Object).IsAssignableFrom(type)) return true;
            if (type.IsArray) return type.GetArrayRank() == 1 && Serializable(type.GetElementType());
            if (type.IsGenericType) return type.GetGenericTypeDefinition() == typeof(List<>) && Serializable(type.GetGenericArguments()[0]);
            return type.IsClass && !type.IsAbstract && type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type);
        }

        sealed class ObjectReference : JsonConverter
        {
            public override bool CanConvert(Type type) => typeof(Object).IsAssignableFrom(type);

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                writer.WriteStartObject();
                writer.WritePropertyName("instanceID");
                writer.WriteValue(value is Object o && o != null ? o.m_InstanceID : 0);
                writer.WriteEndObject();
            }

            public override object ReadJson(JsonReader reader, Type type, object existing, JsonSerializer serializer)
            {
                if (reader.TokenType == JsonToken.Null) return null;
                int id = serializer.Deserialize<Dictionary<string, int>>(reader)["instanceID"];
                return Loaded.Objects.FirstOrDefault(o => o.m_InstanceID == id && type.IsInstanceOfType(o));
            }
        }

        sealed class UnityFieldsResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var fields = new List<MemberInfo>();
                for (Type t = objectType; t != null && t != typeof(object); t = t.BaseType)
                    fields.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && !f.IsInitOnly && Serializable(f.FieldType)));
                return fields;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = property.Writable = true;
                Type type = property.PropertyType;
                Type item = type.IsArray ? type.GetElementType() : type.IsGenericType ? type.GetGenericArguments()[0] : null;
                if (typeof(Object).IsAssignableFrom(type)) property.Converter = new ObjectReference();
                else if (item != null && typeof(Object).IsAssignableFrom(item)) property.ItemConverter = new ObjectReference();
                return property;
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                JsonObjectContract contract = base.CreateObjectContract(objectType);
                if (typeof(ISerializationCallbackReceiver).IsAssignableFrom(objectType))
                {
                    contract.OnSerializingCallbacks.Add((o, c) => ((ISerializationCallbackReceiver)o).OnBeforeSerialize());
                    contract.OnDeserializedCallbacks.Add((o, c) => ((ISerializationCallbackReceiver)o).OnAfterDeserialize());
                }
                return contract;
            }
        }
    }
}
