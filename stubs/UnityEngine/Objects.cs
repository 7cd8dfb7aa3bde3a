// Stand-in for Unity's UnityEngine API (objects, scene, components, UI), written for this project; not Unity's code.
//
// Choices of this stand-in (see also StandIn.cs):
// - Every UnityEngine.Object made is kept in UnityEngine.StandIn.Loaded.Objects until destroyed;
//   Resources.FindObjectsOfTypeAll reads that list.
// - Object.StandInAssetPath holds the "Assets/..." path of the asset file an object was loaded
//   from (or saved to, set by the editor stand-in); AssetDatabase.GetAssetPath answers from it.
// - ScriptableObject.CreateInstance calls the virtual hook StandInCreated(), which by default sends
//   Awake and then OnEnable (public or not) by reflection, as Unity does. The editor stand-in may
//   override it (protected override void StandInCreated()) and call base.StandInCreated().
// - `new GameObject()` puts the object into UnityEngine.StandIn.Scene.Objects; a prefab loaded by
//   Resources.Load is not in the scene, its Instantiate copy is. AddComponent sends Awake and
//   OnEnable to a MonoBehaviour.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine.StandIn;

[assembly: InternalsVisibleTo("UnityEditor")]

namespace UnityEngine
{
    public class Object
    {
        static int s_LastInstanceID;

        private string m_Name = "";
        internal bool m_Destroyed;
        // As in Unity, the object keeps its instance id across a script reload (StandInReload).
        internal int m_InstanceID = ++s_LastInstanceID;

        /// <summary>Stand-in only: "Assets/..." path of the asset file this object is, or null.
        /// Not public: Unity's Object has no such member (the editor stand-in reads it).</summary>
        internal string StandInAssetPath;

        public Object() { Loaded.Objects.Add(this); }

        public string name { get => m_Name; set => m_Name = value; }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object x, Object y)
        {
            bool xNull = x is null || x.m_Destroyed;
            bool yNull = y is null || y.m_Destroyed;
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        public static implicit operator bool(Object exists) => exists != null;

        public static T Instantiate<T>(T original) where T : Object => (T)original.StandInClone();

        public static void Destroy(Object obj) => obj.StandInDestroy();

        public static void DestroyImmediate(Object obj) => obj.StandInDestroy();

        /// <summary>Makes the copy that Instantiate returns (a shallow copy, named "(Clone)").</summary>
        protected internal virtual Object StandInClone()
        {
            Object copy = (Object)MemberwiseClone();
            copy.m_Name = m_Name + "(Clone)";
            copy.StandInAssetPath = null;
            Loaded.Objects.Add(copy);
            return copy;
        }

        protected internal virtual void StandInDestroy()
        {
            m_Destroyed = true;
            Loaded.Objects.Remove(this);
        }

        /// <summary>A script reload: a new object of this type, with this one's instance id and
        /// name and no message sent, takes this one's place; this one is dropped without a message.
        /// Its serialized fields are then read into it (JsonUtility.FromJsonOverwrite).</summary>
        protected internal virtual Object StandInReload()
        {
            var fresh = (Object)Activator.CreateInstance(GetType(), true);
            fresh.m_InstanceID = m_InstanceID;
            fresh.m_Name = m_Name;
            m_Destroyed = true;
            Loaded.Objects.Remove(this);
            return fresh;
        }

        public override string ToString() => m_Name + " (" + GetType().FullName + ")";
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            var instance = (ScriptableObject)Activator.CreateInstance(type, true);
            instance.StandInCreated();
            return instance;
        }

