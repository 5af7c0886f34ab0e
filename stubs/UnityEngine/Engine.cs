// Stand-in for the Unity engine's player loop: the scene's objects, messages sent by name, the
// frame's steps, destroying and copying objects, loading scenes. Not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Engine
    {
        /// <summary>Live scene objects (prefabs excluded) in creation order.</summary>
        internal static readonly List<GameObject> objects = new List<GameObject>();
        /// <summary>Live attached MonoBehaviours in add order.</summary>
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<GameObject> prefabs = new List<GameObject>();

        // While above 0 (a scene builder or Instantiate runs), Awake/OnEnable wait in pendingWake.
        static int deferDepth;
        static readonly List<GameObject> pendingWake = new List<GameObject>();
        static readonly HashSet<GameObject> wakeSet = new HashSet<GameObject>();
        static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        static readonly List<Object> pendingDestroy = new List<Object>();

        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string activeScene = "";
        static string pendingLoad;
        static readonly List<AsyncOperation> pendingLoadOps = new List<AsyncOperation>();
        internal static bool inFrame, quitPending, quitSent;

        // ---- messages ----

        static readonly Dictionary<(Type, string), (MethodInfo m, int n)> s_methods = new Dictionary<(Type, string), (MethodInfo, int)>();

        /// <summary>The method a message of that name calls on type t (public or private, on t or a base), or null.</summary>
        internal static MethodInfo Method(Type t, string name, out int paramCount)
        {
            if (!s_methods.TryGetValue((t, name), out var found))
            {
                for (var k = t; k != null && k != typeof(MonoBehaviour) && found.m == null; k = k.BaseType)
                    foreach (var mi in k.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                        if (mi.Name == name && !mi.IsGenericMethodDefinition && mi.GetParameters().Length <= 1) { found = (mi, mi.GetParameters().Length); break; }
                s_methods[(t, name)] = found;
            }
            paramCount = found.n;
            return found.m;
        }

        /// <summary>Calls a message on a behaviour by name; an exception is logged. Returns what the method returned.</summary>
        internal static object Call(MonoBehaviour mb, string name, object arg = null)
        {
            var m = Method(mb.GetType(), name, out int n);
            if (m == null) return null;
            try { return m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, n == 0 ? null : new[] { arg }, null); }
            catch (Exception e) { Debug.LogException(e); return null; }
        }

        /// <summary>Sends a message to the enabled behaviours of an active object.</summary>
        internal static void SendTo(GameObject go, string name, object arg = null)
        {
            if (!Object.Alive(go)) return;
            foreach (var c in go.m_components.ToArray())
                if (c is MonoBehaviour mb && mb.isActiveAndEnabled) Call(mb, name, arg);
        }

        /// <summary>A frame step: the message to every started, enabled behaviour of an active object.</summary>
        static void Send(string name)
        {
            foreach (var mb in behaviours.ToArray())
                if (mb.m_started && mb.m_alive && mb.m_enabled && mb.m_go.activeInHierarchy) Call(mb, name);
        }

        // ---- creation, activation ----

        internal static void Attach(GameObject go, Component c)
        {
            c.m_go = go;
            c.m_alive = true;
            go.m_components.Add(c);
            if (c is MonoBehaviour mb) behaviours.Add(mb);
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
            if (deferDepth > 0) AddWake(go);
        }

        /// <summary>A component was added: Awake/OnEnable now, or when the scene build / copy ends.</summary>
        internal static void Added(Component c)
        {
            if (!(c is MonoBehaviour mb) || c.m_go.m_prefab) return;
            if (deferDepth > 0) AddWake(c.m_go);
            else if (c.m_go.activeInHierarchy) Wake(mb);
        }

        static void AddWake(GameObject go) { if (wakeSet.Add(go)) pendingWake.Add(go); }

        static void FlushWake()
        {
            while (deferDepth == 0 && pendingWake.Count > 0)
            {
                var list = pendingWake.OrderBy(g => g.m_id).ToList();
                pendingWake.Clear();
                wakeSet.Clear();
                foreach (var go in list) WakeObject(go);
            }
        }

        static void WakeObject(GameObject go)
        {
            foreach (var c in go.m_components.ToArray())
                if (c is MonoBehaviour mb && mb.m_alive && go.activeInHierarchy) Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.m_awoken) { mb.m_awoken = true; Call(mb, "Awake"); }
            if (mb.m_alive && mb.m_enabled && !mb.m_enabledSent && mb.m_go.activeInHierarchy)
            {
                mb.m_enabledSent = true;
                Call(mb, "OnEnable");
                QueueStart(mb);
            }
        }

        static void QueueStart(MonoBehaviour mb)
        {
            if (mb.m_started || mb.m_startQueued) return;
            mb.m_startQueued = true;
            pendingStart.Add(mb);
        }

        /// <summary>go has just become active in the hierarchy: wake it and its active children.</summary>
        internal static void Activate(GameObject go)
        {
            if (deferDepth > 0) AddWake(go); else WakeObject(go);
            foreach (var child in go.m_transform.m_children.ToArray())
                if (child.m_go.activeInHierarchy) Activate(child.m_go);
        }

        /// <summary>go has just gone inactive: OnDisable, coroutines stopped, the same for its children.</summary>
        internal static void Deactivate(GameObject go)
        {
            foreach (var c in go.m_components.ToArray())
                if (c is MonoBehaviour mb)
                {
                    Scheduler.StopAll(mb);
                    if (mb.m_enabledSent) { mb.m_enabledSent = false; Call(mb, "OnDisable"); }
                }
            foreach (var child in go.m_transform.m_children.ToArray())
                if (child.m_go.m_activeSelf && child.m_go.m_alive) Deactivate(child.m_go);
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (!mb.m_alive || !mb.m_awoken || !mb.m_go.activeInHierarchy) return;
            if (mb.m_enabled && !mb.m_enabledSent) { mb.m_enabledSent = true; Call(mb, "OnEnable"); QueueStart(mb); }
            else if (!mb.m_enabled && mb.m_enabledSent) { mb.m_enabledSent = false; Call(mb, "OnDisable"); }
        }

        /// <summary>Replaces go's Transform by a RectTransform in place.</summary>
        internal static void MakeRect(GameObject go)
        {
            var old = go.m_transform;
            var rt = new RectTransform { m_go = go, m_alive = true, m_localPosition = old.m_localPosition, m_localRotation = old.m_localRotation, m_localScale = old.m_localScale, m_parent = old.m_parent };
            if (old.m_parent is not null) old.m_parent.m_children[old.m_parent.m_children.IndexOf(old)] = rt;
            rt.m_children.AddRange(old.m_children);
            foreach (var c in rt.m_children) c.m_parent = rt;
            go.m_components[go.m_components.IndexOf(old)] = rt;
            go.m_transform = rt;
            old.m_alive = false;
        }

        static List<GameObject> Subtree(GameObject go, List<GameObject> into = null)
        {
            into ??= new List<GameObject>();
            into.Add(go);
            foreach (var c in go.m_transform.m_children) Subtree(c.m_go, into);
            return into;
        }

        // ---- destroying ----

        internal static void DestroyLater(Object obj)
        {
            if (Object.Alive(obj)) pendingDestroy.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.Alive(obj)) return;
            if (obj is GameObject go)
            {
                var all = Subtree(go);
                foreach (var g in all) foreach (var c in g.m_components.ToArray()) if (c is MonoBehaviour mb) Disable(mb);
                foreach (var g in all) foreach (var c in g.m_components.ToArray()) if (c is MonoBehaviour mb && mb.m_awoken) Call(mb, "OnDestroy");
                go.m_transform.m_parent?.m_children.Remove(go.m_transform);
                go.m_transform.m_parent = null;
                foreach (var g in all) { g.m_alive = false; foreach (var c in g.m_components) c.m_alive = false; }
                objects.RemoveAll(g => !g.m_alive);
                behaviours.RemoveAll(b => !b.m_alive);
                prefabs.RemoveAll(g => !g.m_alive);
            }
            else if (obj is Component comp)
            {
                if (comp is Transform) { Debug.LogError("Destroying the Transform of " + comp.name + " is not allowed"); return; }
                if (comp is MonoBehaviour mb)
                {
                    Disable(mb);
                    if (mb.m_awoken) Call(mb, "OnDestroy");
                    behaviours.Remove(mb);
                }
                comp.m_alive = false;
                comp.m_go.m_components.Remove(comp);
            }
            else obj.m_alive = false;
        }

        static void Disable(MonoBehaviour mb)
        {
            Scheduler.StopAll(mb);
            Scheduler.CancelInvokes(mb);
            if (mb.m_enabledSent) { mb.m_enabledSent = false; Call(mb, "OnDisable"); }
        }

        static void RunDestroys()
        {
            for (int guard = 0; guard < 16 && pendingDestroy.Count > 0; guard++)
            {
                var due = pendingDestroy.ToList();
                pendingDestroy.Clear();
                foreach (var obj in due) DestroyNow(obj);
            }
        }

        // ---- prefabs and copies ----

        internal static GameObject MakePrefab(GameObject go)
        {
            if (!Object.Alive(go)) return go;
            if (go.activeInHierarchy) Deactivate(go);
            go.m_transform.m_parent?.m_children.Remove(go.m_transform);
            go.m_transform.m_parent = null;
            foreach (var g in Subtree(go)) { g.m_prefab = true; objects.Remove(g); if (wakeSet.Remove(g)) pendingWake.Remove(g); }
            prefabs.Add(go);
            return go;
        }

        internal static Object Clone(Object original, Vector3 position, Quaternion rotation)
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original as Component)?.m_go;
            if (srcGo is null)
            {
                var copy = original.CloneAsset();
                copy.m_name = original.m_name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root;
            deferDepth++;
            try
            {
                root = CopyTree(srcGo, map);
                root.m_name = srcGo.m_name + "(Clone)";
                foreach (var pair in map)
                    if (pair.Key is Component c && !(c is Transform) || pair.Key is RectTransform) CopyFields(pair.Key, pair.Value, map, 0);
                var t = root.m_transform;
                t.position = position;
                t.rotation = rotation;
            }
            finally { deferDepth--; }
            FlushWake();
            return original is GameObject ? root : map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var dst = new GameObject(src.m_name, src.m_transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            dst.m_activeSelf = src.m_activeSelf;
            dst.tag = src.tag;
            map[src] = dst;
            Transform st = src.m_transform, dt = dst.m_transform;
            map[st] = dt;
            dt.m_localPosition = st.m_localPosition; dt.m_localRotation = st.m_localRotation; dt.m_localScale = st.m_localScale;
            foreach (var c in src.m_components)
            {
                if (c is Transform || !c.m_alive) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                Attach(dst, cc);
                map[c] = cc;
            }
            foreach (var child in st.m_children.ToArray())
            {
                var cd = CopyTree(child.m_go, map);
                cd.m_transform.m_parent = dt;
                dt.m_children.Add(cd.m_transform);
            }
            return dst;
        }

        static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();
        static FieldInfo[] Fields(Type t)
        {
            if (!s_fields.TryGetValue(t, out var f))
                s_fields[t] = f = t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return f;
        }

        /// <summary>Copies the fields of src into dst (declared on its own types and bases; the engine's bookkeeping excluded).</summary>
        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            for (var t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                if (t == typeof(Object) || t == typeof(Component) || t == typeof(Transform) || t == typeof(MonoBehaviour)) continue;
                if (t == typeof(Behaviour)) { ((Behaviour)dst).m_enabled = ((Behaviour)src).m_enabled; continue; }
                // Every instance field without [NonSerialized] is copied, including private fields
                // that lack [SerializeField] and the backing fields of auto-properties. Unity's
                // Instantiate copies only serialized fields, so in Unity a private unserialized
                // field in the copy keeps the value its own initializer gave it. Here the copy
                // takes the original's value instead.
                foreach (var f in Fields(t)) if (!f.IsDefined(typeof(NonSerializedAttribute), false)) f.SetValue(dst, Remap(f.GetValue(src), map, depth));
            }
        }

        /// <summary>A field's value in the copy: references into the copied hierarchy point at the copies,
        /// arrays and Lists are new ones, plain data classes are copied as Unity does.</summary>
        static object Remap(object v, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                // A null field stays null in the copy. Unity's serializer gives a serialized field
                // of a [Serializable] class type a new instance in the copy instead of null.
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case Array a:
                    var ac = (Array)a.Clone();
                    if (a.Rank == 1 && !a.GetType().GetElementType().IsValueType)
                        for (int i = 0; i < ac.Length; i++) ac.SetValue(Remap(ac.GetValue(i), map, depth + 1), i);
                    return ac;
            }
            var t = v.GetType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) list.Add(Remap(e, map, depth + 1));
                return list;
            }
            if (depth < 8 && CopiedByValue(t))
            {
                var copy = RuntimeHelpers.GetUninitializedObject(t);
                CopyFields(v, copy, map, depth + 1);
                return copy;
            }
            // Dictionaries, HashSets and other classes from System namespaces come back as the
            // same instance here, so the copy and the original share them. Unity does not
            // serialize a Dictionary, so in Unity the copy keeps the one its own field initializer
            // created.
            return v;
        }

        /// <summary>Plain data classes that a copy gets its own instance of: [Serializable] ones and the
        /// engine's own (UnityEvent and the like); not delegates, routines or .NET's types.</summary>
        static bool CopiedByValue(Type t) =>
            t.IsClass && !typeof(Delegate).IsAssignableFrom(t) && !typeof(YieldInstruction).IsAssignableFrom(t) && !typeof(IEnumerator).IsAssignableFrom(t)
            && (t.Namespace == null || !t.Namespace.StartsWith("System"))
            && (t.IsDefined(typeof(SerializableAttribute), false) || t.Namespace != null && t.Namespace.StartsWith("UnityEngine"));

        // ---- scenes ----

        internal static bool RequestLoad(string name, AsyncOperation op = null)
        {
            if (!scenes.ContainsKey(name)) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered."); return false; }
            if (op != null) pendingLoadOps.Add(op);
            if (inFrame) pendingLoad = name;
            else LoadNow(name);
            return true;
        }

        static void LoadNow(string name)
        {
            pendingLoad = null;
            foreach (var go in objects.ToArray())
                if (go.m_alive && go.m_transform.m_parent is null) DestroyNow(go);
            pendingDestroy.RemoveAll(o => !Object.Alive(o));
            activeScene = name;
            Build(scenes[name]);
            foreach (var op in pendingLoadOps) op.SetDone();
            pendingLoadOps.Clear();
        }

        /// <summary>Runs a builder with Awake/OnEnable held back until it returns, as a scene file loads.</summary>
        internal static void Build(Action builder)
        {
            deferDepth++;
            try { builder(); }
            finally { deferDepth--; }
            FlushWake();
        }

        // ---- the frame ----

        internal static void RunFrame(Action frameStarted)
        {
            inFrame = true;
            Time.s_frame++;
            try
            {
                Input.BeginFrame();
                EngineHost.Host.Guard(frameStarted);
                RunStarts();
                MouseMessages();
                Send("Update");
                Scheduler.Step(false);
                Scheduler.RunInvokes();
                Send("LateUpdate");
                GUI.BeginFrame();
                Send("OnGUI");
                GUI.EndFrame();
                EngineHost.Host.Guard(EngineHost.Host.AudioStep);
                Scheduler.Step(true);
                // Objects passed to Destroy during the frame go only here, after OnGUI and after
                // the end-of-frame coroutines. OnGUI and WaitForEndOfFrame routines therefore
                // still see them alive. Unity destroys them after the Update loop and before
                // rendering, so in Unity they are already gone by OnGUI.
                RunDestroys();
                if (pendingLoad != null) LoadNow(pendingLoad);
                if (quitPending) SendQuit();
                Input.EndFrame();
            }
            finally { inFrame = false; }
            Time.s_time += Time.deltaTime;
        }

        static void RunStarts()
        {
            var list = pendingStart.ToArray();
            pendingStart.Clear();
            foreach (var mb in list)
            {
                mb.m_startQueued = false;
                if (mb.m_started || !mb.isActiveAndEnabled) continue;
                mb.m_started = true;
                if (Call(mb, "Start") is IEnumerator routine) Scheduler.Start(mb, routine);
            }
        }

        static GameObject s_over, s_pressed;

        /// <summary>OnMouse* (and OnPointerDown on a press, a Button's click on press and release) to the object the host points at.</summary>
        static void MouseMessages()
        {
            var target = EngineHost.Host.PointerTarget;
            if (!Object.Alive(target) || !target.activeInHierarchy) target = null;
            if (!ReferenceEquals(s_over, target))
            {
                if (s_over is not null) SendTo(s_over, "OnMouseExit");
                s_over = target;
                if (target is not null) SendTo(target, "OnMouseEnter");
            }
            if (target is not null) SendTo(target, "OnMouseOver");
            if (Input.GetMouseButtonDown(0) && target is not null) { s_pressed = target; SendTo(target, "OnMouseDown"); EngineHost.Host.Guard(() => EngineHost.Host.UIPointerDown(target)); }
            else if (Input.GetMouseButton(0) && s_pressed is not null) SendTo(s_pressed, "OnMouseDrag");
            if (Input.GetMouseButtonUp(0) && s_pressed is not null)
            {
                SendTo(s_pressed, "OnMouseUp");
                if (ReferenceEquals(s_pressed, target)) { SendTo(target, "OnMouseUpAsButton"); EngineHost.Host.Guard(() => EngineHost.Host.ClickButton(target.GetComponent<UnityEngine.UI.Button>())); }
                s_pressed = null;
            }
        }

        internal static void RequestQuit()
        {
            EngineHost.Host.QuitRequested = true;
            if (inFrame) quitPending = true; else SendQuit();
        }

        static void SendQuit()
        {
            quitPending = false;
            if (quitSent) return;
            quitSent = true;
            foreach (var mb in behaviours.ToArray()) if (mb.isActiveAndEnabled) Call(mb, "OnApplicationQuit");
        }

        /// <summary>Destroys everything and clears the engine's state (tests); registered scenes stay.</summary>
        internal static void Reset()
        {
            foreach (var go in objects.Where(g => g.m_transform.m_parent is null).Concat(prefabs).ToArray()) DestroyNow(go);
            objects.Clear(); behaviours.Clear(); prefabs.Clear();
            pendingWake.Clear(); wakeSet.Clear(); pendingStart.Clear(); pendingDestroy.Clear(); pendingLoadOps.Clear();
            pendingLoad = null; activeScene = ""; deferDepth = 0;
            quitPending = quitSent = false;
            s_over = s_pressed = null;
            Scheduler.Reset();
            Time.s_time = 0; Time.s_frame = 0;
            Input.Reset();
            Random.s_rng = new System.Random(Random.Seed);
            GUI.Reset();
        }
    }

    public partial class Object
    {
        /// <summary>A copy of a plain asset (material, clip, scriptable object) for Instantiate.</summary>
        internal Object CloneAsset()
        {
            // MemberwiseClone is shallow, so arrays, Lists and other reference fields of the asset
            // are shared with its copy. Unity's Instantiate of a ScriptableObject gives the copy
            // its own serialized arrays and Lists.
            var o = (Object)MemberwiseClone();
            o.m_id = ++s_nextId;
            return o;
        }
    }
}
