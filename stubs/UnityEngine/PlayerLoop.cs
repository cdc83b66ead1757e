// The stand-in's own engine loop (not a Unity member): keeps the live objects, sends Unity's messages in Unity's
// order, runs coroutines and simulated time. The host and tests drive it with PlayerLoop.RunFrame()/RunFrames(n).
//
// Order: a component added to an active object gets Awake then OnEnable at once; each frame then runs
// Start (for components not yet started), Update, coroutines waiting on null/seconds/instructions, LateUpdate,
// coroutines waiting on WaitForEndOfFrame, and last the objects passed to Destroy are destroyed.
// An exception thrown by a message or a coroutine is logged with Debug.LogException and the loop goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        static readonly List<GameObject> s_Roots = new List<GameObject>();
        static readonly List<GameObject> s_All = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<AsyncOperation> s_Operations = new List<AsyncOperation>();
        static readonly List<Object> s_ToDestroy = new List<Object>();
        static readonly List<Object> s_Assets = new List<Object>();
        static readonly HashSet<GameObject> s_Kept = new HashSet<GameObject>();
        static readonly List<(MonoBehaviour mb, string method, float at)> s_Invokes = new List<(MonoBehaviour, string, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();

        internal static bool s_QuitRequested;

        /// <summary>True once Application.Quit() was called.</summary>
        public static bool QuitRequested { get { return s_QuitRequested; } }

        /// <summary>Raised after SceneManager loads a scene (its name); the host builds that scene's root objects here.</summary>
        public static event Action<string> SceneLoaded;

        internal static void RaiseSceneLoaded(string name)
        {
            var h = SceneLoaded;
            if (h == null) return;
            try { h(name); }
            catch (Exception ex) { Debug.LogException(ex); }
        }

        /// <summary>Sets a GameObject's tag (tags come from scene files in Unity; the host and prefabs set them here).</summary>
        public static void SetTag(GameObject go, string tag)
        {
            go.m_Tag = tag ?? "Untagged";
        }

        /// <summary>The name of the scene loaded last (the host's start name until SceneManager loads another).</summary>
        public static string ActiveScene
        {
            get { return UnityEngine.SceneManagement.SceneManager.s_Active; }
            set { UnityEngine.SceneManagement.SceneManager.s_Active = value; }
        }

        /// <summary>The root objects of the scene, in order (for the host and tests).</summary>
        public static GameObject[] Roots()
        {
            return s_Roots.FindAll(g => !g.m_Destroyed).ToArray();
        }

        /// <summary>Runs one frame: Start, Update, coroutines, LateUpdate, end of frame, deferred destroys.</summary>
        public static void RunFrame()
        {
            // Each frame advances time by the fixed Time.s_Step whatever the wall clock does, and
            // no FixedUpdate or physics step runs anywhere in the frame, whereas Unity measures
            // deltaTime in real time and calls FixedUpdate on its own fixed timestep.
            Time.s_DeltaTime = Time.s_Step;
            Time.s_Time += Time.s_Step;
            Time.s_FrameCount++;

            foreach (var mb in s_Behaviours.ToArray())
                if (ActiveAndEnabled(mb) && !mb.m_Started) CallStart(mb);

            foreach (var mb in s_Behaviours.ToArray())
                if (ActiveAndEnabled(mb) && mb.m_Started) Send(mb, "Update");

            RunInvokes();
            foreach (var op in s_Operations.ToArray())
                if (op.Step()) s_Operations.Remove(op);
            StepCoroutines(false);

            foreach (var mb in s_Behaviours.ToArray())
                if (ActiveAndEnabled(mb) && mb.m_Started) Send(mb, "LateUpdate");

            StepCoroutines(true);

            foreach (var o in s_ToDestroy.ToArray())
                DestroyNow(o);
            s_ToDestroy.Clear();
            Input.EndFrame();
        }

        /// <summary>Runs n frames, or fewer if Application.Quit() is called. Returns the frames run.</summary>
        public static int RunFrames(int n)
        {
            int i = 0;
            for (; i < n && !s_QuitRequested; i++)
                RunFrame();
            return i;
        }

        /// <summary>Destroys every object and resets time, input and quit: a fresh start (for tests).</summary>
        public static void Reset()
        {
            // OnDisable/OnDestroy may create objects again (singletons reached while shutting down): destroy those too
            for (int round = 0; round < 10 && s_Roots.Count > 0; round++)
                foreach (var go in s_Roots.ToArray())
                    DestroyNow(go);
            foreach (var go in s_All.ToArray())
            {
                foreach (var c in go.m_Components) c.m_Destroyed = true;
                go.m_Destroyed = true;
            }
            s_Roots.Clear();
            s_All.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_Operations.Clear();
            s_ToDestroy.Clear();
            s_Kept.Clear();
            s_Invokes.Clear();
            s_Assets.Clear();
            s_QuitRequested = false;
            Input.Reset();
            UnityEngine.SceneManagement.SceneManager.s_Loaded.Clear();
            UnityEngine.SceneManagement.SceneManager.s_Active = null;
            Time.s_Time = 0;
            Time.s_DeltaTime = 0;
            Time.s_FrameCount = 0;
        }

        // ---------------- registry ----------------

        internal static void Register(GameObject go)
        {
            if (!s_All.Contains(go)) s_All.Add(go);
            if (go.m_Transform.m_Parent == null && !s_Roots.Contains(go)) s_Roots.Add(go);
        }

        internal static void RegisterAsset(Object o)
        {
            s_Assets.Add(o);
        }

        internal static int RootIndex(GameObject go)
        {
            return s_Roots.IndexOf(go);
        }

        internal static void MoveRoot(GameObject go, int index)
        {
            if (!s_Roots.Remove(go)) return;
            if (index < 0) index = 0;
            if (index > s_Roots.Count) index = s_Roots.Count;
            s_Roots.Insert(index, go);
        }

        internal static IEnumerable<GameObject> AllGameObjects()
        {
            foreach (var go in s_All.ToArray())
                if (!go.m_Destroyed) yield return go;
        }

        internal static IEnumerable<GameObject> RootObjects()
        {
            return s_Roots.ToArray();
        }

        internal static IEnumerable<Object> LiveObjects(Type type)
        {
            foreach (var go in s_All.ToArray())
            {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) { yield return go; continue; }
                foreach (var c in go.m_Components.ToArray())
                    if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        internal static GameObject FindGameObject(string name)
        {
            if (name == null) return null;
            // Trimming the leading slash makes "/Hand" search every object like "Hand"; in Unity a
            // leading slash limits the match to an object without a parent.
            string path = name.TrimStart('/');
            int slash = path.IndexOf('/');
            if (slash < 0)
            {
                foreach (var go in s_All.ToArray())
                    if (!go.m_Destroyed && go.activeInHierarchy && go.m_Name == path) return go;
                return null;
            }
            string first = path.Substring(0, slash), rest = path.Substring(slash + 1);
            // The first path segment must name a root object here, so "Arm/Hand" misses an Arm
            // that has a parent; Unity matches the path under any object of that name.
            foreach (var root in s_Roots.ToArray())
            {
                if (root.m_Destroyed || root.m_Name != first) continue;
                var t = root.m_Transform.Find(rest);
                if (t != null && t.m_GameObject.activeInHierarchy) return t.m_GameObject;
            }
            return null;
        }

        internal static void KeepOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.m_GameObject;
            if (go == null) return;
            while (go.m_Transform.m_Parent != null) go = go.m_Transform.m_Parent.m_GameObject;
            // The whole root above a child object is kept here; Unity applies DontDestroyOnLoad
            // only to root objects and logs a warning for one that has a parent.
            s_Kept.Add(go);
        }

        internal static bool IsKept(GameObject go)
        {
            return s_Kept.Contains(go);
        }

        // ---------------- hierarchy ----------------

        internal static void SetParent(Transform t, Transform parent, bool worldPositionStays)
        {
            if (t.m_Parent == parent) return;
            for (var p = parent; p != null; p = p.m_Parent)
                if (p == t) return;
            bool wasActive = t.m_GameObject.activeInHierarchy;
            var world = worldPositionStays ? t.CaptureWorld() : default(Transform.World);
            if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
            else s_Roots.Remove(t.m_GameObject);
            t.m_Parent = parent;
            if (parent != null) parent.m_Children.Add(t);
            else if (!t.m_GameObject.m_Destroyed) s_Roots.Add(t.m_GameObject);
            if (worldPositionStays) t.RestoreWorld(world);
            bool isActive = t.m_GameObject.activeInHierarchy;
            if (wasActive != isActive) ActivationChanged(t.m_GameObject, isActive);
        }

        // ---------------- components and messages ----------------

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (go == null || go.m_Destroyed) throw new InvalidOperationException("AddComponent on a destroyed GameObject");
            if (type == typeof(Transform)) return go.m_Transform;
            if (type == typeof(RectTransform))
            {
                if (go.m_Transform is RectTransform rt0) return rt0;
                return MakeRect(go);
            }
            if (type.IsAbstract || type.IsGenericTypeDefinition || !typeof(Component).IsAssignableFrom(type))
                throw new ArgumentException("AddComponent: not a component type: " + type);
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = go;
            go.m_Components.Add(c);
            if (c is MonoBehaviour mb)
            {
                s_Behaviours.Add(mb);
                if (go.activeInHierarchy) Wake(mb);
            }
            return c;
        }

        // replaces a GameObject's Transform with a RectTransform, keeping its place in the tree
        internal static RectTransform MakeRect(GameObject go)
        {
            var old = go.m_Transform;
            var rt = new RectTransform();
            rt.m_GameObject = go;
            rt.CopyLocal(old);
            rt.m_Parent = old.m_Parent;
            if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
            foreach (var ch in old.m_Children) { ch.m_Parent = rt; rt.m_Children.Add(ch); }
            old.m_Children.Clear();
            go.m_Components[go.m_Components.IndexOf(old)] = rt;
            go.m_Transform = rt;
            old.m_Destroyed = true;
            return rt;
        }

        static bool ActiveAndEnabled(MonoBehaviour mb)
        {
            return !mb.m_Destroyed && mb.m_Enabled && mb.m_Awoken && mb.m_GameObject != null && mb.m_GameObject.activeInHierarchy;
        }

        // Awake (once) and OnEnable, for a component on an active object
        static void Wake(MonoBehaviour mb)
        {
            if (mb.m_GameObject.m_IsAsset) return;
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Send(mb, "Awake");
            }
            if (mb.m_Destroyed || !mb.m_GameObject.activeInHierarchy) return;
            if (mb.m_Enabled && !mb.m_OnEnableCalled)
            {
                mb.m_OnEnableCalled = true;
                Send(mb, "OnEnable");
            }
        }

        static void Sleep(MonoBehaviour mb)
        {
            if (mb.m_OnEnableCalled)
            {
                mb.m_OnEnableCalled = false;
                Send(mb, "OnDisable");
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || !mb.m_Awoken || mb.m_Destroyed || !mb.m_GameObject.activeInHierarchy) return;
            if (mb.m_Enabled) Wake(mb);
            else Sleep(mb);
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.m_ActiveSelf == value) return;
            bool was = go.activeInHierarchy;
            go.m_ActiveSelf = value;
            bool now = go.activeInHierarchy;
            if (was != now) ActivationChanged(go, now);
        }

        // called when a subtree became active or inactive in the hierarchy
        static void ActivationChanged(GameObject go, bool active)
        {
            if (go.m_Destroyed) return;
            if (active && !go.activeInHierarchy) return;
            if (!active && go.activeInHierarchy) return;
            foreach (var c in go.m_Components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.m_Destroyed) continue;
                if (active) Wake(mb);
                else
                {
                    Sleep(mb);
                    StopAllCoroutines(mb);
                }
            }
            foreach (var ch in go.m_Transform.m_Children.ToArray())
                if (ch.m_GameObject.m_ActiveSelf) ActivationChanged(ch.m_GameObject, active);
        }

        static void CallStart(MonoBehaviour mb)
        {
            mb.m_Started = true;
            var m = FindMethod(mb.GetType(), "Start");
            if (m == null) return;
            try
            {
                var r = m.Invoke(mb, null);
                if (r is IEnumerator e) StartCoroutine(mb, e);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
            catch (Exception ex) { Debug.LogException(ex); }
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            var key = (type, name);
            if (s_Methods.TryGetValue(key, out var found)) return found;
            MethodInfo m = null;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
            {
                foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length == 0 && !mi.IsGenericMethodDefinition) { m = mi; break; }
            }
            s_Methods[key] = m;
            return m;
        }

        // calls a message if the component's class has it
        internal static void Send(MonoBehaviour mb, string message)
        {
            var m = FindMethod(mb.GetType(), message);
            if (m == null) return;
            try { m.Invoke(mb, null); }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
            catch (Exception ex) { Debug.LogException(ex); }
        }

        // ---------------- Invoke ----------------

        internal static void Invoke(MonoBehaviour mb, string method, float time)
        {
            s_Invokes.Add((mb, method, Time.s_Time + time));
        }

        static void RunInvokes()
        {
            foreach (var inv in s_Invokes.ToArray())
            {
                // A call made with time 0 from Update runs later in this same frame, since
                // RunFrame calls RunInvokes after Update and its time equals Time.s_Time; Unity
                // defers such a call at least to the next frame.
                if (inv.at > Time.s_Time) continue;
                s_Invokes.Remove(inv);
                if (inv.mb.m_Destroyed) continue;
                // A method name the class lacks is skipped without a message, since Send returns
                // when FindMethod finds nothing; Unity logs an error that the method couldn't be
                // called.
                Send(inv.mb, inv.method);
            }
        }

        // ---------------- coroutines ----------------

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            var co = new Coroutine { m_Owner = mb, m_Routine = routine };
            co.m_Stack.Push(routine);
            if (mb == null || mb.m_Destroyed || !mb.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object is inactive");
                co.m_Done = true;
                return co;
            }
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            foreach (var co in s_Coroutines.ToArray())
                if (co.m_Owner == mb && co.m_Routine == routine) Finish(co);
        }

        internal static void StopCoroutine(MonoBehaviour mb, Coroutine routine)
        {
            if (routine != null && routine.m_Owner == mb && s_Coroutines.Contains(routine)) Finish(routine);
        }

        internal static void StopAllCoroutines(MonoBehaviour mb)
        {
            foreach (var co in s_Coroutines.ToArray())
                if (co.m_Owner == mb) Finish(co);
        }

        static void Finish(Coroutine co)
        {
            co.m_Done = true;
            co.m_Stack.Clear();
            s_Coroutines.Remove(co);
        }

        // steps the coroutines whose wait is over; endOfFrame: those waiting on WaitForEndOfFrame
        static void StepCoroutines(bool endOfFrame)
        {
            foreach (var co in s_Coroutines.ToArray())
            {
                if (co.m_Done) continue;
                if (co.m_Owner.m_Destroyed) { Finish(co); continue; }
                bool eof = co.m_Waiting is WaitForEndOfFrame;
                if (eof != endOfFrame) continue;
                // a yield made this frame waits for the next one (WaitForEndOfFrame: for this frame's end)
                if (co.m_YieldFrame == Time.s_FrameCount && (!eof || co.m_YieldedAtEnd)) continue;
                if (!Ready(co)) continue;
                s_AtEndOfFrame = endOfFrame;
                Advance(co);
                s_AtEndOfFrame = false;
            }
        }

        static bool Ready(Coroutine co)
        {
            object w = co.m_Waiting;
            switch (w)
            {
                case null: return true;
                case WaitForEndOfFrame _: return true;
                case WaitForSeconds _: return Time.s_Time >= co.m_WaitUntil;
                case Coroutine c: return c.m_Done;
                case AsyncOperation op: return op.m_IsDone;
                case CustomYieldInstruction cy:
                    try { return !cy.keepWaiting; }
                    catch (Exception ex) { Debug.LogException(ex); Finish(co); return false; }
                default: return true;
            }
        }

        // runs the coroutine up to its next yield that waits
        static bool s_AtEndOfFrame;

        static void Advance(Coroutine co)
        {
            co.m_Waiting = null;
            co.m_YieldFrame = Time.s_FrameCount;
            co.m_YieldedAtEnd = s_AtEndOfFrame;
            while (co.m_Stack.Count > 0)
            {
                var top = co.m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                    Finish(co);
                    return;
                }
                if (co.m_Done) return;
                if (!more)
                {
                    co.m_Stack.Pop();
                    continue;
                }
                object y = top.Current;
                switch (y)
                {
                    case WaitForSeconds ws:
                        co.m_Waiting = ws;
                        co.m_WaitUntil = Time.s_Time + ws.m_Seconds;
                        return;
                    case CustomYieldInstruction cy:
                        co.m_Waiting = cy;
                        if (!SafeKeepWaiting(co, cy)) continue;
                        return;
                    case Coroutine c:
                        if (c.m_Done) continue;
                        co.m_Waiting = c;
                        return;
                    case AsyncOperation op:
                        if (op.m_IsDone) continue;
                        co.m_Waiting = op;
                        return;
                    case IEnumerator nested:
                        co.m_Stack.Push(nested);
                        continue;
                    default:
                        co.m_Waiting = y is WaitForEndOfFrame ? y : null;
                        return;
                }
            }
            Finish(co);
        }

        static bool SafeKeepWaiting(Coroutine co, CustomYieldInstruction cy)
        {
            try { return cy.keepWaiting; }
            catch (Exception ex) { Debug.LogException(ex); return false; }
        }

        internal static void Track(AsyncOperation op)
        {
            s_Operations.Add(op);
        }

        // ---------------- destroy ----------------

        internal static void Destroy(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed || obj.m_DestroyPending) return;
            obj.m_DestroyPending = true;
            s_ToDestroy.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed) return;
            switch (obj)
            {
                case GameObject go:
                    DestroyGameObject(go);
                    break;
                case Transform t:
                    Debug.LogError("Can't destroy Transform component of '" + t.name + "'.");
                    break;
                case Component c:
                    DestroyComponent(c);
                    if (c.m_GameObject != null) c.m_GameObject.m_Components.Remove(c);
                    break;
                default:
                    obj.m_Destroyed = true;
                    s_Assets.Remove(obj);
                    break;
            }
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go.m_Destroyed) return;
            bool active = go.activeInHierarchy;
            // OnDisable then OnDestroy, children after their parent's components
            foreach (var c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb && active) Sleep(mb);
            foreach (var ch in go.m_Transform.m_Children.ToArray())
                DestroyGameObject(ch.m_GameObject);
            foreach (var c in go.m_Components.ToArray())
                DestroyComponent(c, false);
            var t = go.m_Transform;
            if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
            else s_Roots.Remove(go);
            s_All.Remove(go);
            s_Kept.Remove(go);
            go.m_Destroyed = true;
        }

        static void DestroyComponent(Component c, bool disable = true)
        {
            if (c.m_Destroyed) return;
            if (c is MonoBehaviour mb)
            {
                if (disable) Sleep(mb);
                StopAllCoroutines(mb);
                if (mb.m_Awoken) Send(mb, "OnDestroy");
                s_Behaviours.Remove(mb);
            }
            c.m_Destroyed = true;
        }

        // ---------------- Instantiate ----------------

        internal static Object Clone(Object original)
        {
            return ObjectCloner.Clone(original);
        }

        // after a clone is built: register it and send Awake/OnEnable to the active parts
        internal static void Activate(GameObject root)
        {
            Register(root);
            RegisterTree(root);
            if (root.activeInHierarchy) ActivationChanged(root, true);
        }

        static void RegisterTree(GameObject go)
        {
            if (!s_All.Contains(go)) s_All.Add(go);
            foreach (var c in go.m_Components)
                if (c is MonoBehaviour mb && !s_Behaviours.Contains(mb)) s_Behaviours.Add(mb);
            foreach (var ch in go.m_Transform.m_Children)
                RegisterTree(ch.m_GameObject);
        }
    }
}
