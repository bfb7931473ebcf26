// Stand-in for the Unity engine's player: the scenes that the host registers, loading them, and the frame.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float step = 0.125f; // seconds a frame
        public static bool stopped;

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<GameObject> kept = new List<GameObject>();
        internal static List<(MonoBehaviour target, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static string levelToLoad;
        static List<string> sceneNames = new List<string>();
        static List<System.Action> sceneBuilders = new List<System.Action>();

        // An empty world with no scenes, as the player starts.
        public static void Reset()
        {
            objects.Clear();
            kept.Clear();
            invokes.Clear();
            sceneNames.Clear();
            sceneBuilders.Clear();
            levelToLoad = null;
            stopped = false;
            Time.time = 0;
            Application.loadedLevelName = null;
            GUI.shown.Clear();
        }

        // The scene's index is its place in this list.
        public static void AddScene(string name, System.Action build)
        {
            sceneNames.Add(name);
            sceneBuilders.Add(build);
        }

        // The first scene is loaded at once, without OnLevelWasLoaded.
        public static void Start(string name)
        {
            Load(name, true);
        }

        public static void Frame()
        {
            Time.time += step;
            foreach (MonoBehaviour b in Components<MonoBehaviour>())
                if (!b.started && b.isActiveAndEnabled)
                {
                    b.started = true;
                    Send(b, "Start", null);
                }
            foreach (MonoBehaviour b in Components<MonoBehaviour>())
                if (b.started && b.isActiveAndEnabled) Send(b, "Update", null);
            foreach (var due in invokes.FindAll(i => i.time <= Time.time))
            {
                invokes.Remove(due);
                Send(due.target, due.method, null);
            }
            GUI.shown.Clear();
            foreach (MonoBehaviour b in Components<MonoBehaviour>())
                if (b.started && b.isActiveAndEnabled) Send(b, "OnGUI", null);
            foreach (Animator animator in Components<Animator>()) animator.TakeTriggers();
            if (levelToLoad != null) Load(levelToLoad, false);
        }

        static void Load(string name, bool first)
        {
            levelToLoad = null;
            int index = sceneNames.IndexOf(name);
            if (index < 0)
            {
                Debug.Log("Level '" + name + "' is not in the build");
                return;
            }
            objects.RemoveAll(o => !kept.Exists(k => Within(o, k)));
            sceneBuilders[index]();
            Application.loadedLevelName = name;
            foreach (MonoBehaviour b in Components<MonoBehaviour>())
                if (!b.awoken)
                {
                    b.awoken = true;
                    Send(b, "Awake", null);
                }
            if (!first)
                foreach (MonoBehaviour b in Components<MonoBehaviour>()) Send(b, "OnLevelWasLoaded", index);
        }

        internal static List<T> Components<T>()
        {
            return objects.SelectMany(o => o.GetComponents<T>()).ToList();
        }

        // Whether the object is the root or one of its children.
        internal static bool Within(GameObject obj, GameObject root)
        {
            for (Transform t = obj.transform; t != null; t = t.parent) if (t.gameObject == root) return true;
            return false;
        }

        // Calls a message by name, public or not; an exception in it is logged and the game goes on.
        internal static void Send(MonoBehaviour target, string message, object value)
        {
            MethodInfo method = target.GetType().GetMethod(message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            if (method == null) return;
            try
            {
                method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " (" + target.GetType().Name + "." + message + ")");
            }
        }
    }

    public enum RuntimePlatform
    {
        LinuxPlayer,
        IPhonePlayer
    }

    public static class Application
    {
        public static string loadedLevelName;
        public static bool isWebPlayer;
        public static bool isEditor;
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        static string dataPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "Program");

        // A folder of the user's, made if missing.
        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            // Settable in this stub, unlike Unity, where persistentDataPath is read-only.
            set { dataPath = value; }
        }

        // Takes effect at the end of the frame.
        public static void LoadLevel(string name)
        {
            Engine.levelToLoad = name;
        }

        public static void Quit()
        {
            // This stub quits whatever isEditor and isWebPlayer say; Unity ignores
            // Application.Quit in the editor and the web player.
            foreach (MonoBehaviour b in Engine.Components<MonoBehaviour>()) Engine.Send(b, "OnApplicationQuit", null);
            Engine.stopped = true;
        }
    }

    public static class Time
    {
        /// <summary>
        /// Moves on by a fixed Engine.step each frame in this stub; Unity's Time.time is read-only
        /// and follows real frame times.
        /// </summary>
        public static float time;
    }

    public static class Input
    {
        public static Dictionary<string, float> axes = new Dictionary<string, float>(); // set by the host

        public static float GetAxis(string axisName)
        {
            float value;
            // An axis that was never set reads 0 here; Unity throws an ArgumentException for an
            // axis missing from its input settings.
            axes.TryGetValue(axisName, out value);
            return value;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            System.Console.WriteLine(message);
        }
    }

    // Nothing is drawn: the texts of this frame's OnGUI are kept for the host to read.
    public static class GUI
    {
        public static List<string> shown = new List<string>();

        public static void Box(Rect position, string text)
        {
            shown.Add(text);
        }

        public static void Label(Rect position, string text)
        {
            shown.Add(text);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 800 by 600 in this stub; Unity reports the real screen size.
        /// </summary>
        public static int width = 800;
        public static int height = 600;
    }
}
