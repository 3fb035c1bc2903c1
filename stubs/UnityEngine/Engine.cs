// Stand-in for the Unity engine: the player loop that the host drives, time, input and the small services.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> destroying = new List<GameObject>();
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static int active;
        internal static int? pending;
        static readonly List<(MonoBehaviour owner, IEnumerator body, int frame, float until)> routines = new List<(MonoBehaviour, IEnumerator, int, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static void AddScene(string name, Action build)
        {
            scenes.Add((name, build));
        }

        public static void Reset()
        {
            objects.ForEach(o => Kill(o));
            objects.Clear();
            destroying.Clear();
            scenes.Clear();
            routines.Clear();
            pending = null;
            Time.timeScale = 1f;
            Time.time = 0f;
            Time.frameCount = 0;
            Input.Hold(false);
            Physics.Reset();
        }

        public static void Load(int buildIndex)
        {
            objects.Where(o => !o.Root().kept).ToList().ForEach(o => Kill(o));
            objects.RemoveAll(o => o.destroyed);
            active = buildIndex;
            scenes[buildIndex].build();
        }

        public static void Step()
        {
            Time.frameCount++;
            foreach (MonoBehaviour b in Live().Where(b => !b.started))
            {
                b.started = true;
                Send(b, "Start");
            }
            if (Time.timeScale > 0f)
            {
                Broadcast("FixedUpdate");
                Physics.Simulate();
            }
            Broadcast("Update");
            Time.time += Time.deltaTime;
            RunRoutines();
            Broadcast("LateUpdate");
            destroying.ForEach(o => Kill(o));
            destroying.Clear();
            objects.Where(o => o.Root().destroyed).ToList().ForEach(o => Kill(o));
            objects.RemoveAll(o => o.destroyed);
            if (pending != null)
            {
                int index = pending.Value;
                pending = null;
                Load(index);
            }
        }

        internal static void Send(Component target, string message, params object[] args)
        {
            if (!methods.TryGetValue((target.GetType(), message), out MethodInfo method))
            {
                method = target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                methods[(target.GetType(), message)] = method;
            }
            try
            {
                method?.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static void SendToObject(GameObject go, string message, object arg)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (!b.destroyed)
                {
                    Send(b, message, arg);
                }
            }
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = (owner, body, 0, 0f);
            if (Advance(ref routine))
            {
                routines.Add(routine);
            }
        }

        static IEnumerable<MonoBehaviour> Live()
        {
            MonoBehaviour[] all = objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();
            return all.Where(b => !b.destroyed && b.gameObject.activeInHierarchy);
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour b in Live())
            {
                Send(b, message);
            }
        }

        static void RunRoutines()
        {
            for (int i = 0; i < routines.Count; i++)
            {
                var routine = routines[i];
                if (routine.owner.destroyed || (routine.frame < Time.frameCount && Time.time >= routine.until - 0.0001f && !Advance(ref routine)))
                {
                    routines.RemoveAt(i--);
                }
                else
                {
                    routines[i] = routine;
                }
            }
        }

        static bool Advance(ref (MonoBehaviour owner, IEnumerator body, int frame, float until) routine)
        {
            try
            {
                if (!routine.body.MoveNext())
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return false;
            }
            routine.frame = Time.frameCount;
            routine.until = routine.body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
            return true;
        }

        static void Kill(GameObject go)
        {
            // Killing only flags the object and its components. No OnDestroy message is sent here,
            // unlike Unity, which calls OnDestroy on destroyed behaviours.
            go.destroyed = true;
            go.components.ForEach(c => c.destroyed = true);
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

    public static class Time
    {
        public static float timeScale = 1f;
        /// <summary>
        /// deltaTime is fixed at 0.02 seconds times timeScale in this stub, while Unity's follows
        /// the real length of each frame.
        /// </summary>
        public static float deltaTime => 0.02f * timeScale;
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode
    {
        A, D, P, R, S, W, Escape, LeftArrow, RightArrow, UpArrow, DownArrow
    }

    public static class Input
    {
        static KeyCode[] held = new KeyCode[0];
        static bool pressed;

        public static void Hold(bool down, params KeyCode[] keys)
        {
            held = keys;
            pressed = down;
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        /// <summary>
        /// Keys come only from Hold here. GetKeyDown stays true for held keys until Hold is called
        /// again, whereas in Unity it is true only on the frame the key goes down.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => pressed && held.Contains(key);
    }

    public static class Cursor
    {
        public static bool visible = true;
    }

    public static class Application
    {
        static string dataPath;

        public static event Action quitting;

        public static string persistentDataPath
        {
            get => dataPath ?? Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Program")).FullName;
            // Unity's persistentDataPath is read-only. This stub lets it be set and creates the
            // folder on every read or write.
            set => dataPath = Directory.CreateDirectory(value).FullName;
        }

        public static void Quit()
        {
            quitting?.Invoke();
        }
    }

    public static class Debug
    {
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
        public static void LogException(Exception e) => Console.Error.WriteLine($"{e.GetType().Name}: {e.Message}\n{e.StackTrace?.Split('\n')[0]}");
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>
        /// Never returns max here, because NextDouble is always below 1, while Unity's float Range
        /// may return max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }
}
