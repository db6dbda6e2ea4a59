// Stand-in for the Unity engine, which can't be had here: only the part of UnityEngine and UnityEngine.UI
// that the level's scripts use, with Engine playing the player loop (Awake, Start, Update, Invoke) that Unity
// runs. Sounds, vibration and the log are lines on the console.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.SocialPlatforms { }
namespace UnityEngine.SceneManagement { }

namespace UnityEngine
{
    /// <summary>The host's part: the scene's objects, the frames and what is invoked later.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<(double due, Action action)> later = new List<(double, Action)>();
        static double now;

        /// <summary>Runs one frame of the given length: Awake, Start, Update, then what has come due.</summary>
        public static void Frame(float seconds)
        {
            bool woke = true;
            while (woke)
            {
                woke = false;
                foreach (MonoBehaviour b in Behaviours().Where(b => !b.awoken))
                {
                    b.awoken = woke = true;
                    Call(b, "Awake");
                }
            }
            foreach (MonoBehaviour b in Behaviours().Where(b => b.enabled && !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            Time.deltaTime = seconds * Time.timeScale;
            now += Time.deltaTime;
            foreach (MonoBehaviour b in Behaviours().Where(b => b.enabled))
                Call(b, "Update");
            for (int i; (i = later.FindIndex(l => l.due <= now + 1e-4)) >= 0; )
            {
                Action action = later[i].action;
                later.RemoveAt(i);
                action();
            }
        }

        /// <summary>A new scene: no objects and nothing pending; the engine's values as at launch.</summary>
        public static void Reset()
        {
            objects.Clear();
            later.Clear();
            now = 0;
            Time.timeScale = 1;
            AudioListener.pause = false;
            Screen.sleepTimeout = 0;
            PlayerPrefs.DeleteAll();
            Application.sceneAsked = null;
            Social.progress.Clear();
        }

        internal static void Later(float seconds, Action action) => later.Add((now + seconds, action));

        internal static void Call(MonoBehaviour b, string method, params object[] args)
        {
            b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, args);
        }

        static List<MonoBehaviour> Behaviours() =>
            objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
    }

    public class Object
    {
        public string name;

        /// <summary>Destroys a GameObject that many seconds of game time later.</summary>
        public static void Destroy(Object obj, float t)
        {
            GameObject gone = (GameObject) obj;
            Engine.Later(t, () =>
            {
                gone.SetActive(false);
                Engine.objects.Remove(gone);
            });
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
        }

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        /// <summary>Calls the named method, where it has one, on each behaviour of this object.</summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
                Engine.Call(b, methodName, value);
        }

        public static GameObject FindGameObjectWithTag(string tag) =>
            Engine.objects.FirstOrDefault(o => o.activeSelf && o.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public string tag => gameObject.tag;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        public bool enabled = true;
        internal bool awoken, started;

        /// <summary>Calls the named method that many seconds of game time later.</summary>
        public void Invoke(string methodName, float time) => Engine.Later(time, () => Engine.Call(this, methodName));
    }

    public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }

    public class Rigidbody : Component
    {
        public RigidbodyConstraints constraints;
    }

    public class Collider : Component { }

    public class Collision
    {
        public GameObject gameObject;
    }

    public class AudioSource : Component
    {
        public void Play() => Debug.Log(gameObject.name + " plays");
        public void Pause() => Debug.Log(gameObject.name + " paused");
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    /// <summary>Kept in memory; a missing key reads as 0.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key) => ints.TryGetValue(key, out int value) ? value : 0;
        public static void SetInt(string key, int value) => ints[key] = value;
        public static void DeleteAll() => ints.Clear();
    }

    public static class Application
    {
        public static string loadedLevelName = "";
        public static int loadedLevel;
        /// <summary>The scene the last LoadLevel asked for, or null.</summary>
        public static string sceneAsked;

        public static void LoadLevel(string name)
        {
            sceneAsked = name;
            Debug.Log("Loads scene " + name);
        }

        public static void LoadLevel(int index) => LoadLevel(index == loadedLevel ? loadedLevelName : "#" + index);
    }

    public static class Time
    {
        public static float timeScale = 1, deltaTime;
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Handheld
    {
        public static void Vibrate() => Debug.Log("Vibrate");
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Social
    {
        /// <summary>The progress reported under each achievement id.</summary>
        public static readonly Dictionary<string, double> progress = new Dictionary<string, double>();

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Social.progress[achievementID] = progress;
            Debug.Log("Achievement " + achievementID + ": " + progress);
            callback(true);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Scrollbar : Component
    {
        public float value;
    }
}
