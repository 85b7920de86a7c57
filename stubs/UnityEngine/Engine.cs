// Stand-in for Unity (UnityEngine): the player loop. Life cycle, coroutines and game time as Unity runs them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static int frame;
        private static bool endOfFrame;

        internal static void Reset()
        {
            objects.Clear();
            doomed.Clear();
            behaviours.Clear();
            coroutines.Clear();
            frame = 0;
            Time.time = 0;
        }

        /// <summary>
        /// The object's activeInHierarchy changed: Awake and OnEnable, or OnDisable and its coroutines stop.
        /// </summary>
        internal static void Activate(GameObject gameObject, bool active)
        {
            foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToArray())
            {
                if (gameObject.activeInHierarchy != active)
                {
                    return;
                }
                if (active)
                {
                    Enable(behaviour);
                }
                else if (behaviour.awoken)
                {
                    Call(behaviour, "OnDisable");
                    coroutines.RemoveAll(c => c.owner == behaviour);
                }
            }
            foreach (Transform child in gameObject.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    Activate(child.gameObject, active);
                }
            }
        }

        internal static void Enable(MonoBehaviour behaviour)
        {
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                behaviours.Add(behaviour);
                Call(behaviour, "Awake");
            }
            Call(behaviour, "OnEnable");
        }

        /// <summary>
        /// One frame: Start, Update, coroutines, end of frame, destroys; then game time advances one step.
        /// </summary>
        internal static void Frame()
        {
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (!behaviour.started && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.started = true;
                    if (Call(behaviour, "Start") is IEnumerator routine)
                    {
                        behaviour.StartCoroutine(routine);
                    }
                }
            }
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (behaviour.started && behaviour.gameObject.activeInHierarchy)
                {
                    Call(behaviour, "Update");
                }
            }
            Resume();
            endOfFrame = true;
            Resume();
            endOfFrame = false;
            // Unlike Unity, a destroyed object gets no OnDestroy here: it is only deactivated,
            // which sends OnDisable to its awoken scripts, and is then dropped from the lists.
            foreach (GameObject gameObject in doomed.ToArray())
            {
                gameObject.SetActive(false);
                gameObject.transform.parent = null;
                IEnumerable<GameObject> tree = gameObject.GetTree();
                behaviours.RemoveAll(b => tree.Contains(b.gameObject));
                objects.RemoveAll(tree.Contains);
            }
            doomed.Clear();
            frame++;
            Time.time = frame * Time.deltaTime;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = owner, routine = routine };
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.gameObject.name + "' is inactive!");
                coroutine.done = true;
                return coroutine;
            }
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        private static void Resume()
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutines.Contains(coroutine) && Ready(coroutine))
                {
                    Step(coroutine);
                }
            }
        }

        private static bool Ready(Coroutine coroutine)
        {
            switch (coroutine.wait)
            {
                case WaitForEndOfFrame _:
                    return endOfFrame && (coroutine.frame < frame || !coroutine.atEndOfFrame);
                case WaitForSeconds _:
                    return !endOfFrame && Time.time >= coroutine.until;
                case Coroutine nested:
                    return !endOfFrame && nested.done;
                default:
                    return !endOfFrame && coroutine.frame < frame;
            }
        }

        private static void Step(Coroutine coroutine)
        {
            coroutine.frame = frame;
            coroutine.atEndOfFrame = endOfFrame;
            bool more;
            try
            {
                more = coroutine.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                more = false;
            }
            if (!more)
            {
                coroutine.done = true;
                coroutines.Remove(coroutine);
                return;
            }
            coroutine.wait = coroutine.routine.Current;
            if (coroutine.wait is WaitForSeconds wait)
            {
                coroutine.until = Time.time + wait.seconds;
            }
        }

        /// <summary>
        /// Calls a message such as Awake or Update, private or not, found by name as Unity does.
        /// </summary>
        private static object Call(MonoBehaviour behaviour, string message)
        {
            var key = (behaviour.GetType(), message);
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                for (Type type = key.Item1; method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methods[key] = method;
            }
            try
            {
                return method == null ? null : method.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
                return null;
            }
        }

        internal static IEnumerable<GameObject> GetTree(this GameObject root)
        {
            return new[] { root }.Concat(root.transform.children.SelectMany(child => child.gameObject.GetTree())).ToList();
        }
    }

    public static class Time
    {
        /// <summary>
        /// Game time: each frame is one fixed step, so runs repeat.
        /// </summary>
        public static float deltaTime
        {
            // Unity's deltaTime is the measured length of the previous frame; here it is fixed at
            // 0.05 s, so one game second is 20 frames.
            get { return 0.05f; }
        }

        public static float time { get; internal set; }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal int frame;
        internal bool atEndOfFrame;
        internal float until;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }
}
