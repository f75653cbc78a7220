// Stand-in for the Unity engine, a host that is not rebuilt here: the types and members that src/
// calls, and the least of the engine's running that lets the scripts run as Unity runs them.
// Engine below is the stand-in's own and no Unity API: its Step runs one fixed step of 0.02 s.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>Destroys a GameObject with its children at once.</summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
                go.Kill();
        }

        /// <summary>GameObjects, or components of type T, on live and active objects.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var live = GameObject.all.Where(g => g.activeInHierarchy).ToArray();
            return live.OfType<T>().Concat(live.SelectMany(g => g.components).OfType<T>()).ToArray();
        }

        /// <summary>As in Unity, a destroyed object tests false.</summary>
        public static implicit operator bool(Object obj) { return obj != null && !obj.destroyed; }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public readonly Transform transform;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            all.Add(this);
        }

        public bool activeInHierarchy =>
            !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) { activeSelf = value; }

        /// <summary>A live, active object of that name, or null.</summary>
        public static GameObject Find(string name) { return all.FirstOrDefault(g => g.name == name && g.activeInHierarchy); }

        public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        /// <summary>Calls the method of that name on each script of the object, as the host sends it.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var script in components.OfType<MonoBehaviour>().ToArray())
                script.Call(methodName, value);
        }

        internal void Kill()
        {
            destroyed = true;
            all.Remove(this);
            foreach (var child in all.Where(g => g.transform.parent == transform).ToArray())
                child.Kill();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Transform parent;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>Runs the routine to its first yield at once; Engine.Step resumes it.</summary>
        public void StartCoroutine(IEnumerator routine) { Engine.Run(this, routine); }

        internal void Call(string methodName, object value = null)
        {
            var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method?.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value }) is IEnumerator routine)
                StartCoroutine(routine);
        }
    }

    /// <summary>The stand-in's own, no Unity API: runs the scene in fixed steps of simulated time.</summary>
    public static class Engine
    {
        public const float FixedStep = 0.02f;
        static long steps;
        static Action buildScene;
        internal static bool loadPending;
        static readonly List<Routine> routines = new List<Routine>();

        class Routine { public MonoBehaviour owner; public IEnumerator body; public double wake; }

        static double Now => steps * (double)FixedStep;

        /// <summary>Takes the host's builder of scene 0 and lays the scene out.</summary>
        public static void Open(Action build)
        {
            buildScene = build;
            Load();
        }

        static void Load()
        {
            loadPending = false;
            foreach (var go in GameObject.all.ToArray())
                Object.Destroy(go);
            buildScene();
        }

        internal static void Run(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            if (Resume(routine))
                routines.Add(routine);
        }

        static bool Resume(Routine routine)
        {
            if (!routine.body.MoveNext())
                return false;
            routine.wake = Now + (routine.body.Current is WaitForSeconds wait ? wait.seconds : 0);
            return true;
        }

        /// <summary>Start where due, FixedUpdate, then the coroutines whose wait is over; a LoadLevel at the end.</summary>
        public static void Step()
        {
            var scripts = GameObject.all.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();
            foreach (var script in scripts)
                if (!script.started && script.enabled && script.gameObject.activeInHierarchy)
                {
                    script.started = true;
                    script.Call("Start");
                }
            foreach (var script in scripts)
                if (script.started && script.enabled && script.gameObject.activeInHierarchy)
                    script.Call("FixedUpdate");
            steps++;
            foreach (var routine in routines.ToArray())
                if (routine.owner.gameObject.destroyed || (Now >= routine.wake && !Resume(routine)))
                    routines.Remove(routine);
            if (loadPending)
                Load();
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        /// <summary>What this source played, in order (the stand-in's own).</summary>
        public readonly List<AudioClip> played = new List<AudioClip>();

        public void Play() { PlayOneShot(clip); }

        /// <summary>A disabled source or one on an inactive object plays nothing.</summary>
        public void PlayOneShot(AudioClip sound)
        {
            if (enabled && gameObject.activeInHierarchy)
                played.Add(sound);
        }
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    public class Light : Behaviour
    {
        public Color color = new Color(1, 1, 1, 1);
        public float intensity = 1;
    }

    public class SpriteRenderer : Component
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Collider : Component { }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static int GetInt(string key) { return values.TryGetValue(key, out var v) && v is int i ? i : 0; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static float GetFloat(string key) { return values.TryGetValue(key, out var v) && v is float f ? f : 0; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
    }

    public static class Application
    {
        /// <summary>What Quit and OpenURL asked, for the host to act on (the stand-in's own).</summary>
        public static bool quitAsked;
        public static string openedURL;

        /// <summary>Scene 0 is laid out again at the end of this step.</summary>
        public static void LoadLevel(int index) { Engine.loadPending = true; }
        public static void Quit() { quitAsked = true; }
        public static void OpenURL(string url) { openedURL = url; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class ExecuteInEditModeAttribute : Attribute { }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Text : Graphic
    {
        public string text = "";
    }
}
