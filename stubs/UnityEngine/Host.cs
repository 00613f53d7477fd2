// Stand-in for the Unity player itself: the world of live objects, messages sent by reflection
// (Awake, OnEnable, Start, Update, OnTrigger*, OnCollision*), coroutines, Destroy, Instantiate
// (deep clone with references inside the tree remapped), scene loading and the frame loop that
// a host program (the example or a test) drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>What the host program does in Unity's place: registers scenes, loads them, steps frames.</summary>
    public static class Host
    {
        /// <summary>Length of one frame in unscaled seconds.</summary>
        public static float FrameTime = 1f / 30f;
        /// <summary>Every line the scripts and the engine logged.</summary>
        public static readonly List<string> Log = new List<string>();
        /// <summary>Exceptions thrown by messages and coroutines, and coroutines that could not start.</summary>
        public static readonly List<string> Errors = new List<string>();
        /// <summary>Events sent through Analytics.CustomEvent: name and data.</summary>
        public static readonly List<KeyValuePair<string, IDictionary<string, object>>> AnalyticsEvents =
            new List<KeyValuePair<string, IDictionary<string, object>>>();

        internal static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();

        /// <summary>Empties the world: objects, scenes, logs, time and input back to their defaults.</summary>
        public static void Reset()
        {
            World.Clear();
            scenes.Clear();
            Log.Clear();
            Errors.Clear();
            AnalyticsEvents.Clear();
            Time.Reset();
            Input.mousePosition = Vector3.zero;
            Input.touches.Clear();
            Screen.width = 1920;
            Screen.height = 1080;
            Application.systemLanguage = SystemLanguage.English;
            EventSystems.EventSystem.current = null;
            SceneManager.activeIndex = -1;
        }

        /// <summary>Registers the code that builds the objects of a scene.</summary>
        public static void RegisterScene(int buildIndex, Action build) => scenes[buildIndex] = build;

        /// <summary>Loads a scene at once: the old scene's objects go, the builder runs, then Awake/OnEnable.</summary>
        public static void LoadScene(int buildIndex) => World.LoadScene(buildIndex);

        /// <summary>Marks a root object as a prefab: an asset outside the scene that only Instantiate uses.</summary>
        public static GameObject Prefab(GameObject root)
        {
            root.isPrefab = true;
            return root;
        }

        /// <summary>Runs the given number of frames.</summary>
        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++) World.Frame();
        }

        /// <summary>Runs frames for about the given number of unscaled seconds.</summary>
        public static void Run(float seconds) => Step(Math.Max(1, (int)Math.Round(seconds / FrameTime)));
    }

    /// <summary>Finds and invokes a script's message methods by name, any access level, as Unity does.</summary>
    internal static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Find(Type type, string name)
        {
            if (cache.TryGetValue((type, name), out var m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                if (m != null) break;
            }
            cache[(type, name)] = m;
            return m;
        }

        /// <summary>Sends a message; an exception is logged and the frame goes on.</summary>
        internal static void Send(Component c, string name, object arg = null)
        {
            if (!(c is MonoBehaviour mb) || c.destroyed) return;
            MethodInfo m = Find(c.GetType(), name);
            if (m == null) return;
            object result = Invoke(mb, m, arg);
            // Any message method that returns an IEnumerator is started as a coroutine here,
            // Update included. Unity does this for Start and some event messages, but it rejects
            // Update written as a coroutine with a script error.
            if (result is IEnumerator e) World.StartCoroutine(mb, e, null);
        }

        internal static object Invoke(MonoBehaviour mb, MethodInfo m, object arg)
        {
            try
            {
                return m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException ex)
            {
                World.Error($"{ex.InnerException.GetType().Name} in {mb.GetType().Name}.{m.Name} on '{mb.name}': {ex.InnerException.Message}\n{ex.InnerException.StackTrace}");
                return null;
            }
        }

        internal static IEnumerator InvokeCoroutine(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo m = Find(mb.GetType(), name);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                World.Error($"Coroutine '{name}' couldn't be started on {mb.GetType().Name} '{mb.name}'!");
                return null;
            }
            return Invoke(mb, m, arg) as IEnumerator;
        }
    }

    internal static class World
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float time)> pendingDestroy = new List<(Object, float)>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        static bool deferred;
        internal static int frameCount;

        internal static void Clear()
        {
            foreach (GameObject g in Objects.ToList()) Kill(g);
            Objects.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            loads.Clear();
            Physics.Clear();
            deferred = false;
            frameCount = 0;
        }

        internal static void Error(string message)
        {
            Host.Errors.Add(message);
            Host.Log.Add("ERROR " + message);
        }

        internal static void Register(GameObject g) => Objects.Add(g);

        static bool Live(Component c) => !c.destroyed && !c.m_GameObject.destroyed && c.m_GameObject.InScene;

        // ---- activation -------------------------------------------------------------------

        static void Activate(Component c)
        {
            if (!Live(c) || !c.m_GameObject.activeInHierarchy) return;
            if (!c.awoken)
            {
                c.awoken = true;
                Messages.Send(c, "Awake");
                if (!Live(c) || !c.m_GameObject.activeInHierarchy) return;
            }
            if ((!(c is Behaviour b) || b.enabled) && !c.enableSent)
            {
                c.enableSent = true;
                c.OnEnableInternal();
                Messages.Send(c, "OnEnable");
            }
        }

        static void Deactivate(Component c)
        {
            if (c.enableSent)
            {
                c.enableSent = false;
                c.OnDisableInternal();
                Messages.Send(c, "OnDisable");
            }
        }

        internal static void ComponentAdded(Component c)
        {
            if (!deferred) Activate(c);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (deferred || !Live(b) || !b.m_GameObject.activeInHierarchy) return;
            if (b.enabled) Activate(b);
            else Deactivate(b);
        }

        static IEnumerable<GameObject> Tree(GameObject g)
        {
            yield return g;
            foreach (Transform c in g.transform.children.ToList())
                foreach (GameObject d in Tree(c.gameObject)) yield return d;
        }

        internal static void HierarchyChanged(GameObject g, bool wasActive)
        {
            if (deferred || !g.InScene || g.activeInHierarchy == wasActive) return;
            if (g.activeInHierarchy)
            {
                foreach (GameObject d in Tree(g).ToList())
                    if (d.activeInHierarchy)
                        foreach (Component c in d.components.ToList()) Activate(c);
            }
            else
            {
                foreach (GameObject d in Tree(g).ToList())
                    foreach (Component c in d.components.ToList())
                    {
                        Deactivate(c);
                        if (c is MonoBehaviour mb)
                            foreach (Coroutine co in mb.coroutines.ToList()) co.Stop();
                    }
            }
        }

        /// <summary>Builds objects with messages held back, then sends Awake and OnEnable to all of them.</summary>
        internal static void Build(Action build)
        {
            bool outer = deferred;
            deferred = true;
            try
            {
                build();
            }
            finally
            {
                deferred = outer;
            }
            if (outer) return;
            foreach (GameObject g in Objects.ToList())
                if (g.InScene && g.activeInHierarchy)
                    foreach (Component c in g.components.ToList()) Activate(c);
        }

        // ---- find ---------------------------------------------------------------------------

        internal static GameObject Find(string name)
        {
            string[] path = name.Split('/');
            bool rooted = name.StartsWith("/");
            if (rooted) path = path.Skip(1).ToArray();
            foreach (GameObject g in Objects)
            {
                if (!g.InScene || !g.activeInHierarchy || g.name != path[path.Length - 1]) continue;
                Transform t = g.transform;
                bool match = true;
                for (int i = path.Length - 2; i >= 0 && match; i--)
                {
                    t = t.parent;
                    match = t != null && t.name == path[i];
                }
                if (match && (!rooted || t.parent == null)) return g;
            }
            return null;
        }

        // ---- destroy ------------------------------------------------------------------------

        internal static void Destroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null)) return;
            // A prefab root is queued and later deleted like any scene object. Unity's Destroy
            // refuses assets such as prefabs and logs an error instead.
            pendingDestroy.Add((obj, Time.time + t));
        }

        static void Kill(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject g)
            {
                foreach (Transform c in g.transform.children.ToList()) Kill(c.gameObject);
                foreach (Component c in g.components.ToList()) KillComponent(c);
                g.transform.m_Parent?.children.Remove(g.transform);
                g.transform.m_Parent = null;
                g.destroyed = true;
                Objects.Remove(g);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
            }
            else if (obj is Component c)
            {
                KillComponent(c);
                c.m_GameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void KillComponent(Component c)
        {
            // Only OnDisable reaches a destroyed script here and OnDestroy is never sent. Unity
            // calls OnDestroy on destroyed scripts whose object had been active.
            if (c.m_GameObject.activeInHierarchy) Deactivate(c);
            if (c is MonoBehaviour mb)
                foreach (Coroutine co in mb.coroutines.ToList()) co.Stop();
            c.destroyed = true;
        }

        static void FlushDestroy()
        {
            var due = pendingDestroy.Where(p => p.time <= Time.time).ToList();
            foreach (var p in due)
            {
                pendingDestroy.Remove(p);
                Kill(p.obj);
            }
        }

        // ---- instantiate --------------------------------------------------------------------

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            if (original is GameObject go)
                return CloneTree(go, position, rotation, parent);
            if (original is Component comp)
            {
                GameObject copy = CloneTree(comp.gameObject, position, rotation, parent);
                int index = comp.gameObject.components.IndexOf(comp);
                return copy.components[index];
            }
            Object o = (Object)Activator.CreateInstance(original.GetType(), true);
            CopyFields(original, o, null);
            o.name = original.name + "(Clone)";
            return o;
        }

        static GameObject CloneTree(GameObject original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = null;
            bool outer = deferred;
            deferred = true;
            try
            {
                copy = CopyObject(original, map);
                foreach (var pair in map)
                    if (pair.Key is Component)
                        CopyFields(pair.Key, pair.Value, map);
                copy.name = original.name + "(Clone)";
                copy.isPrefab = false;
                if (parent != null) copy.transform.SetParent(parent, false);
                if (position.HasValue) copy.transform.position = position.Value;
                if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            }
            finally
            {
                deferred = outer;
            }
            if (!deferred && copy.InScene && copy.activeInHierarchy)
                foreach (GameObject d in Tree(copy).ToList())
                    if (d.activeInHierarchy)
                        foreach (Component c in d.components.ToList()) Activate(c);
            return copy;
        }

        static GameObject CopyObject(GameObject original, Dictionary<Object, Object> map)
        {
            var t = (Transform)Activator.CreateInstance(original.transform.GetType(), true);
            var copy = new GameObject(original.name, t);
            copy.m_ActiveSelf = original.m_ActiveSelf;
            copy.tag = original.tag;
            copy.layer = original.layer;
            map[original] = copy;
            map[original.transform] = t;
            foreach (Component c in original.components)
            {
                if (c is Transform || c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.m_GameObject = copy;
                copy.components.Add(nc);
                map[c] = nc;
            }
            foreach (Transform child in original.transform.children)
            {
                if (child.destroyed) continue;
                GameObject cc = CopyObject(child.gameObject, map);
                cc.transform.m_Parent = t;
                t.children.Add(cc.transform);
            }
            return copy;
        }

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        /// <summary>Fields Unity would serialize: the engine's own state, and a script's public or [SerializeField] fields.</summary>
        static FieldInfo[] SerializedFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var fields)) return fields;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(World).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
