// Stand-in for the engine's player loop (not an engine API): the host and the tests build a
// scene, start it, run it frame by frame and start afresh through this class.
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
        internal static List<GameObject> sceneObjects = new List<GameObject>();
        internal static List<Object> pendingDestroy = new List<Object>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly Dictionary<Coroutine, int> steppedAt = new Dictionary<Coroutine, int>();

        /// <summary>The fixed frame step in seconds; Time.deltaTime.</summary>
        public static float step = 1f / 30f;
        public static bool started { get; private set; }
        /// <summary>Exceptions thrown by the game's callbacks, each also printed.</summary>
        public static int errors;
        /// <summary>Set by Application.Quit.</summary>
        public static bool quitRequested;
        /// <summary>Runs when the scene is cleared, so stand-ins drop their static state.</summary>
        public static event Action Cleared;

        /// <summary>Objects made from now until a prefab is registered stay out of the scene.</summary>
        public static void MakePrefab(GameObject root)
        {
            foreach (GameObject g in root.Tree())
            {
                g.inScene = false;
                sceneObjects.Remove(g);
            }
        }

        /// <summary>Awake for every active object, after the host has set the scene's fields.</summary>
        public static void StartScene()
        {
            started = true;
            foreach (GameObject go in sceneObjects.ToList())
                if (go.transform.parent == null) AwakeTree(go);
        }

        public static IEnumerable<GameObject> Objects => sceneObjects;

        /// <summary>One frame: pending Starts, FixedUpdate and physics, the frame's input (a tap on
        /// the UI, as the UI camera's Update takes it) and Update, coroutines, tweens and animation,
        /// then the frame's destroys. What the input creates starts in the next frame.</summary>
        public static void Frame(Action input = null)
        {
            // deltaTime is always the fixed step, where Unity's is the measured time of the frame.
            Time.deltaTime = step;
            Time.time += step;
            Time.frameCount++;
            Input.BeginFrame();
            RunStarts();
            // FixedUpdate runs exactly once each frame and physics advances by the same frame
            // step, unlike Unity, whose fixed-timestep loop may run FixedUpdate zero or several
            // times in one frame.
            foreach (Component c in LiveComponents()) if (Running(c)) Call(c, "FixedUpdate");
            Physics.Simulate(step);
            RunStarts();
            input?.Invoke();
            foreach (Component c in LiveComponents()) if (Running(c)) Call(c, "Update");
            foreach (Coroutine co in coroutines.ToList()) StepCoroutine(co);
            // No LateUpdate is called, unlike Unity, which calls it on each enabled behaviour once
            // Update and the frame's coroutines are done.
            Holoville.HOTween.HOTween.Tick(step);
            foreach (Component c in LiveComponents())
                if (c is Animation a && Running(c)) a.Tick(step);
            foreach (Object o in pendingDestroy.ToList()) Object.DestroyImmediate(o);
            pendingDestroy.Clear();
        }

        /// <summary>Starts afresh: every object and all static state of the stand-ins go.</summary>
        public static void Reset()
        {
            foreach (GameObject go in sceneObjects.ToList()) go.DestroyTree();
            sceneObjects.Clear();
            pendingDestroy.Clear();
            coroutines.Clear();
            steppedAt.Clear();
            started = false;
            errors = 0;
            quitRequested = false;
            Time.time = 0;
            Time.frameCount = 0;
            Input.Clear();
            Cleared?.Invoke();
        }

        static List<Component> LiveComponents() =>
            sceneObjects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToList();

        static bool Running(Component c) =>
            c.started && !c.destroyed && c.gameObject.activeInHierarchy && !(c is Behaviour b && !b.enabled);

        static void RunStarts()
        {
            while (true)
            {
                List<Component> pending = LiveComponents()
                    .Where(c => c.awoken && !c.started && !c.destroyed && !(c is Behaviour b && !b.enabled)).ToList();
                if (pending.Count == 0) return;
                foreach (Component c in pending)
                {
                    if (c.started || c.destroyed || !c.gameObject.activeInHierarchy) continue;
                    c.started = true;
                    Call(c, "Start");
                }
            }
        }

        internal static void EnterScene(GameObject root)
        {
            foreach (GameObject g in root.Tree())
            {
                if (g.inScene) continue;
                g.inScene = true;
                sceneObjects.Add(g);
            }
        }

        internal static void AwakeTree(GameObject root)
        {
            if (!started || !root.inScene) return;
            foreach (GameObject g in root.Tree().ToList())
                if (g.activeInHierarchy)
                    foreach (Component c in g.components.ToList()) Awake(c);
        }

        internal static void Awake(Component c)
        {
            if (c.awoken || c.destroyed) return;
            c.awoken = true;
            // No OnEnable follows Awake here, unlike Unity, which calls OnEnable right after Awake
            // on an enabled behaviour.
            Call(c, "Awake");
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1).OrderBy(m => m.GetParameters().Length).FirstOrDefault();
                if (found != null) break;
            }
            methods[(type, name)] = found;
            return found;
        }

        internal static void Call(Component c, string name, params object[] args)
        {
            MethodInfo m = FindMethod(c.GetType(), name);
            if (m == null) return;
            if (m.GetParameters().Length != args.Length) args = m.GetParameters().Length == 0 ? new object[0] : new object[] { args.FirstOrDefault() };
            Invoke(c, m, args);
        }

        internal static object Invoke(object target, MethodInfo m, object[] args)
        {
            try
            {
                object result = m.Invoke(target, args);
                if (result is IEnumerator routine && target is MonoBehaviour mb && m.Name == "Start") mb.StartCoroutine(routine);
                return result;
            }
            catch (TargetInvocationException e)
            {
                errors++;
                Console.WriteLine("Exception: " + e.InnerException);
                return null;
            }
        }

        internal static void StepCoroutine(Coroutine co)
        {
            if (steppedAt.TryGetValue(co, out int frame) && frame == Time.frameCount) return;
            if (co.waitUntil != null && !co.waitUntil()) return;
            if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
            {
                coroutines.Remove(co);
                return;
            }
            steppedAt[co] = Time.frameCount;
            co.waitUntil = null;
            while (co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    errors++;
                    Console.WriteLine("Exception: " + e);
                    coroutines.Remove(co);
                    return;
                }
                if (!moved)
                {
                    co.stack.Pop();
                    continue;
                }
                switch (top.Current)
                {
                    case WaitForSeconds w:
                        float until = Time.time + w.seconds - 1e-4f;
                        co.waitUntil = () => Time.time >= until;
                        return;
                    case WWW www:
                        co.waitUntil = () => www.isDone;
                        return;
                    case IEnumerator inner:
                        co.stack.Push(inner);
                        continue;
                    default:
                        int next = Time.frameCount + 1;
                        co.waitUntil = () => Time.frameCount >= next;
                        return;
                }
            }
            coroutines.Remove(co);
        }
    }
}