        /// <summary>Runs once after CreateInstance made the object: Awake, then OnEnable.</summary>
        protected internal virtual void StandInCreated()
        {
            Messages.Send(this, "Awake");
            Messages.Send(this, "OnEnable");
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();

        public GameObject() : this(true) { }

        internal GameObject(bool inScene)
        {
            name = "New Game Object";
            Attach(new Transform());
            if (inScene) Scene.Objects.Add(this);
        }

        public Transform transform => (Transform)m_Components[0];

        public T AddComponent<T>() where T : Component
        {
            var component = (T)Activator.CreateInstance(typeof(T), true);
            Attach(component);
            if (component is Canvas || component is UI.Graphic) UseRectTransform();
            Messages.Send(component as MonoBehaviour, "Awake");
            Messages.Send(component as MonoBehaviour, "OnEnable");
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (var c in m_Components)
                if (c is T found) return found;
            return default;
        }

        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            if (found != null) return found;
            foreach (var child in transform.m_Children)
            {
                found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default;
        }

        void Attach(Component c)
        {
            c.gameObject = this;
            m_Components.Add(c);
        }

        /// <summary>Replaces the Transform by a RectTransform, keeping parent and children (UI objects need one).</summary>
        internal void UseRectTransform()
        {
            if (transform is RectTransform) return;
            Transform old = transform;
            var rt = new RectTransform { gameObject = this };
            m_Components[0] = rt;
            if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
            rt.m_Parent = old.m_Parent;
            foreach (var child in old.m_Children) { rt.m_Children.Add(child); child.m_Parent = rt; }
            old.StandInDestroy();
        }

        protected internal override Object StandInClone()
        {
            GameObject copy = CloneTree();
            copy.name = name + "(Clone)";
            return copy;
        }

        // Copies this object with its components and children into the scene.
        GameObject CloneTree()
        {
            var copy = new GameObject(true) { name = name };
            copy.m_Components.Clear();
            foreach (var c in m_Components) copy.Attach(c.CloneFor());
            foreach (var child in transform.m_Children)
                child.gameObject.CloneTree().transform.SetParent(copy.transform);
            foreach (var c in copy.m_Components)
            {
                Messages.Send(c as MonoBehaviour, "Awake");
                Messages.Send(c as MonoBehaviour, "OnEnable");
            }
            return copy;
        }

        protected internal override void StandInDestroy()
        {
            if (m_Destroyed) return;
            foreach (var child in transform.m_Children.ToArray()) child.gameObject.StandInDestroy();
            transform.SetParent(null);
            foreach (var c in m_Components.ToArray())
            {
                Messages.Send(c as MonoBehaviour, "OnDestroy");
                c.StandInDestroy();
            }
            Scene.Objects.Remove(this);
            base.StandInDestroy();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        protected internal override Object StandInReload()
        {
            var fresh = (Component)base.StandInReload();
            fresh.gameObject = gameObject;
            gameObject.m_Components[gameObject.m_Components.IndexOf(this)] = fresh;
            return fresh;
        }

        internal virtual Component CloneFor()
        {
            var copy = (Component)MemberwiseClone();
            Loaded.Objects.Add(copy);
            return copy;
        }

        protected internal override void StandInDestroy()
        {
            if (!gameObject.m_Destroyed && !(this is Transform)) gameObject.m_Components.Remove(this);
            base.StandInDestroy();
        }
    }

    public class Transform : Component
    {
        internal Transform m_Parent;
        internal List<Transform> m_Children = new List<Transform>();

        public void SetParent(Transform parent)
        {
            m_Parent?.m_Children.Remove(this);
            m_Parent = parent;
            parent?.m_Children.Add(this);
        }

        internal override Component CloneFor()
        {
            var copy = (Transform)base.CloneFor();
            copy.m_Parent = null;
            copy.m_Children = new List<Transform>();
            return copy;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; }
        public Vector2 anchorMax { get; set; }
        public Vector2 anchoredPosition { get; set; }
        public Vector2 pivot { get; set; }
        public Vector2 sizeDelta { get; set; }
    }

    public class MonoBehaviour : Component
    {
    }

    public enum RenderMode
    {
        ScreenSpaceOverlay,
    }

    public class Canvas : Component
    {
        public RenderMode renderMode { get; set; }
    }

    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    // The project also puts it on a method (RuntimeController.OnGUI), so methods are allowed.
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
    }
}

namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEvent<T0>
    {
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Image : Graphic
    {
        public enum Type
        {
            Simple,
            Sliced,
        }

        public Sprite sprite { get; set; }
        public Type type { get; set; }
        public bool hasBorder => sprite != null && !sprite.border.Equals(Vector4.zero);
    }

    public class Text : Graphic
    {
        public string text { get; set; }
        public Font font { get; set; }
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; }
        public HorizontalWrapMode horizontalOverflow { get; set; }
        public VerticalWrapMode verticalOverflow { get; set; }
        public float lineSpacing { get; set; }
    }
}