#pragma warning disable SYSLIB0050
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
#pragma warning restore SYSLIB0050
                    if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    list.Add(f);
                }
            }
            fields = list.ToArray();
            fieldCache[type] = fields;
            return fields;
        }

        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
                f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o)
                return map != null && map.TryGetValue(o, out var mapped) ? mapped : o;
            if (v is Array arr)
            {
                var copy = (Array)arr.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(copy.GetValue(i), map), i);
                return copy;
            }
            if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (object item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            // Any other reference is handed over as is, so an instance of a [Serializable] class,
            // or a dictionary, ends up shared by the original and the clone. Unity's Instantiate
            // gives the clone its own copy of serializable class fields and does not carry over
            // types it cannot serialize.
            return v;
        }

        // ---- coroutines ---------------------------------------------------------------------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner.m_GameObject.activeInHierarchy)
            {
                Error($"Coroutine couldn't be started because the game object '{owner.name}' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, root = routine, methodName = methodName, frame = frameCount };
            co.stack.Push(routine);
            owner.coroutines.Add(co);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static bool Ready(Coroutine co)
        {
            switch (co.waitFor)
            {
                case WaitForSeconds _: return Time.time >= co.wakeTime;
                case AsyncOperation op: return op.isDone;
                case Coroutine other: return other.finished;
                default: return frameCount > co.frame;
            }
        }

        static void Advance(Coroutine co)
        {
            while (!co.finished)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception ex)
                {
                    Error($"{ex.GetType().Name} in coroutine of {co.owner.GetType().Name} on '{co.owner.name}': {ex.Message}\n{ex.StackTrace}");
                    co.Stop();
                    return;
                }
                if (co.finished) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0)
                    {
                        co.Stop();
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.waitFor = y;
                co.frame = frameCount;
                if (y is WaitForSeconds w) co.wakeTime = Time.time + w.seconds;
                return;
            }
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.finished || !Live(co.owner) || !co.owner.m_GameObject.activeInHierarchy)
                {
                    coroutines.Remove(co);
                    if (!co.finished && !Live(co.owner)) co.Stop();
                    continue;
                }
                if (Ready(co)) Advance(co);
            }
            coroutines.RemoveAll(c => c.finished);
        }

        // ---- scenes -------------------------------------------------------------------------

        internal static void LoadScene(int index)
        {
            foreach (GameObject g in Objects.ToList())
                if (!g.isPrefab && g.transform.parent == null) Kill(g);
            pendingDestroy.RemoveAll(p => p.obj.destroyed || (p.obj is GameObject g && !g.InScene) || (p.obj is Component c && c.m_GameObject.destroyed));
            Physics.Clear();
            SceneManager.activeIndex = index;
            Host.Log.Add($"Loaded scene {index}");
            if (Host.scenes.TryGetValue(index, out var build)) Build(build);
        }

        static void RunLoads()
        {
            foreach (AsyncOperation op in loads.ToList())
            {
                if (op.m_Progress < 0.9f) op.m_Progress = Math.Min(0.9f, op.m_Progress + 0.3f);
                else if (op.allowSceneActivation)
                {
                    loads.Remove(op);
                    LoadScene(op.sceneIndex);
                    op.m_Progress = 1f;
                    op.isDone = true;
                    break;
                }
            }
        }

        // ---- the frame ----------------------------------------------------------------------

        internal static void Frame()
        {
            frameCount++;
            Time.Advance(Host.FrameTime);
            // Physics is stepped exactly once per frame, with that frame's deltaTime. Unity steps
            // physics in fixed steps of Time.fixedDeltaTime, which can mean several steps or none
            // in one frame.
            Physics.Step(Time.deltaTime);
            foreach (AI.NavMeshAgent agent in Objects.Where(g => g.InScene && g.activeInHierarchy)
                         .SelectMany(g => g.components).OfType<AI.NavMeshAgent>().Where(a => a.enabled).ToList())
                agent.Step(Time.deltaTime);
            var behaviours = Objects.Where(g => g.InScene && g.activeInHierarchy)
                .SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour b in behaviours)
            {
                if (b.started || !Live(b) || !b.enabled || !b.m_GameObject.activeInHierarchy) continue;
                b.started = true;
                Messages.Send(b, "Start");
            }
            // The frame loop sends only Start and Update. FixedUpdate and LateUpdate, which Unity
            // calls every fixed step and every frame, are never sent.
            foreach (MonoBehaviour b in behaviours)
            {
                if (!b.started || !Live(b) || !b.enabled || !b.m_GameObject.activeInHierarchy) continue;
                Messages.Send(b, "Update");
            }
            RunCoroutines();
            RunLoads();
            FlushDestroy();
        }

        internal static void SendToAll(GameObject g, string message, object arg)
        {
            foreach (Component c in g.components.ToList()) Messages.Send(c, message, arg);
        }
    }
}
