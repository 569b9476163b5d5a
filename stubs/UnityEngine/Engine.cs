// Stand-in for the Unity engine (a host that can't run here): the frame loop, coroutines, levels,
// player preferences, resources and the log. Engine is the host's part: a program registers each
// level's scene builder in Engine.levels and runs frames with Engine.Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public float wait;
            public int frame;
        }

        static readonly List<Routine> routines = new List<Routine>();
        static int frame;
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<Object> destroys = new List<Object>();
        internal static int pendingLevel = -1;

        /// <summary>
        /// Builds each level's scene; the engine's scene files are not written.
        /// </summary>
        public static List<Action> levels = new List<Action>();

        /// <summary>
        /// Start, FixedUpdate, Update, the coroutines that are due and OnGUI; then the frame's
        /// destroys, then a pending LoadLevel.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            frame++;
            foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>().Where(behaviour => behaviour.enabled && !behaviour.started))
            {
                behaviour.started = true;
                behaviour.Send("Start");
            }
            Broadcast("FixedUpdate");
            Broadcast("Update");
            foreach (Routine routine in routines.ToList())
            {
                if (!routine.owner)
                    routines.Remove(routine);
                else if (routine.frame != frame && (routine.wait -= deltaTime) <= 0 && !Step(routine))
                    routines.Remove(routine);
            }
            Broadcast("OnGUI");
            while (destroys.Count > 0)
            {
                List<Object> due = destroys.ToList();
                destroys.Clear();
                foreach (Object obj in due.Where(obj => obj))
                    obj.DestroyNow();
            }
            if (pendingLevel < 0)
                return;
            foreach (GameObject go in scene.ToList().Where(go => go))
                go.DestroyNow();
            scene.Clear();
            routines.Clear();
            destroys.Clear();
            Application.loadedLevel = pendingLevel;
            pendingLevel = -1;
            levels[Application.loadedLevel]();
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>().Where(behaviour => behaviour.enabled))
                behaviour.Send(message);
        }

        internal static void Run(MonoBehaviour owner, IEnumerator steps)
        {
            Routine routine = new Routine { owner = owner, steps = steps };
            if (Step(routine))
                routines.Add(routine);
        }

        /// <summary>
        /// Runs the routine up to its next yield; false once it has ended.
        /// </summary>
        static bool Step(Routine routine)
        {
            try
            {
                if (!routine.steps.MoveNext())
                    return false;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                return false;
            }
            routine.wait = routine.steps.Current is WaitForSeconds seconds ? seconds.seconds : 0;
            routine.frame = frame;
            return true;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }

        public static int levelCount => Engine.levels.Count;

        /// <summary>
        /// Loads at the end of the frame.
        /// </summary>
        public static void LoadLevel(int index)
        {
            Engine.pendingLevel = index;
        }
    }

    /// <summary>
    /// Ints kept in memory; Save writes them to playerprefs.txt in the working folder, read back at
    /// first use.
    /// </summary>
    public static class PlayerPrefs
    {
        const string file = "playerprefs.txt";
        static Dictionary<string, int> values;

        static Dictionary<string, int> Values => values ??= File.Exists(file)
            ? File.ReadAllLines(file).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key)
        {
            return Values.TryGetValue(key, out int value) ? value : 0;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static void Save()
        {
            File.WriteAllLines(file, Values.Select(pair => pair.Key + "=" + pair.Value));
        }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            return Load<Object>(path);
        }

        /// <summary>
        /// Finds Resources/path.extension in the program's folder: .wav gives an AudioClip, .png a
        /// Texture2D or a Sprite, .prefab a GameObject that is not in the scene; else null.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            Object asset;
            switch (Path.GetExtension(file))
            {
                case ".wav":
                    asset = new AudioClip();
                    break;
                case ".png":
                    asset = typeof(T) == typeof(Sprite) ? new Sprite() : new Texture2D();
                    break;
                case ".prefab":
                    asset = new GameObject(null, false);
                    break;
                default:
                    return null;
            }
            asset.name = Path.GetFileNameWithoutExtension(file);
            return asset as T;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public class WaitForEndOfFrame
    {
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class SerializeField : Attribute
    {
    }
}
