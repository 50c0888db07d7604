// Stand-in for the Unity engine's player loop: the host that the example drives. It loads the
// scenes that the example registers and runs one frame at a time, 60 a second.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Scene builders by build index.</summary>
        public static readonly Dictionary<int, Action> Scenes = new Dictionary<int, Action>();
        /// <summary>The loaded scene's objects, in the order they were made.</summary>
        public static readonly List<GameObject> Objects = new List<GameObject>();
        public static readonly HashSet<KeyCode> HeldKeys = new HashSet<KeyCode>();
        /// <summary>Set by Application.Quit.</summary>
        public static bool HasQuit;

        internal static int? pendingScene;
        /// <summary>Scaled time in seconds.</summary>
        internal static double time;
        /// <summary>Unscaled time in seconds.</summary>
        static double realtime;
        static int frame;
        static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<Repeat> invokes = new List<Repeat>();
        static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public double until, realUntil;
            public bool done;
        }

        internal class Repeat
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
            public float rate;
        }

        public static void Frame()
        {
            frame++;
            if (pendingScene != null)
                Load(pendingScene.Value);
            bool woke = true;
            while (woke)
            {
                woke = false;
                foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.awoken).ToArray())
                {
                    behaviour.awoken = woke = true;
                    Call(behaviour, "Awake");
                }
            }
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.enabled && !b.started).ToArray())
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            if (Time.timeScale > 0)
                Physics();
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.started).ToArray())
                if (behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                    Call(behaviour, "Update");
            time += Time.deltaTime;
            realtime += 1 / 60.0;
            foreach (Repeat repeat in invokes.ToArray())
            {
                if (invokes.Contains(repeat) && time >= repeat.due)
                {
                    repeat.due += repeat.rate;
                    Call(repeat.owner, repeat.method);
                }
            }
            foreach (Routine routine in routines.ToArray())
                if (!routine.done && routine.frame < frame && time >= routine.until && realtime >= routine.realUntil)
                    Step(routine);
            routines.RemoveAll(r => r.done);
        }

        /// <summary>Every object of the old scene gets OnDestroy and is gone; then the builder runs.</summary>
        static void Load(int index)
        {
            pendingScene = null;
            foreach (MonoBehaviour behaviour in Objects.SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.awoken).ToArray())
                Call(behaviour, "OnDestroy");
            foreach (GameObject gameObject in Objects)
            {
                gameObject.destroyed = true;
                gameObject.components.ForEach(c => c.destroyed = true);
            }
            Objects.Clear();
            routines.Clear();
            invokes.Clear();
            touching.Clear();
            Application.loadedLevel = index;
            Scenes[index]();
        }

        /// <summary>Each trigger against each collider whose object has a Rigidbody.</summary>
        static void Physics()
        {
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            BoxCollider[] colliders = Object.FindObjectsOfType<BoxCollider>();
            // Trigger messages go only to the trigger's object, and OnTriggerEnter is never sent;
            // Unity sends OnTriggerEnter, Stay and Exit to both objects. The Rigidbody is required
            // on the second collider's own object, where Unity accepts it on either one.
            foreach (BoxCollider trigger in colliders.Where(c => c.isTrigger))
                foreach (BoxCollider body in colliders.Where(c => c.gameObject != trigger.gameObject && c.GetComponent<Rigidbody>() != null))
                    if (trigger.bounds.Intersects(body.bounds))
                        now.Add((trigger, body));
            foreach (var pair in now)
                pair.Item1.gameObject.SendMessage("OnTriggerStay", pair.Item2, SendMessageOptions.DontRequireReceiver);
            foreach (var pair in touching.Except(now))
                if (pair.Item1.gameObject.activeInHierarchy && pair.Item2.gameObject.activeInHierarchy)
                    pair.Item1.gameObject.SendMessage("OnTriggerExit", pair.Item2, SendMessageOptions.DontRequireReceiver);
            touching = now;
        }

        internal static IEnumerable<GameObject> Active()
        {
            return Objects.Where(g => g.activeInHierarchy);
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return Active().SelectMany(g => g.components).OfType<MonoBehaviour>();
        }

        internal static bool IsUnder(Transform transform, Transform root)
        {
            for (; transform != null; transform = transform.parent)
                if (transform == root)
                    return true;
            return false;
        }

        /// <summary>Runs the routine up to its first yield now, as Unity does.</summary>
        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            // The routine starts even when its owner's object is inactive; Unity logs an error in
            // that case and starts nothing.
            Routine routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Step(routine);
        }

        internal static void StopCoroutines(Predicate<Routine> match)
        {
            routines.FindAll(match).ForEach(r => r.done = true);
        }

        /// <summary>null waits one frame, WaitForSeconds that much scaled time, WaitForSecondsRealtime unscaled.</summary>
        static void Step(Routine routine)
        {
            try
            {
                if (!routine.body.MoveNext())
                    routine.done = true;
            }
            catch (Exception e)
            {
                routine.done = true;
                Report(e);
            }
            routine.frame = frame;
            WaitForSeconds wait = routine.done ? null : routine.body.Current as WaitForSeconds;
            routine.until = time + (wait == null ? 0 : wait.seconds);
            WaitForSecondsRealtime real = routine.done ? null : routine.body.Current as WaitForSecondsRealtime;
            routine.realUntil = realtime + (real == null ? 0 : real.seconds);
        }

        /// <summary>Calls the named method, with value when it takes one parameter; false when there is none.</summary>
        internal static bool Call(object target, string name, object value = null)
        {
            MethodInfo method = target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null)
                return false;
            try
            {
                method.Invoke(target, method.GetParameters().Length == 1 ? new[] { value } : null);
            }
            catch (Exception e)
            {
                Report(e is TargetInvocationException ? e.InnerException : e);
            }
            return true;
        }

        /// <summary>As in Unity, a script's exception is logged and the frame goes on.</summary>
        static void Report(Exception e)
        {
            Debug.Log(e.GetType().Name + ": " + e.Message);
        }
    }
}
