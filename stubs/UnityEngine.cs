// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement): only the
// members that src/ and the example call. Engine.cs runs the frames.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
    }

    /// <summary>Only copied from spawn points to the bus; nothing turns anything here.</summary>
    public struct Quaternion
    {
    }

    /// <summary>An axis-aligned box.</summary>
    public struct Bounds
    {
        public Vector3 center, size;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }

        public bool Intersects(Bounds other)
        {
            return Math.Abs(center.x - other.center.x) <= (size.x + other.size.x) / 2
                && Math.Abs(center.y - other.center.y) <= (size.y + other.size.y) / 2
                && Math.Abs(center.z - other.center.z) <= (size.z + other.size.z) / 2;
        }
    }

    public class Object
    {
        public string name;
        /// <summary>Set when its scene is unloaded; such an object then equals null.</summary>
        internal bool destroyed;

        static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
        public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return base.Equals(other); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.Active().SelectMany(g => g.components).OfType<T>().ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here: changing it calls no OnEnable or OnDisable, as Unity would.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void StartCoroutine(System.Collections.IEnumerator routine) { Engine.StartCoroutine(this, routine); }
        public void StopAllCoroutines() { Engine.StopCoroutines(r => r.owner == this); }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invokes.Add(new Engine.Repeat { owner = this, method = methodName, due = Engine.time + time, rate = repeatRate });
        }

        public void CancelInvoke(string methodName)
        {
            Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; private set; }
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.Objects.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            // No OnEnable or OnDisable is called here, whereas Unity calls them when activity
            // changes.
            activeSelf = value;
            if (!value)
                Engine.StopCoroutines(r => Engine.IsUnder(r.owner.transform, transform));
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // Awake waits for the next Engine.Frame, whereas Unity runs Awake inside AddComponent
            // on an active object.
            T component = new T { gameObject = this, name = name };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        /// <summary>Calls the method on each behaviour here, with value when it takes one parameter.</summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray())
                received |= Engine.Call(behaviour, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.Log("SendMessage " + methodName + " has no receiver on " + name);
        }

        /// <summary>
        /// Only the name is matched; Unity's Find also treats a "/" in the name as a path through
        /// the hierarchy.
        /// </summary>
        public static GameObject Find(string name) { return Engine.Active().FirstOrDefault(g => g.name == name); }
        public static GameObject FindGameObjectWithTag(string tag) { return Engine.Active().FirstOrDefault(g => g.tag == tag); }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.Active().Where(g => g.tag == tag).ToArray(); }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();
        Vector3 localPosition;
        public Quaternion localRotation;
        public Vector3 localScale = new Vector3(1, 1, 1);

        /// <summary>Setting it keeps the world position, as Unity does.</summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 at = position;
                if ((object)parentTransform != null)
                    parentTransform.children.Remove(this);
                parentTransform = value;
                if ((object)value != null)
                    value.children.Add(this);
                position = at;
            }
        }

        public Vector3 position
        {
            // Only the parents' positions are added; Unity also applies their rotation and scale.
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Transform FindChild(string name) { return children.FirstOrDefault(c => c.gameObject.name == name); }
        public Transform GetChild(int index) { return children[index]; }
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
        /// <summary>
        /// The transform's scale is ignored, whereas Unity's world bounds include it.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position + center, size); } }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop; in Unity a non-looping clip stops by itself at its end.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Animator : Behaviour
    {
        /// <summary>The state last played.</summary>
        public string state;
        public void Play(string stateName) { state = stateName; }
    }

    /// <summary>Keeps the destination; nothing walks.</summary>
    public class NavMeshAgent : Behaviour
    {
        public Vector3 destination { get; private set; }
        public void SetDestination(Vector3 target) { destination = target; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>
        /// Fixed at one sixtieth of a second times timeScale; Unity measures each frame's real
        /// duration.
        /// </summary>
        public static float deltaTime { get { return timeScale / 60f; } }
        public static float time { get { return (float)Engine.time; } }
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }

        /// <summary>The scene loads at the start of the next frame.</summary>
        public static void LoadLevel(int index) { Engine.pendingScene = index; }
        public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }

        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            Engine.HasQuit = true;
        }
    }

    public class WWW
    {
        /// <summary>Form encoding: a space becomes "+".</summary>
        public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        public static bool GetKey(KeyCode key) { return Engine.HeldKeys.Contains(key); }
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return ints.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value) { ints[key] = value; }
        public static void DeleteAll() { ints.Clear(); }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) { Application.LoadLevel(sceneBuildIndex); }
    }
}
