// A stand-in for the Unity engine, not the engine itself: the members that the show's scripts call,
// and the host side that the start needs (the build settings and the frames). It runs on a simulated
// clock, and as there is no renderer it prints each change that a viewer would see or hear.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const int framesPerSecond = 50;
        public static readonly Dictionary<string, Action> buildSettings = new Dictionary<string, Action>();
        internal static List<GameObject> objects = new List<GameObject>();
        internal static string sceneToLoad;
        static readonly List<(IEnumerator routine, double resume)> coroutines = new List<(IEnumerator, double)>();
        static bool loading;
        static int frameCount;

        public static double time => (double)frameCount / framesPerSecond;

        public static void Frame(Action input = null)
        {
            foreach (MonoBehaviour script in Scripts())
                if (!script.started)
                {
                    script.started = true;
                    Call(script, "Start");
                }
            if (input != null)
                Catch(input);
            foreach (MonoBehaviour script in Scripts())
                Call(script, "Update");
            foreach (var coroutine in coroutines.ToArray())
                if (coroutine.resume <= time)
                {
                    coroutines.Remove(coroutine);
                    Resume(coroutine.routine);
                }
            if (sceneToLoad != null)
                Load();
            frameCount++;
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i == 0 || i < seconds * framesPerSecond; i++)
                Frame();
        }

        internal static void Resume(IEnumerator routine)
        {
            bool more = false;
            Catch(() => more = routine.MoveNext());
            if (more)
                coroutines.Add((routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }

        internal static void Log(string line)
        {
            if (!loading)
                Console.WriteLine($"{time,7:0.00} {line}");
        }

        static MonoBehaviour[] Scripts()
        {
            return objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();
        }

        static void Call(MonoBehaviour script, string message)
        {
            // A Start written as a coroutine is invoked, but the returned enumerator is dropped,
            // so its body never runs; Unity would run it as a coroutine.
            MethodInfo method = script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
                Catch(() => method.Invoke(script, null));
        }

        static void Catch(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                if (e is TargetInvocationException)
                    e = e.InnerException;
                Log(e.GetType().Name + ": " + e.Message);
            }
        }

        static void Load()
        {
            string name = sceneToLoad;
            sceneToLoad = null;
            objects = new List<GameObject>();
            coroutines.Clear();
            loading = true;
            buildSettings[name]();
            loading = false;
            Log("scene " + name + " loaded");
        }
    }

    public class GameObject
    {
        public string name;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;

        /// <summary>
        /// Only a flag changes here: no OnEnable or OnDisable is called, unlike in Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            if (value != activeSelf)
                Engine.Log(name + (value ? ": shown" : ": hidden"));
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(o => o.activeSelf && o.name == name);
        }
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        /// <summary>
        /// Returns nothing here, where Unity returns a Coroutine. Any yielded value other than
        /// WaitForSeconds, nested enumerators included, only waits for the next coroutine pass. A
        /// routine started in Start or Update that yields null resumes in that same frame, whereas
        /// Unity waits a frame.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Resume(routine);
        }
    }

    public class AudioClip
    {
        public string name;
        public float length { get; }

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class Sprite
    {
        public string name;

        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public class AudioSource : Component
    {
        readonly List<(AudioClip clip, double end)> oneShots = new List<(AudioClip, double)>();

        public bool isPlaying => oneShots.Exists(s => s.end > Engine.time);

        public void PlayOneShot(AudioClip clip)
        {
            oneShots.Add((clip, Engine.time + clip.length));
            Engine.Log(gameObject.name + ": plays " + clip.name);
        }

        public void Stop()
        {
            string[] playing = oneShots.Where(s => s.end > Engine.time).Select(s => s.clip.name).ToArray();
            oneShots.Clear();
            if (playing.Length > 0)
                Engine.Log(gameObject.name + ": stops " + string.Join(", ", playing));
        }
    }

    public class Animator : Component
    {
        public void SetTrigger(string name)
        {
            Engine.Log(gameObject.name + ": trigger " + name);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.Log("Debug.Log: " + message);
        }
    }

    public static class Mathf
    {
        public static float Round(float f)
        {
            return (float)Math.Round(f);
        }

        public static int Min(int a, int b)
        {
            return a < b ? a : b;
        }

        public static int Max(int a, int b)
        {
            return a > b ? a : b;
        }

        public static float Max(params float[] values)
        {
            return values.Max();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            if (Engine.buildSettings.ContainsKey(sceneName))
                Engine.sceneToLoad = sceneName;
            else
                Engine.Log("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        string shown;

        public string text
        {
            get { return shown; }
            set
            {
                shown = value;
                Engine.Log(gameObject.name + ": text \"" + value + "\"");
            }
        }
    }

    public class Image : Component
    {
        Sprite shown;

        public Sprite sprite
        {
            get { return shown; }
            set
            {
                shown = value;
                Engine.Log(gameObject.name + ": picture " + (value == null ? "none" : value.name));
            }
        }
    }

    public class Dropdown : Component
    {
        int option;

        public int value
        {
            get { return option; }
            // Any integer is kept and logged, whereas Unity clamps the value to the range of the
            // options.
            set
            {
                option = value;
                Engine.Log(gameObject.name + ": option " + value);
            }
        }
    }
}
