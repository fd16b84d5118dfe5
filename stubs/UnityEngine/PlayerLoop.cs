// Stand-in for the engine's player loop (UnityEngine): it sends the messages Awake, OnEnable,
// Start, Update, OnDisable and OnDestroy as the engine does, destroys at the end of a frame and
// loads scenes by asking the host to build them. The host (play/) drives it frame by frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Component> all = new List<Component>();
        static readonly List<Component> deferred = new List<Component>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static int suspended;
        static bool inFrame;
        static string pendingScene;

        /// <summary>Builds the named scene's objects; set by the host.</summary>
        public static Action<string> SceneBuilder;
        public static string ActiveScene { get; private set; } = "";
        /// <summary>What the game's code threw in a message or a pointer event since the last Reset; the engine logs it and goes on.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        public static IEnumerable<GameObject> Roots => roots.ToList();

        public static void Reset()
        {
            foreach (var go in roots.ToList()) DestroyNow(go);
            roots.Clear();
            all.Clear();
            deferred.Clear();
            toDestroy.Clear();
            Exceptions.Clear();
            suspended = 0;
            pendingScene = null;
            ActiveScene = "";
            Time.Reset();
            Input.Reset();
        }

        internal static void Register(GameObject go) => roots.Add(go);
        internal static void AddRoot(GameObject go) { if (!go.destroyed && !go.isPrefab && !roots.Contains(go)) roots.Add(go); }
        internal static void RemoveRoot(GameObject go) => roots.Remove(go);

        internal static void ComponentAdded(Component c)
        {
            all.Add(c);
            if (suspended > 0) deferred.Add(c);
            else Wake(c);
        }

        /// <summary>Holds Awake back while objects are built and wired, as a scene load or Instantiate does.</summary>
        public static void Suspend() => suspended++;

        public static void Resume()
        {
            if (--suspended > 0) return;
            var list = deferred.ToList();
            deferred.Clear();
            foreach (var c in list) Wake(c);
        }

        /// <summary>Turns a built object into an asset (a prefab): it gets no messages and is not in the scene.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            go.isPrefab = true;
            if (go.transform.parentTransform != null) go.transform.SetParent(null, false);
            roots.Remove(go);
            return go;
        }

        static void Wake(Component c)
        {
            if (c.destroyed || !c.gameObject.activeInHierarchy || c is Transform) return;
            if (!c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake");
            }
            if (c is Behaviour b && b.enabled && !c.live && !c.destroyed && c.gameObject.activeInHierarchy)
            {
                c.live = true;
                Send(c, "OnEnable");
            }
        }

        static void Sleep(Component c)
        {
            if (!c.live) return;
            c.live = false;
            Send(c, "OnDisable");
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            foreach (var c in Subtree(go).SelectMany(g => g.components.ToList()))
            {
                if (!nowActive) Sleep(c);
                else if (suspended > 0) deferred.Add(c);
                else Wake(c);
            }
        }

        internal static void EnabledChanged(Behaviour b, bool value)
        {
            if (!value) Sleep(b);
            else if (suspended == 0) Wake(b);
        }

        static IEnumerable<GameObject> Subtree(GameObject go)
        {
            yield return go;
            foreach (var child in go.transform.children.ToList())
                foreach (var g in Subtree(child.gameObject)) yield return g;
        }

        public static void Send(Component c, string message, params object[] args)
        {
            MethodInfo m = FindMessage(c.GetType(), message, args.Length);
            if (m == null) return;
            try { m.Invoke(c, args); }
            catch (TargetInvocationException e)
            {
                Exceptions.Add(e.InnerException);
                Debug.LogError($"{message} of {c.GetType().Name} on {c.gameObject.name}: {e.InnerException}");
            }
        }

        static MethodInfo FindMessage(Type type, string name, int argCount)
        {
            if (messages.TryGetValue((type, name), out var found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount);
                if (found != null) break;
            }
            return messages[(type, name)] = found;
        }

        /// <summary>One frame: Start where due, Update, the 2D triggers, the engine's own components, then destroys and scene loads.</summary>
        public static void Step(float dt)
        {
            inFrame = true;
            Time.Advance(dt);
            var frame = all.ToList();
            foreach (var c in frame)
                if (c is Behaviour b && !c.started && c.awoken && !c.destroyed && b.isActiveAndEnabled)
                {
                    c.started = true;
                    Send(c, "Start");
                }
            foreach (var c in frame)
                if (c.started && !c.destroyed && c is Behaviour b && b.isActiveAndEnabled) Send(c, "Update");
            Physics2D.Step(frame);
            foreach (var c in frame)
                if (c is IEngineUpdate u && !c.destroyed && c is Behaviour b && b.isActiveAndEnabled) u.EngineUpdate(Time.deltaTime);
            inFrame = false;
            EndOfFrame();
        }

        /// <summary>
        /// A pointer event, raised as the event system does after the frame's updates: what a handler
        /// throws is kept and logged, what it destroys or loads goes at that frame's end, before the
        /// next frame's Start.
        /// </summary>
        public static void RaiseEvent(Action raise)
        {
            inFrame = true;
            try { raise(); }
            catch (Exception e)
            {
                Exceptions.Add(e);
                Debug.LogError($"pointer event: {e}");
            }
            inFrame = false;
            EndOfFrame();
        }

        static void EndOfFrame()
        {
            while (toDestroy.Count > 0)
            {
                var list = toDestroy.ToList();
                toDestroy.Clear();
                foreach (var o in list) DestroyNow(o);
            }
            all.RemoveAll(c => c.destroyed);
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
        }

        internal static void Destroy(Object obj)
        {
            if (obj is null || obj.destroyed || toDestroy.Contains(obj)) return;
            toDestroy.Add(obj);
        }

        internal static void DestroyImmediate(Object obj) => DestroyNow(obj);

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                var tree = Subtree(go).ToList();
                foreach (var c in tree.SelectMany(g => g.components)) Sleep(c);
                foreach (var c in tree.SelectMany(g => g.components))
                {
                    if (c.awoken) Send(c, "OnDestroy");
                    c.destroyed = true;
                }
                foreach (var g in tree) g.destroyed = true;
                if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
                roots.Remove(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                Sleep(c);
                if (c.awoken) Send(c, "OnDestroy");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            Transform root = go.transform;
            while (root.parentTransform != null) root = root.parentTransform;
            root.gameObject.kept = true;
        }

        /// <summary>Loads a scene: at the end of this frame when asked during one, else at once.</summary>
        public static void LoadScene(string name)
        {
            if (inFrame) { pendingScene = name; return; }
            foreach (var go in roots.Where(g => !g.kept).ToList()) DestroyNow(go);
            toDestroy.Clear();
            all.RemoveAll(c => c.destroyed);
            ActiveScene = name;
            Suspend();
            try { SceneBuilder?.Invoke(name); }
            finally { Resume(); }
        }

        internal static GameObject Find(string name)
        {
            foreach (var root in roots.ToList())
                foreach (var go in Subtree(root))
                    if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }
    }

    /// <summary>The engine's own per-frame work of a component (animators, skeletons).</summary>
    internal interface IEngineUpdate
    {
        void EngineUpdate(float deltaTime);
    }
}
