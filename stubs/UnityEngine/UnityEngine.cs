// A plain stand-in for the Unity engine, which no registry serves: the members that the game's
// scripts, the example and the tests call, and the engine's part (Awake, Start, Update,
// coroutines, time, input, messages) done plainly. No physics, drawing or real sound.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly List<GameObject> objects = new();
        static readonly List<(IEnumerator routine, float at)> routines = new();

        public static void NewScene()
        {
            objects.Clear();
            routines.Clear();
            Input.down.Clear();
            Input.axes.Clear();
            Time.time = 0f;
        }

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            var behaviours = objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
            foreach (var b in behaviours.Where(b => !b.started))
            {
                b.started = true;
                b.Call("Start");
            }
            // Start above and Update here run on every behaviour whatever its enabled flag,
            // whereas Unity calls neither on a disabled MonoBehaviour.
            foreach (var b in behaviours)
                b.Call("Update");
            foreach (var r in routines.ToList().Where(r => Time.time >= r.at))
            {
                routines.Remove(r);
                Run(r.routine);
            }
            Input.down.Clear();
        }

        internal static void Run(IEnumerator routine)
        {
            if (routine.MoveNext())
                routines.Add((routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0f)));
        }
    }

    public class GameObject
    {
        public string name;
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name);

        public bool CompareTag(string tag) => this.tag == tag;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            (component as MonoBehaviour)?.Call("Awake");
            return component;
        }

        /// <summary>
        /// A message that no behaviour handles does nothing here, while Unity's SendMessage with
        /// its default option logs an error when there is no receiver.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var b in components.OfType<MonoBehaviour>())
                b.Call(methodName, value);
        }
    }

    public class Component
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>
        /// Returns nothing, where Unity returns a Coroutine object.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Run(routine);

        internal void Call(string methodName, object value = null)
        {
            var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        Vector3 localPosition;

        /// <summary>
        /// The parent's position is added as a plain offset, while Unity also applies the parent's
        /// rotation and scale.
        /// </summary>
        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public Transform parent
        {
            get => parentTransform;
            set { var p = position; parentTransform = value; position = p; }
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        internal static readonly HashSet<string> down = new();
        internal static readonly Dictionary<string, float> axes = new();
        public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);
        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
        public static void Press(string buttonName) => down.Add(buttonName);
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class Collider : Behaviour { }

    public class BoxCollider : Collider { }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.GetValueOrDefault(name);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class SerializeField : Attribute { }

    public class AudioClip
    {
        public string name;
        public float length;
    }

    public class AudioSource : Behaviour
    {
        float end;
        public AudioClip lastPlayed;
        public bool isPlaying => Time.time < end;

        public void PlayOneShot(AudioClip clip)
        {
            lastPlayed = clip;
            end = Math.Max(end, Time.time + clip.length);
        }

        public void Stop() => end = 0f;
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : class
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".wav");
            if (!File.Exists(file))
                return null;
            var wav = File.ReadAllBytes(file);
            var length = (float)BitConverter.ToInt32(wav, 40) / BitConverter.ToInt32(wav, 28);
            return new AudioClip { name = Path.GetFileName(path), length = length } as T;
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour { }
}
