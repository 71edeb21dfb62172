// Stand-in for the Unity engine's player loop: a deterministic clock that advances a fixed step a
// frame, the lifecycle messages (Awake, OnEnable, Start, Update, OnDisable, OnDestroy) found by
// reflection, coroutines, deferred Destroy and scene loads. The player (stubs/Player) drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
    public static class Engine
    {
        /// <summary>Seconds of game time that one frame advances.</summary>
        public static float Step = 0.02f;
        public static int FrameCount { get; private set; }
        public static float Now { get; private set; }
        public static string ActiveScene = "";
        /// <summary>The screen's text (dump, opened URLs); stdout unless the player or a test redirects it.</summary>
        public static System.IO.TextWriter Out = Console.Out;
        /// <summary>The log (Debug.Log, sounds, exceptions); stderr unless redirected.</summary>
        public static System.IO.TextWriter Log = Console.Error;
        /// <summary>Builds a scene by name into the engine; false when the scene is unknown. Set by the player.</summary>
        public static Func<string, bool> SceneBuilder;
        /// <summary>Per-frame updaters of the plug-in stand-ins (tweens), run after the coroutines.</summary>
        public static readonly List<Action> Updaters = new List<Action>();
        /// <summary>Exceptions that game code threw inside an engine callback; they are logged and the frame goes on, as in Unity.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        static readonly List<GameObject> pendingBuild = new List<GameObject>();
        static int building;
        static string pendingScene;

        public static void Reset()
        {
            foreach (GameObject go in roots.ToList()) DestroyNow(go);
            roots.Clear(); coroutines.Clear(); destroyQueue.Clear(); pendingBuild.Clear();
            Errors.Clear();
            building = 0; pendingScene = null; ActiveScene = "";
            FrameCount = 0; Now = 0f;
            foreach (Action reset in Resets) reset();
        }

        /// <summary>Static state of the stand-ins that a reset clears (prefs, random, tweens).</summary>
        public static readonly List<Action> Resets = new List<Action>();

        // ---- object registry -------------------------------------------------------------------

        internal static void Register(GameObject go)
        {
            if (!roots.Contains(go)) roots.Add(go);
            if (building > 0) pendingBuild.Add(go);
        }

        public static void Unregister(GameObject go) { roots.Remove(go); }

        public static void SetAsset(GameObject go, bool asset)
        {
            foreach (Transform t in go.transform.SelfAndDescendants()) t.gameObject.isAsset = asset;
        }

        /// <summary>Every live scene object, roots in order, each followed by its descendants.</summary>
        public static List<GameObject> Objects()
        {
            return roots.Where(r => !r.destroyed && !r.isAsset).SelectMany(r => r.transform.SelfAndDescendants()).Select(t => t.gameObject).ToList();
        }

        public static bool KeptOnLoad(GameObject go) { return go.transform.root.gameObject.keepOnLoad; }

        public static string PathOf(GameObject go)
        {
            var names = new List<string>();
            for (Transform t = go.transform; t != null; t = t.parentRef) names.Insert(0, t.name);
            return string.Join("/", names);
        }

        /// <summary>
        /// The object at a path from a root ("Root/child/grandchild"); else one whose path ends with it; else one whose
        /// path holds its names in order and ends with its last ("Popup/btnOk" for "Popup/panel/btnOk"). Those under the preferred root first, then active ones.
        /// "path#n" is the n-th (from 0) of the objects that fit, such as one of several rows copied from one prefab.
        /// </summary>
        public static GameObject Find(string path, GameObject preferredRoot = null)
        {
            int hash = path.LastIndexOf('#'), nth = 0;
            if (hash > 0 && int.TryParse(path.Substring(hash + 1), out nth)) path = path.Substring(0, hash);
            List<GameObject> all = Objects().OrderBy(g => preferredRoot != null && g.transform.root == preferredRoot.transform ? 0 : 1)
                .ThenBy(g => g.activeInHierarchy ? 0 : 1).ToList();
            string[] want = path.Split('/');
            return all.Where(g => PathOf(g) == path).Skip(nth).FirstOrDefault()
                ?? all.Where(g => PathOf(g).EndsWith("/" + path)).Skip(nth).FirstOrDefault()
                ?? all.Where(g => g.name == want[want.Length - 1] && InOrder(PathOf(g).Split('/'), want)).Skip(nth).FirstOrDefault();
        }

        static bool InOrder(string[] names, string[] want)
        {
            int i = 0;
            foreach (string n in names) if (i < want.Length && n == want[i]) i++;
            return i == want.Length;
        }

        // ---- building: lifecycle waits until a whole scene or clone is in place ----------------

        public static void BeginBuild() { building++; }

        public static void EndBuild()
        {
            if (--building > 0) return;
            List<GameObject> built = pendingBuild.ToList();
            pendingBuild.Clear();
            foreach (GameObject go in built)
                foreach (MonoBehaviour mb in go.transform.SelfAndDescendants().SelectMany(t => t.gameObject.components).OfType<MonoBehaviour>().ToList())
                    Refresh(mb);
        }

        internal static void ComponentAdded(Component c)
        {
            if (building > 0) { if (!pendingBuild.Contains(c.gameObject)) pendingBuild.Add(c.gameObject); return; }
            if (c is MonoBehaviour mb) Refresh(mb);
        }

        internal static void ActivationChanged(GameObject go)
        {
            if (building > 0 || go.isAsset) return;
            foreach (MonoBehaviour mb in go.transform.SelfAndDescendants().SelectMany(t => t.gameObject.components).OfType<MonoBehaviour>().ToList())
                Refresh(mb);
        }

        internal static void EnabledChanged(MonoBehaviour mb) { if (building == 0) Refresh(mb); }

        /// <summary>Brings a behaviour's Awake/OnEnable/OnDisable state in line with its object's activity.</summary>
        static void Refresh(MonoBehaviour mb)
        {
            if (mb.destroyed || mb.gameObject == null) return;
            bool active = mb.gameObject.activeInHierarchy;
            if (active && !mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            if (mb.destroyed) return;
            bool enable = active && mb.enabled;
            if (enable && !mb.enabledCalled) { mb.enabledCalled = true; Call(mb, "OnEnable"); }
            else if (!enable && mb.enabledCalled) { mb.enabledCalled = false; Call(mb, "OnDisable"); }
            if (!active) StopAllCoroutines(mb);
        }

        // ---- messages --------------------------------------------------------------------------

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>An instance method of that name, public or not, declared on the type or a base; one taking the value when one is given.</summary>
        public static MethodInfo FindMethod(Type type, string name, object value)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(flags))
                {
                    if (m.Name != name) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0 || ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
                        return m;
                }
            }
            return null;
        }

        /// <summary>Calls a message by name when the behaviour has it; an exception is logged, as Unity does.</summary>
        public static object Call(MonoBehaviour mb, string message, params object[] args)
        {
            var key = (mb.GetType(), message + "/" + args.Length);
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                m = FindMethod(mb.GetType(), message, args.Length == 1 ? args[0] : null);
                if (m != null && m.GetParameters().Length != args.Length) m = null;
                methods[key] = m;
            }
            if (m == null) return null;
            try { return m.Invoke(mb, args); }
            catch (TargetInvocationException e) { LogException(e.InnerException); return null; }
        }

        public static void LogException(Exception e)
        {
            while (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
            Errors.Add(e);
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        static List<MonoBehaviour> Behaviours()
        {
            return Objects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
        }

        /// <summary>Sends a message to every active behaviour that has it (OnApplicationPause, OnGUI).</summary>
        public static void Broadcast(string message, params object[] args)
        {
            foreach (MonoBehaviour mb in Behaviours()) if (mb.enabledCalled) Call(mb, message, args);
        }

        // ---- the frame -------------------------------------------------------------------------

        public static void Frame()
        {
            FrameCount++;
            Now += Step;
            List<MonoBehaviour> live = Behaviours();
            foreach (MonoBehaviour mb in live)
                if (mb.enabledCalled && !mb.started && !mb.destroyed) { mb.started = true; Call(mb, "Start"); }
            foreach (MonoBehaviour mb in live)
                if (mb.enabledCalled && mb.started && !mb.destroyed) Call(mb, "Update");
            foreach (Coroutine co in coroutines.ToList())
                if (!co.done && co.Ready()) Advance(co);
            coroutines.RemoveAll(c => c.done);
            foreach (Action update in Updaters.ToList()) update();
            foreach (var d in destroyQueue.Where(d => d.at <= Now + 1e-4f).ToList())
            {
                destroyQueue.Remove(d);
                DestroyNow(d.obj);
            }
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                LoadSceneNow(scene);
            }
        }

        /// <summary>Runs frames until the given seconds of game time have passed (at least one frame).</summary>
        public static void Wait(float seconds)
        {
            float until = Now + seconds;
            do Frame(); while (Now < until - 1e-4f);
        }

        // ---- scenes ----------------------------------------------------------------------------

        internal static void RequestScene(string name) { pendingScene = name; }

        public static void LoadSceneNow(string name)
        {
            foreach (GameObject go in roots.Where(r => !r.keepOnLoad).ToList()) DestroyNow(go);
            ActiveScene = name;
            BeginBuild();
            bool known;
            try { known = SceneBuilder != null && SceneBuilder(name); }
            finally { EndBuild(); }
            if (!known) Out.WriteLine("scene " + name + " is empty");
        }

        // ---- destroy ---------------------------------------------------------------------------

        internal static void ScheduleDestroy(Object obj, float t) { destroyQueue.Add((obj, Now + Math.Max(0f, t))); }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                List<Transform> tree = go.transform.SelfAndDescendants().ToList();
                foreach (MonoBehaviour mb in tree.SelectMany(t => t.gameObject.components).OfType<MonoBehaviour>().ToList())
                    Teardown(mb);
                foreach (Transform t in tree)
                {
                    t.gameObject.destroyed = true;
                    foreach (Component c in t.gameObject.components) c.destroyed = true;
                }
                if (go.transform.parentRef != null) go.transform.parentRef.children.Remove(go.transform);
                roots.Remove(go);
            }
            else if (obj is Transform tr) DestroyNow(tr.gameObject);
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb) Teardown(mb);
                c.destroyed = true;
                c.gameObject?.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void Teardown(MonoBehaviour mb)
        {
            if (mb.enabledCalled) { mb.enabledCalled = false; Call(mb, "OnDisable"); }
            if (mb.awoken) Call(mb, "OnDestroy");
            StopAllCoroutines(mb);
        }

        // ---- coroutines ------------------------------------------------------------------------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine, methodName);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { LogException(e); co.done = true; return; }
                if (co.done) return;
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.Wait(y);
                return;
            }
        }

        internal static void StopCoroutine(MonoBehaviour owner, object routine)
        {
            foreach (Coroutine co in coroutines)
                if (co.owner == owner && (co == routine as Coroutine || ReferenceEquals(co.root, routine) || routine is string s && co.methodName == s))
                    co.done = true;
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines) if (co.owner == owner) co.done = true;
        }
    }
}

namespace UnityEngine
{
    using StandIn;

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        internal readonly string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        object waitFor;
        float until;
        int frame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            root = routine;
            this.methodName = methodName;
            stack.Push(routine);
        }

        internal void Wait(object y)
        {
            waitFor = y;
            frame = Engine.FrameCount;
            if (y is WaitForSeconds w) until = Engine.Now + w.seconds;
        }

        internal bool Ready()
        {
            if (waitFor is WaitForSeconds) return Engine.Now >= until - 1e-4f;
            if (waitFor is Coroutine c) return c.done;
            return Engine.FrameCount > frame;
        }
    }
}
