// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Transform):
// a plain replacement so the project's code runs without the engine. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Marks the object destroyed at once, so it equals null on the very next line; Unity destroys
    /// it only after the current update loop.
    /// </summary>
    public class Object
    {
        public string name;
        internal bool destroyed;

        internal virtual bool IsDestroyed { get { return destroyed; } }

        public static void Destroy(Object obj)
        {
            if ((object)obj != null) obj.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject gameObject = target as GameObject ?? ((Component)target).gameObject;
            // Unity applies DontDestroyOnLoad only to root objects or components on them; this
            // stub marks any object, and IsKept then passes the mark down to its children.
            gameObject.keptOnLoad = true;
        }

        /// <summary>
        /// Components of active objects that are not destroyed, in the order they were made
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Component
        {
            return GameObject.All.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        }

        public static T FindObjectOfType<T>() where T : Component
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.IsDestroyed;
            bool bNull = (object)b == null || b.IsDestroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other) { return ReferenceEquals(this, other); }

        public override int GetHashCode() { return base.GetHashCode(); }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> All = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool keptOnLoad;

        public GameObject(string name)
        {
            this.name = name;
            All.Add(this);
            transform = AddComponent<Transform>();
        }

        public Transform transform { get; private set; }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy
        {
            get { return activeSelf && !IsDestroyed && ((object)transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        internal override bool IsDestroyed
        {
            get { return destroyed || ((object)transform.parent != null && transform.parent.gameObject.IsDestroyed); }
        }

        internal bool IsKept
        {
            get { return keptOnLoad || ((object)transform.parent != null && transform.parent.gameObject.IsKept); }
        }

        /// <summary>
        /// Only sets the flag: unlike Unity, no OnEnable or OnDisable is called on the object's
        /// behaviours.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }

        /// <summary>
        /// Adds a component; a MonoBehaviour gets its Awake at once and its Start before its first frame
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                behaviour.CallByName("Awake");
                EngineLoop.PendingStarts.Add(behaviour);
            }
            return component;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        internal override bool IsDestroyed { get { return destroyed || gameObject.IsDestroyed; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
        public Transform parent;
    }
}
