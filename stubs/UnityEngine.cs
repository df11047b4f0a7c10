// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement): only the
// members this project calls, a plain frame loop (Engine) and one printed line for each change a
// player would see. No rendering, physics or animation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject gameObject in Engine.objects)
            {
                Component component = gameObject.GetComponent(type);
                if (component != null) return component;
            }
            return null;
        }
    }

    public class GameObject : Object
    {
        public string name;
        public bool activeSelf = true;
        public Transform transform;
        List<Component> components = new List<Component>();

        public GameObject(string name, GameObject parent = null)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            if (parent != null) parent.transform.children.Add(transform);
            Engine.objects.Add(this);
        }

        /// <summary>
        /// Finds inactive objects too, unlike Unity's GameObject.Find, which returns only active
        /// ones.
        /// </summary>
        public static GameObject Find(string name) { return Engine.objects.Find(o => o.name == name); }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour) Engine.starting.Add(component as MonoBehaviour);
            return component;
        }

        public T GetComponent<T>() where T : Component { return GetComponent(typeof(T)) as T; }
        public Component GetComponent(Type type) { return components.Find(type.IsInstanceOfType); }

        public void SetActive(bool value)
        {
            if (value != activeSelf) Console.WriteLine(name + (value ? " shown" : " hidden"));
            activeSelf = value;
        }

        /// <summary>
        /// Only public parameterless methods are found here, unlike Unity, whose SendMessage also
        /// reaches non-public ones.
        /// </summary>
        public void SendMessage(string methodName)
        {
            bool received = false;
            foreach (Component component in components.ToArray())
            {
                MethodInfo method = component.GetType().GetMethod(methodName, Type.EmptyTypes);
                if (method == null) continue;
                method.Invoke(component, null);
                received = true;
            }
            if (!received) Debug.Log("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        public Vector3 position;
        public Transform GetChild(int index) { return children[index]; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public class MonoBehaviour : Component
    {
        public void Invoke(string methodName, float time) { Engine.Schedule(time, () => Call(methodName)); }
        /// <summary>
        /// Runs up to the first yield at once. Every yielded value must be a WaitForSeconds, so
        /// yielding null or another yield instruction throws here, unlike Unity.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) { Engine.Step(routine); }

        internal void Call(string methodName)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null) method.Invoke(this, null);
        }
    }

    public class WaitForSeconds
    {
        public float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// The frame loop, which Unity runs itself: each frame starts new behaviours, then calls Update,
    /// LateUpdate, due Invoke calls and coroutine steps, then loads a requested scene.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 1f / 64;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> starting = new List<MonoBehaviour>();
        static List<MonoBehaviour> running = new List<MonoBehaviour>();
        static List<(double due, Action action)> timers = new List<(double, Action)>();
        static double time;
        static KeyCode? pressed;
        internal static string loading;

        public static bool KeyDown(KeyCode key) { return pressed == key; }

        public static void Press(KeyCode key)
        {
            pressed = key;
            Frame();
            pressed = null;
        }

        public static void Play(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / FrameTime); i++) Frame();
        }

        public static void Frame()
        {
            Time.deltaTime = FrameTime;
            time += FrameTime;
            MonoBehaviour[] started = starting.ToArray();
            starting.Clear();
            foreach (MonoBehaviour behaviour in started) { behaviour.Call("Start"); running.Add(behaviour); }
            // Behaviours on hidden objects keep getting Update and LateUpdate here, unlike Unity,
            // which skips inactive objects.
            foreach (MonoBehaviour behaviour in running.ToArray()) behaviour.Call("Update");
            foreach (MonoBehaviour behaviour in running.ToArray()) behaviour.Call("LateUpdate");
            foreach (var timer in timers.FindAll(t => t.due <= time)) { timers.Remove(timer); timer.action(); }
            if (loading == null) return;
            objects.Clear(); starting.Clear(); running.Clear(); timers.Clear();
            string name = loading;
            loading = null;
            SceneManager.Open(name);
        }

        internal static void Schedule(float delay, Action action) { timers.Add((time + delay, action)); }

        internal static void Step(IEnumerator routine)
        {
            if (routine.MoveNext()) Schedule(((WaitForSeconds)routine.Current).seconds, () => Step(routine));
        }
    }

    public static class Time { public static float deltaTime; }
    public static class Mathf { public static float Floor(float f) { return (float)Math.Floor(f); } }
    public static class Debug { public static void Log(object message) { Console.WriteLine(message); } }
    public enum KeyCode { P, U }
    public enum HorizontalWrapMode { Wrap, Overflow }
    public class HideInInspector : Attribute { }
    public class SerializeField : Attribute { }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory for the process, unlike Unity's PlayerPrefs, which persist
        /// between runs.
        /// </summary>
        static Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return ints.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
            Console.WriteLine("PlayerPrefs " + key + " = " + value);
        }
    }

    public class Animator : Component
    {
        public void SetTrigger(string name) { Console.WriteLine(gameObject.name + " animator: " + name); }
        public void SetBool(string name, bool value) { Console.WriteLine(gameObject.name + " animator: " + name + " = " + value); }
    }

    public class Rigidbody : Component { public bool isKinematic; }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        string value;
        public HorizontalWrapMode horizontalOverflow;

        public string text
        {
            get { return value; }
            set
            {
                if (value != this.value) Console.WriteLine(gameObject.name + ": " + value);
                this.value = value;
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public string name; }

    /// <summary>
    /// Scenes are laid out by what the start registers under their name; a name with nothing
    /// registered loads empty.
    /// </summary>
    public static class SceneManager
    {
        static Dictionary<string, Action> layouts = new Dictionary<string, Action>();
        static Scene active;

        public static void Register(string name, Action layout) { layouts[name] = layout; }
        public static Scene GetActiveScene() { return active; }
        /// <summary>
        /// Any name is accepted here and an unregistered one loads an empty scene, unlike Unity,
        /// which refuses a scene that is not in the build.
        /// </summary>
        public static void LoadScene(string name) { Engine.loading = name; }

        internal static void Open(string name)
        {
            active.name = name;
            Console.WriteLine("scene loaded: " + name);
            Action layout;
            if (layouts.TryGetValue(name, out layout)) layout();
        }
    }
}
