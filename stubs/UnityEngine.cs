// Stand-in of the game engine's scripting API (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement).
// Not the engine: only the members that src/ calls, and in Engine the few that the host (example/)
// needs to register scenes and run frames. Nothing is drawn or played; the stand-in prints instead.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>The first such component on an active object, or null.</summary>
        public static T FindObjectOfType<T>() where T : Object =>
            GameObject.all.Where(g => g.activeSelf).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        /// <summary>Made in the scene that is loading or loaded.</summary>
        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            all.Add(this);
        }

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this, name = name };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>Active objects only, as in the engine.</summary>
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            all.Where(g => g.activeSelf && g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        /// <summary>Calls the named method, private ones too, once that much game time has passed.</summary>
        public void Invoke(string methodName, float time)
        {
            if (GetType().GetMethod(methodName, Engine.Methods, null, Type.EmptyTypes, null) == null)
                Engine.Error($"{GetType().Name} has no method {methodName} to invoke");
            else
                Engine.invokes.Add((Time.time + time, this, methodName));
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public class Transform : Component
    {
        public Vector3 position;
    }

    public class Material : Object { }

    public class Renderer : Component
    {
        public Material material;
    }

    public class Collider : Component { }

    public class AudioSource : Component
    {
        public float volume = 1;
        public void Play() => Console.WriteLine($"AudioSource {name} plays");
    }

    public static class Time
    {
        /// <summary>One frame: 1/16 s, exact in binary, so a wait reaches an Invoke set for the same time.</summary>
        public static float deltaTime => 0.0625f;
        internal static float time;
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key) => ints.TryGetValue(key, out var value) ? value : 0;
        public static void SetInt(string key, int value) => ints[key] = value;
        public static void Save() { }
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }
        public static void OpenURL(string url) => Console.WriteLine("open URL: " + url);

        public static void Quit()
        {
            Console.WriteLine("Application.Quit: the game ends");
            Engine.quit = true;
        }

        public static void LoadLevel(int index) => Engine.Request(index);
    }

    /// <summary>The engine's part: the build's scenes, scene loads and frames.</summary>
    public static class Engine
    {
        internal const BindingFlags Methods = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        /// <summary>The build: a scene's index is its build index; a null build is no scene.</summary>
        public static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        /// <summary>Called before a scene load removes the old scene's objects.</summary>
        public static Action unloading;
        public static bool quit;
        internal static readonly List<(float due, MonoBehaviour target, string method)> invokes =
            new List<(float, MonoBehaviour, string)>();
        static readonly HashSet<string> logged = new HashSet<string>();
        static int? pending;

        /// <summary>A new run: no scenes, objects, saved values or errors.</summary>
        public static void Reset()
        {
            scenes.Clear();
            GameObject.all.Clear();
            invokes.Clear();
            PlayerPrefs.ints.Clear();
            logged.Clear();
            pending = null;
            quit = false;
            Time.time = 0;
            Application.loadedLevel = 0;
        }

        /// <summary>Prints an error once; the console collapses repeats.</summary>
        internal static void Error(string message)
        {
            if (logged.Add(message))
                Console.WriteLine("error: " + message);
        }

        internal static void Request(int index)
        {
            if (index >= 0 && index < scenes.Count && scenes[index].build != null)
                pending = index;
            else
                Error($"scene with build index {index} is not in the build");
        }

        internal static void Request(string name)
        {
            int index = scenes.FindIndex(s => s.build != null && string.Equals(s.name, name, StringComparison.OrdinalIgnoreCase));
            if (index < 0)
                Error($"scene {name} is not in the build");
            else
                pending = index;
        }

        /// <summary>Calls a script's method; what it throws is printed and the frame goes on.</summary>
        public static void Call(MonoBehaviour script, string method, params object[] args)
        {
            try
            {
                script.GetType().GetMethod(method, Methods)?.Invoke(script, args);
            }
            catch (TargetInvocationException e)
            {
                Error($"{e.InnerException.GetType().Name} in {script.GetType().Name}.{method}: {e.InnerException.Message}");
            }
        }

        static IEnumerable<MonoBehaviour> Active() =>
            GameObject.all.Where(g => g.activeSelf).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();

        /// <summary>One frame: a requested scene load, then Starts, Updates and the Invokes that are due.</summary>
        public static void Frame()
        {
            Time.time += Time.deltaTime;
            if (pending is int index)
            {
                pending = null;
                unloading?.Invoke();
                GameObject.all.Clear();
                invokes.Clear();
                Application.loadedLevel = index;
                scenes[index].build();
                Console.WriteLine($"scene {scenes[index].name} loaded");
            }
            List<MonoBehaviour> fresh;
            while ((fresh = Active().Where(b => !b.started).ToList()).Count > 0)
                foreach (var script in fresh)
                {
                    script.started = true;
                    Call(script, "Start");
                }
            foreach (var script in Active())
                if (script.gameObject.activeSelf)
                    Call(script, "Update");
            foreach (var due in invokes.Where(i => i.due <= Time.time).ToList())
            {
                invokes.Remove(due);
                Call(due.target, due.method);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.Request(sceneName);
        public static void LoadSceneAsync(string sceneName) => Engine.Request(sceneName);
    }
}
