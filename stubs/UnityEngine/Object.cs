// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour). Not Unity: a small in-process replacement so the studio's scripts run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Object
    {
        static int s_nextId;
        internal int m_id = ++s_nextId;
        internal string m_name = "";
        // False once destroyed, and for a component made with `new` (never attached): such objects equal null.
        internal bool m_alive;

        public Object() { m_alive = !(this is Component); }

        internal static bool Alive(Object o) => o is not null && o.m_alive;

        public string name
        {
            get => this is Component c && c.m_go is not null ? c.m_go.m_name : m_name;
            set { if (this is Component c && c.m_go is not null) c.m_go.m_name = value; else m_name = value; }
        }
        public int GetInstanceID() => m_id;
        public override string ToString() => Alive(this) ? name + " (" + GetType().FullName + ")" : "null";

        public static bool operator ==(Object a, Object b)
        {
            if (a is null) return !Alive(b);
            if (b is null) return !Alive(a);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);

        public static void Destroy(Object obj) => Engine.DestroyLater(obj);
        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Engine.Clone(original, position, rotation);

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (var go in Engine.objects)
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (var c in go.m_components) if (c.m_alive && type.IsInstanceOfType(c)) found.Add(c);
            }
            var arr = (Object[])Array.CreateInstance(type, found.Count);
            found.CopyTo(arr);
            return arr;
        }
        public static T[] FindObjectsOfType<T>() where T : Object => (T[])FindObjectsOfType(typeof(T));
    }

    public sealed partial class GameObject : Object
    {
        internal Transform m_transform;
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true, m_prefab;
        internal string m_tag = "Untagged";

        /// <summary>The components in add order (the audio step walks them).</summary>
        internal IReadOnlyList<Component> Components => m_components;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, Type.EmptyTypes) { }
        public GameObject(string name, params Type[] components)
        {
            m_name = name;
            bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
            m_transform = rect ? new RectTransform() : new Transform();
            Engine.Attach(this, m_transform);
            Engine.Register(this);
            foreach (var t in components) AddComponent(t);
        }

        public Transform transform => m_transform;
        public GameObject gameObject => this;
        public bool activeSelf => m_activeSelf;
        public bool activeInHierarchy
        {
            get
            {
                for (var go = this; ; go = go.m_transform.m_parent.m_go)
                {
                    if (!go.m_alive || !go.m_activeSelf || go.m_prefab) return false;
                    if (go.m_transform.m_parent is null) return true;
                }
            }
        }
        public void SetActive(bool value)
        {
            if (m_activeSelf == value || !m_alive) return;
            bool was = activeInHierarchy;
            m_activeSelf = value;
            bool now = activeInHierarchy;
            if (was == now) return;
            if (now) Engine.Activate(this); else Engine.Deactivate(this);
        }
        /// <summary>
        /// Accepts any string, whereas Unity throws for a tag that is not defined in the project.
        /// </summary>
        public string tag { get => m_tag; set => m_tag = value; }

        public T GetComponent<T>()
        {
            foreach (var c in m_components) if (c.m_alive && c is T t) return t;
            return default;
        }
        public Component GetComponent(Type type)
        {
            foreach (var c in m_components) if (c.m_alive && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in m_components) if (c.m_alive && c is T t) list.Add(t);
            return list.ToArray();
        }
        public T GetComponentInChildren<T>() { var a = GetComponentsInChildren<T>(); return a.Length > 0 ? a[0] : default; }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            foreach (var c in InChildren(includeInactive)) if (c is T t) list.Add(t);
            return list.ToArray();
        }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            var list = new List<Component>();
            foreach (var c in InChildren(includeInactive)) if (type.IsInstanceOfType(c)) list.Add(c);
            return list.ToArray();
        }
        IEnumerable<Component> InChildren(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            foreach (var c in m_components.ToArray()) if (c.m_alive) yield return c;
            foreach (var child in m_transform.m_children.ToArray())
                foreach (var c in child.m_go.InChildren(includeInactive)) yield return c;
        }
        public T GetComponentInParent<T>()
        {
            for (var t = m_transform; t is not null; t = t.m_parent)
                if (t.m_go.activeInHierarchy) { var c = t.m_go.GetComponent<T>(); if (c is not null) return c; }
            return default;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (!m_alive || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent: cannot add " + type + " to " + m_name);
                return null;
            }
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (r.m_Type0 != null && !r.m_Type0.IsAbstract && GetComponent(r.m_Type0) is null) AddComponent(r.m_Type0);
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(m_transform is RectTransform)) Engine.MakeRect(this);
                return m_transform;
            }
            var comp = (Component)Activator.CreateInstance(type, true);
            Engine.Attach(this, comp);
            Engine.Added(comp);
            return comp;
        }

        /// <summary>
        /// Matches the whole name exactly; Unity also treats a name containing '/' as a path
        /// through the hierarchy, which this stub does not.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (var go in Engine.objects) if (go.m_name == name && go.activeInHierarchy) return go;
            return null;
        }
        /// <summary>
        /// A tag that nothing has gives null here, whereas Unity throws when the tag is not defined
        /// in the project.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (var go in Engine.objects) if (go.m_tag == tag && go.activeInHierarchy) return go;
            return null;
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var list = new List<GameObject>();
            foreach (var go in Engine.objects) if (go.m_tag == tag && go.activeInHierarchy) list.Add(go);
            return list.ToArray();
        }
    }

    public partial class Component : Object
    {
        internal GameObject m_go;
        public GameObject gameObject => m_go;
        public Transform transform => m_go?.m_transform;
        public T GetComponent<T>() => m_go.GetComponent<T>();
        public T[] GetComponents<T>() => m_go.GetComponents<T>();
        public T GetComponentInChildren<T>() => m_go.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_go.GetComponentsInChildren<T>(includeInactive);
    }

    public partial class Behaviour : Component
    {
        internal bool m_enabled = true;
        public bool enabled
        {
            get => m_enabled;
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (this is MonoBehaviour mb) Engine.EnabledChanged(mb);
            }
        }
        public bool isActiveAndEnabled => m_enabled && m_alive && m_go.activeInHierarchy;
    }

    public partial class MonoBehaviour : Behaviour
    {
        // Message bookkeeping: Awake sent; OnEnable sent (and no OnDisable since); Start sent or queued.
        internal bool m_awoken, m_enabledSent, m_started, m_startQueued;

        public Coroutine StartCoroutine(IEnumerator routine) => Scheduler.Start(this, routine);
        public void StopCoroutine(IEnumerator routine) => Scheduler.Stop(this, routine);
        public void StopAllCoroutines() => Scheduler.StopAll(this);
        public void Invoke(string methodName, float time) => Scheduler.Invoke(this, methodName, time);
    }

    public partial class ScriptableObject : Object
    {
        /// <summary>
        /// Only runs the constructor, whereas Unity's CreateInstance also sends Awake and OnEnable
        /// to the new object.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }
}
