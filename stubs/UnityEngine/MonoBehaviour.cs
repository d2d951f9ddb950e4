// Stand-in for the Unity engine: scripts, coroutines and the frame step that the host runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// A script. The engine calls its Awake, Start, FixedUpdate, Update and OnDrawGizmos by name.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        private List<Coroutine> coroutines = new List<Coroutine>();
        internal bool awoken;
        internal bool started;

        internal bool IsRunning
        {
            get { return enabled && !isDestroyed && gameObject.activeInHierarchy; }
        }

        /// <summary>
        /// Runs the routine up to its first yield, then on from each frame's step.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(routine);
            if (coroutine.MoveNext())
            {
                coroutines.Add(coroutine);
            }
            return coroutine;
        }

        public void StopAllCoroutines()
        {
            coroutines.Clear();
        }

        internal void RunCoroutines()
        {
            // Coroutines end when their object is deactivated or destroyed.
            if (isDestroyed || !gameObject.activeInHierarchy)
            {
                coroutines.Clear();
                return;
            }
            foreach (var coroutine in coroutines.ToArray())
            {
                if (coroutine.IsReady && coroutines.Contains(coroutine) && !coroutine.MoveNext())
                {
                    coroutines.Remove(coroutine);
                }
            }
        }

        internal override Component Clone()
        {
            var copy = (MonoBehaviour)base.Clone();
            copy.coroutines = new List<Coroutine>();
            copy.awoken = false;
            copy.started = false;
            return copy;
        }
    }

    /// <summary>
    /// A running coroutine; it waits a frame, or the seconds of a WaitForSeconds, between steps.
    /// </summary>
    public sealed class Coroutine
    {
        private readonly IEnumerator routine;
        private float resumeTime;

        internal Coroutine(IEnumerator routine)
        {
            this.routine = routine;
        }

        internal bool IsReady
        {
            get { return Time.time >= resumeTime; }
        }

        internal bool MoveNext()
        {
            try
            {
                if (!routine.MoveNext())
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                return false;
            }
            var wait = routine.Current as WaitForSeconds;
            resumeTime = wait == null ? 0 : Time.time + wait.seconds;
            return true;
        }
    }

    /// <summary>
    /// Suspends a coroutine for the given seconds of the engine's clock.
    /// </summary>
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// The engine's clock, advanced by each frame's step.
    /// </summary>
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    /// <summary>
    /// The host's side of the engine: the objects of the scene and the step that runs one frame.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private const float FixedStep = 0.02f;
        private static float fixedTime;

        /// <summary>
        /// The scene's top-level objects, in the order they were made.
        /// </summary>
        public static GameObject[] Roots
        {
            get { return objects.Where(o => o.transform.parent == null).ToArray(); }
        }

        /// <summary>
        /// Runs one frame: Start for new scripts, then FixedUpdate once for each whole fixed step
        /// of 0.02 seconds that the frames' time has reached (none, one or several), Update,
        /// coroutines and gizmos.
        /// </summary>
        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            fixedTime += deltaTime;
            foreach (var behaviour in Behaviours().Where(b => b.IsRunning && !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            for (; fixedTime >= FixedStep; fixedTime -= FixedStep)
            {
                foreach (var behaviour in Behaviours().Where(b => b.started))
                {
                    Call(behaviour, "FixedUpdate");
                }
            }
            foreach (var behaviour in Behaviours().Where(b => b.started))
            {
                Call(behaviour, "Update");
            }
            foreach (var behaviour in Behaviours())
            {
                behaviour.RunCoroutines();
            }
            Gizmos.drawn.Clear();
            foreach (var behaviour in Behaviours().Where(b => b.started))
            {
                Call(behaviour, "OnDrawGizmos");
            }
            Input.EndFrame();
        }

        /// <summary>
        /// Destroys every object, kept ones too, and clears the assets, the input and the quit request.
        /// </summary>
        public static void Reset()
        {
            foreach (var root in Roots)
            {
                root.DestroyTree();
            }
            Resources.Clear();
            Input.Clear();
            Application.QuitRequested = false;
            fixedTime = 0;
        }

        /// <summary>
        /// Calls Awake once on each script of an active object, its children included.
        /// </summary>
        internal static void Awaken(GameObject gameObject)
        {
            if (gameObject.isAsset || gameObject.isDestroyed || !gameObject.activeInHierarchy)
            {
                return;
            }
            foreach (var behaviour in gameObject.components.OfType<MonoBehaviour>().ToArray())
            {
                if (!behaviour.awoken)
                {
                    behaviour.awoken = true;
                    Call(behaviour, "Awake");
                }
            }
            for (int i = 0; i < gameObject.transform.childCount; i++)
            {
                Awaken(gameObject.transform.GetChild(i).gameObject);
            }
        }

        private static MonoBehaviour[] Behaviours()
        {
            return objects.ToArray().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();
        }

        /// <summary>
        /// Calls a script's message method, its base classes' private ones included; an exception
        /// is logged and the frame goes on.
        /// </summary>
        private static void Call(MonoBehaviour behaviour, string message)
        {
            if (message != "Awake" && !behaviour.IsRunning)
            {
                return;
            }
            var type = behaviour.GetType();
            if (!methods.TryGetValue((type, message), out var method))
            {
                for (var t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methods[(type, message)] = method;
            }
            try
            {
                method?.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }
    }
}
