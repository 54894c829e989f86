// Stand-in for the Unity engine (not the real engine): the host API (Engine) and the player loop with object lifecycles.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class Engine
    {
        /// <summary>
        /// Every frame lasts exactly one sixtieth of a second, unlike Unity, where deltaTime
        /// follows the real time each frame took.
        /// </summary>
        const float FrameTime = 1f / 60f;
        const double Epsilon = 1e-6;
        static readonly object[] NoArgs = new object[0];

        internal static readonly List<GameObject> objects = new List<GameObject>();       // creation order, assets too
        internal static readonly List<Component> components = new List<Component>();     // creation order
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        static readonly List<KeyValuePair<Object, double>> pendingDestroys = new List<KeyValuePair<Object, double>>();
        internal static SceneManager.Entry pendingScene;
        static readonly List<Component> deferred = new List<Component>();
        static readonly HashSet<Component> deferredSet = new HashSet<Component>();
        static int deferDepth;
        static bool inEndOfFrame;

        internal sealed class PendingInvoke
        {
            public MonoBehaviour owner; public string method; public double at; public int minFrame; public bool cancelled;
        }

        // Raised at the start of each frame, before Start/Update.
        public static event Action FrameStart;

        // Live objects that are part of the scene (not assets).
        public static IEnumerable<GameObject> AllObjects { get { return objects.Where(g => !g.destroyed && !g.isAsset).ToArray(); } }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / (double)FrameTime - 1e-4);
            for (int i = 0; i < frames; i++) Step();
        }

        public static void Step()
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.now += Time.deltaTime;
            FrameStart?.Invoke();

            // No FixedUpdate or physics step runs in this frame loop, unlike Unity, which calls
            // FixedUpdate on its own fixed timestep.
            foreach (MonoBehaviour mb in Behaviours())
                if (!mb.started && mb.enableCalled && !mb.destroyed) { mb.started = true; Message(mb, "Start"); }
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.started && mb.enableCalled && !mb.destroyed) Message(mb, "Update");
            RunInvokes();
            RunCoroutines(false);
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.started && mb.enableCalled && !mb.destroyed) Message(mb, "LateUpdate");
            inEndOfFrame = true;
            RunCoroutines(true);
            inEndOfFrame = false;

            RunDestroys();
            if (pendingScene != null) LoadPendingScene();
        }

        // Destroys everything (scene, kept objects, assets) without callbacks and clears all engine state
        // except registered scenes and PlayerPrefs.
        public static void Reset()
        {
            foreach (GameObject go in objects) { go.destroyed = true; foreach (Component c in go.comps) c.destroyed = true; }
            foreach (Coroutine co in coroutines) co.done = true;
            objects.Clear(); components.Clear(); coroutines.Clear(); invokes.Clear(); pendingDestroys.Clear();
            deferred.Clear(); deferredSet.Clear();
            deferDepth = 0; pendingScene = null; inEndOfFrame = false;
            Time.now = 0; Time.frameCount = 0; Time.deltaTime = 0f; Time.unscaledDeltaTime = 0f; Time.timeScale = 1f;
            Resources.Clear();
            TouchScreenKeyboard.Clear();
            SceneManager.active = new Scene("", -1);
        }

        // Calls the method (any visibility) on every live active-and-enabled MonoBehaviour that has it.
        public static void SendToAll(string method, params object[] args)
        {
            foreach (MonoBehaviour mb in Behaviours())
                if (!mb.destroyed && mb.enableCalled) Call(mb, method, args ?? NoArgs);
        }

        static MonoBehaviour[] Behaviours() { return components.OfType<MonoBehaviour>().ToArray(); }

        // ---- lifecycle ----

        // Lifecycle calls of builders and Instantiate wait until the outermost one returns.
        internal static void RunDeferred(Action action)
        {
            deferDepth++;
            try { action(); }
            finally { deferDepth--; }
            if (deferDepth > 0) return;
            while (deferred.Count > 0)
            {
                Component[] list = deferred.ToArray();
                deferred.Clear(); deferredSet.Clear();
                foreach (Component c in list) Refresh(c);
            }
        }

        // Brings a behaviour's Awake/OnEnable/OnDisable state in line with its object and enabled flag.
        internal static void Refresh(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b == null || b.destroyed) return;
            GameObject go = b.owner;
            bool live = go.activeInHierarchy && !go.isAsset;
            if (live && (!b.awoken || (b.enabledFlag && !b.enableCalled)))
            {
                if (deferDepth > 0) { if (deferredSet.Add(b)) deferred.Add(b); return; }
                if (!b.awoken) { b.awoken = true; Message(b, "Awake"); }
                if (!b.enableCalled && b.enabledFlag && !b.destroyed && go.activeInHierarchy && !go.isAsset)
                {
                    b.enableCalled = true;
                    Message(b, "OnEnable");
                    b.EngineEnabled();
                }
                return;
            }
            if ((!live || !b.enabledFlag) && b.enableCalled) { b.enableCalled = false; Message(b, "OnDisable"); }
            if (!live && b is MonoBehaviour mb) mb.StopAllCoroutines();
        }

        internal static void RefreshTree(GameObject root)
        {
            var all = new List<GameObject>();
            CollectTree(root, all);
            foreach (GameObject go in all) foreach (Component c in go.comps.ToArray()) Refresh(c);
        }

        static void CollectTree(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.transform.children) CollectTree(child.gameObject, into);
        }

        internal static void QueueDestroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            pendingDestroys.Add(new KeyValuePair<Object, double>(obj, t > 0f ? Time.now + t : double.MinValue));
        }

        static void RunDestroys()
        {
            for (int round = 0; round < 100; round++)
            {
                var due = pendingDestroys.Where(p => p.Value <= Time.now + Epsilon).ToList();
                if (due.Count == 0) return;
                pendingDestroys.RemoveAll(p => p.Value <= Time.now + Epsilon);
                foreach (var p in due) DestroyNow(p.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (obj is GameObject go)
            {
                var all = new List<GameObject>();
                CollectTree(go, all);
                Kill(all.SelectMany(g => g.comps).ToList());
                foreach (GameObject g in all) g.destroyed = true;
                Transform parent = go.transform.parentTransform;
                if (parent != null) RemoveRef(parent.children, go.transform);
            }
            else if (obj is Transform) Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. Destroy the game object instead.");
            else if (obj is Component c)
            {
                Kill(new List<Component> { c });
                RemoveRef(c.owner.comps, c);
            }
            else obj.destroyed = true;
            objects.RemoveAll(g => g.destroyed);
            components.RemoveAll(x => x.destroyed);
        }

        // OnDisable for every enabled behaviour, then OnDestroy for every awoken one, then mark destroyed.
        static void Kill(List<Component> list)
        {
            foreach (Component c in list)
            {
                if (c is Behaviour b && b.enableCalled) { b.enableCalled = false; Message(b, "OnDisable"); }
                if (c is MonoBehaviour mb) mb.StopAllCoroutines();
            }
            foreach (Component c in list) if (c.awoken) Message(c, "OnDestroy");
            foreach (Component c in list) c.destroyed = true;
        }

        // By reference: Unity's == makes all destroyed objects equal, so List.Remove could pick the wrong one.
        internal static void RemoveRef<T>(List<T> list, T item) where T : class
        {
            for (int i = 0; i < list.Count; i++) if (ReferenceEquals(list[i], item)) { list.RemoveAt(i); return; }
        }

        static void LoadPendingScene()
        {
            SceneManager.Entry scene = pendingScene;
            pendingScene = null;
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parentTransform == null && !go.keptOnLoad && !go.isAsset) DestroyNow(go);
            SceneManager.active = new Scene(scene.name, scene.buildIndex);
            if (scene.build != null) RunDeferred(scene.build);
            SendToAll("OnLevelWasLoaded", scene.buildIndex);
        }

        // ---- messages ----

        static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();

        // The method of that name on the runtime type or its bases (any visibility); the overload taking
        // argCount parameters is preferred, then one taking none.
        static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            if (methodCache.TryGetValue(key, out MethodInfo found)) return found;
            var candidates = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition) candidates.Add(m);
            found = candidates.FirstOrDefault(m => m.GetParameters().Length == argCount)
                ?? candidates.FirstOrDefault(m => m.GetParameters().Length == 0)
                ?? candidates.FirstOrDefault();
            methodCache[key] = found;
            return found;
        }

        static void Message(Component c, string name)
        {
            if (c is MonoBehaviour mb) Call(mb, name, NoArgs);
        }

        // Calls a message method like Unity does: exceptions are logged and the frame goes on.
        internal static bool Call(MonoBehaviour target, string name, object[] args)
        {
            MethodInfo m = FindMethod(target.GetType(), name, args.Length);
            if (m == null) return false;
            ParameterInfo[] ps = m.GetParameters();
            object[] actual = null;
            if (ps.Length == args.Length) actual = args;
            else if (ps.Length == 1 && ps[0].ParameterType == typeof(object[])) actual = new object[] { args };
            else if (ps.Length > 0)
            {
                actual = new object[ps.Length];
                for (int i = 0; i < ps.Length; i++)
                    actual[i] = i < args.Length ? args[i] : ps[i].ParameterType.IsValueType ? Activator.CreateInstance(ps[i].ParameterType) : null;
            }
            try
            {
                object result = m.Invoke(target, actual);
                if (result is IEnumerator routine) StartCoroutine(target, routine);
            }
            catch (Exception e)
            {
                LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e, target.GetType().Name + "." + name);
            }
            return true;
        }

        static void LogException(Exception e, string where)
        {
            Debug.LogError(e.GetType().Name + ": " + e.Message + " (in " + where + ")");
            Console.Error.WriteLine(e);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            // A destroyed, inactive or asset owner just gets null back with nothing logged, unlike
            // Unity, which logs an error when a coroutine is started on an inactive game object.
            if (routine == null) throw new ArgumentNullException(nameof(routine));
            // Unity refuses to start a coroutine on an inactive object.
            if (owner.destroyed || !owner.owner.activeInHierarchy || owner.owner.isAsset) return null;
            var co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                bool more;
                try { more = co.routine.MoveNext(); }
                catch (Exception e) { LogException(e, co.owner.GetType().Name + " coroutine"); more = false; }
                if (co.done) return;
                if (!more) { Finish(co); return; }
                object yielded = co.routine.Current;
                co.minFrame = Time.frameCount + 1;
                co.resumeAt = 0;
                co.endOfFrame = false;
                co.waitFor = null;
                if (yielded is WaitForSeconds wait) co.resumeAt = Time.now + wait.seconds;
                else if (yielded is WaitForEndOfFrame)
                {
                    co.endOfFrame = true;
                    co.minFrame = inEndOfFrame ? Time.frameCount + 1 : Time.frameCount;
                }
                else if (yielded is Coroutine || yielded is IEnumerator)
                {
                    Coroutine child = yielded as Coroutine ?? StartCoroutine(co.owner, (IEnumerator)yielded);
                    if (child == null || child.done) continue;
                    co.waitFor = child;
                }
                return;
            }
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            foreach (Coroutine waiter in coroutines.ToArray())
                if (!waiter.done && ReferenceEquals(waiter.waitFor, co)) { waiter.waitFor = null; Advance(waiter); }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || co.waitFor != null || co.endOfFrame != endOfFrame) continue;
                if (Time.frameCount < co.minFrame || Time.now < co.resumeAt - Epsilon) continue;
                if (co.owner.destroyed) { co.done = true; continue; }
                Advance(co);
            }
            coroutines.RemoveAll(co => co.done);
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour owner, string method, float time)
        {
            invokes.Add(new PendingInvoke { owner = owner, method = method, at = Time.now + time, minFrame = Time.frameCount + 1 });
        }

        static void RunInvokes()
        {
            foreach (PendingInvoke inv in invokes.OrderBy(i => i.at).ToArray())
            {
                if (inv.cancelled) continue;
                if (inv.owner.destroyed) { inv.cancelled = true; continue; }
                if (Time.frameCount < inv.minFrame || Time.now < inv.at - Epsilon) continue;
                inv.cancelled = true;
                Call(inv.owner, inv.method, NoArgs);
            }
            invokes.RemoveAll(i => i.cancelled);
        }
    }
}
