// Stand-in for the Unity engine (UnityEngine): the frame loop that the host drives, the life cycle
// (Awake, OnEnable, Start, Update, OnDisable, OnDestroy), coroutines, Invoke and Time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }
    public class AsyncOperation : YieldInstruction
    {
        public virtual bool isDone { get; internal set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal Func<bool> waiting;
        internal bool finished;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    /// <summary>The engine's side of the host: the host builds scenes and calls Frame or Run.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>Called once a frame, after the scripts' Update and coroutines (LeanTween, input).</summary>
        public static event Action<float> OnFrame;
        /// <summary>Frames follow the wall clock (sleeping between them) when true, or while a web request runs; else they run at once.</summary>
        public static bool RealTime = true;
        public static float FrameSeconds = 1f / 50;

        public static IEnumerable<GameObject> LiveObjects() => roots.ToArray().SelectMany(r => r.transform.Descendants().Select(t => t.gameObject).Prepend(r));
        public static IReadOnlyList<GameObject> Roots => roots.ToArray();

        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            var key = (type, name, parameters);
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
                if (found != null) break;
            }
            return methods[key] = found;
        }

        /// <summary>Calls a script's message method by name, as Unity does; an exception is logged.</summary>
        internal static bool Message(MonoBehaviour b, string name, object arg = null)
        {
            MethodInfo m = arg != null ? FindMethod(b.GetType(), name, 1) ?? FindMethod(b.GetType(), name, 0) : FindMethod(b.GetType(), name, 0) ?? FindMethod(b.GetType(), name, 1);
            if (m == null) return false;
            try
            {
                object result = m.Invoke(b, m.GetParameters().Length == 1 ? new[] { arg } : null);
                if (result is IEnumerator routine && name == "Start") StartCoroutine(b, routine, null);
            }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
            return true;
        }

        public static void LogException(Exception e)
        {
            while (e.InnerException != null && (e is TargetInvocationException || e is TypeInitializationException)) e = e.InnerException;
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        /// <summary>Sends Awake, OnEnable and OnDisable to behaviours whose active state changed.</summary>
        internal static void ApplyActivation(List<(MonoBehaviour behaviour, bool wasActive)> before)
        {
            foreach (var (b, wasActive) in before)
            {
                bool now = b.isActiveAndEnabled;
                if (now == wasActive || b.destroyed) continue;
                if (now)
                {
                    // Awake is sent here only once the behaviour is both active and enabled, so a
                    // disabled script on an active object is not awoken until it is enabled. Unity
                    // sends Awake when the game object becomes active, even if the script is
                    // disabled.
                    if (!b.awoken) { b.awoken = true; Message(b, "Awake"); }
                    if (b.isActiveAndEnabled) Message(b, "OnEnable");
                }
                else
                {
                    Message(b, "OnDisable");
                    // Any change to not active-and-enabled stops the owner's coroutines here,
                    // including setting enabled to false. In Unity, disabling the behaviour leaves
                    // its coroutines running, and only deactivating or destroying the game object
                    // stops them.
                    coroutines.RemoveAll(c => c.owner == b);
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var c = new Coroutine { owner = owner, methodName = methodName };
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            while (c.stack.Count > 0)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { LogException(e); more = false; c.stack.Clear(); }
                if (!more) { if (c.stack.Count > 0) c.stack.Pop(); continue; }
                object y = top.Current;
                switch (y)
                {
                    case null: c.waiting = null; return;
                    case WaitForSeconds w: { float until = Time.time + w.seconds; c.waiting = () => Time.time >= until; return; }
                    case Coroutine other: c.waiting = () => other.finished; return;
                    case AsyncOperation op: c.waiting = () => op.isDone; return;
                    case CustomYieldInstruction custom: c.waiting = () => !custom.keepWaiting; return;
                    case IEnumerator nested: c.stack.Push(nested); continue;
                    default: c.waiting = null; return;
                }
            }
            c.finished = true;
            coroutines.Remove(c);
        }

        /// <summary>Runs one frame of dt seconds (scaled by Time.timeScale).</summary>
        public static void Frame(float dt)
        {
            Time.unscaledTime += dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;

            List<GameObject> active = LiveObjects().Where(g => g.activeInHierarchy).ToList();
            List<MonoBehaviour> live = active.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour b in live)
                if (!b.started && b.isActiveAndEnabled) { b.started = true; Message(b, "Start"); }
            // Frame sends only Start and Update to scripts; unlike Unity, it never calls
            // LateUpdate or FixedUpdate.
            foreach (MonoBehaviour b in live)
                if (b.started && b.isActiveAndEnabled) Message(b, "Update");
            foreach (Animation a in active.SelectMany(g => g.components.OfType<Animation>()))
                if (a.enabled) a.Update();

            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!coroutines.Contains(c)) continue;
                // A coroutine is dropped here once its owner is disabled, even while the game
                // object stays active; Unity keeps such coroutines running.
                if (c.owner == null || !c.owner.isActiveAndEnabled) { coroutines.Remove(c); continue; }
                if (c.waiting == null || c.waiting()) Step(c);
            }

            foreach (var inv in invokes.Where(i => i.at <= Time.time).ToList())
            {
                invokes.Remove(inv);
                if (inv.owner == null) continue;
                MethodInfo m = FindMethod(inv.owner.GetType(), inv.method, 0);
                if (m == null) { Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called."); continue; }
                try { m.Invoke(inv.owner, null); }
                catch (TargetInvocationException e) { LogException(e.InnerException); }
            }

            OnFrame?.Invoke(dt);
            SceneManagement.SceneManager.LoadPending();
        }

        /// <summary>Runs frames for that many seconds of game time.</summary>
        public static void Run(float seconds)
        {
            double end = Time.unscaledTime + seconds - 1e-4;
            while (Time.unscaledTime < end && !Application.quitRequested)
            {
                if (RealTime || Networking.UnityWebRequest.busy) System.Threading.Thread.Sleep((int)(FrameSeconds * 1000));
                Frame(FrameSeconds);
            }
        }

        /// <summary>Destroys the objects of the scene (not those kept across loads) and stops their coroutines and invokes.</summary>
        public static void Reset()
        {
            foreach (GameObject go in roots.ToArray().Where(g => !g.dontDestroyOnLoad)) go.DestroyNow();
            coroutines.Clear();
            invokes.Clear();
            Time.timeScale = 1;
            Application.quitRequested = false;
        }
    }
}
