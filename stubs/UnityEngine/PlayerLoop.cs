// Stand-in for Unity's player loop and the engine services around it: frames, time, scene loading,
// input set by the host, PlayerPrefs kept in a file, logging and resources.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        // The scene's objects in the order they were made; prefabs are assets and are not here.
        public static List<GameObject> objects = new List<GameObject>();
        // The host's builder for each scene name, which SceneManager.LoadScene runs.
        public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static string activeScene = "";
        public static int frameCount;
        // Exceptions thrown by the game's scripts; Unity logs them and goes on, and so does this.
        public static List<Exception> errors = new List<Exception>();
        internal static List<Object> destroyQueue = new List<Object>();
        internal static string sceneToLoad;
        static double fixedClock;
        static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        public static GameObject MakePrefab(GameObject go)
        {
            go.prefab = true;
            objects.Remove(go);
            foreach (Transform child in go.transform.children)
                MakePrefab(child.gameObject);
            return go;
        }

        // Starts again from nothing: no objects, time at zero, as a fresh player would be.
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
                kill(go);
            destroyQueue.Clear();
            errors.Clear();
            Physics2D.contacts.Clear();
            sceneToLoad = null;
            activeScene = "";
            Time.now = 0;
            Time.timeScale = 1;
            fixedClock = 0;
            Input.touchList.Clear();
            Input.buttonsDown.Clear();
        }

        public static void RunFrame()
        {
            frameCount++;
            // Each frame is a fixed 1/60 s scaled by timeScale (about 0.0167 s at 1, and 0 while
            // paused). In Unity, deltaTime measures the real time the last frame took.
            Time.deltaTime = (float)(Time.timeScale / 60.0);
            Time.now += Time.deltaTime;
            foreach (MonoBehaviour mb in behaviours(false))
            {
                if (!mb.started && live(mb))
                {
                    mb.started = true;
                    send(mb, "Start");
                }
            }
            fixedClock += Time.deltaTime;
            while (fixedClock >= Time.fixedDeltaTime - 1e-7)
            {
                fixedClock -= Time.fixedDeltaTime;
                foreach (MonoBehaviour mb in behaviours(true))
                    send(mb, "FixedUpdate");
                Physics2D.step();
            }
            foreach (MonoBehaviour mb in behaviours(true))
                send(mb, "Update");
            foreach (MonoBehaviour mb in behaviours(true))
                foreach (Coroutine c in mb.routines.ToArray())
                    if (c.ready && live(mb))
                        c.step();
            foreach (Object o in destroyQueue.ToArray())
            {
                if (o is GameObject go)
                    kill(go);
                else if (o is Component c)
                {
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                }
            }
            destroyQueue.Clear();
            if (sceneToLoad != null)
                loadScene();
        }

        static void loadScene()
        {
            string scene = sceneToLoad;
            sceneToLoad = null;
            foreach (GameObject go in objects.ToArray())
            {
                Transform root = go.transform;
                while (root.parent != null)
                    root = root.parent;
                if (!root.gameObject.keptOnLoad)
                    kill(go);
            }
            Physics2D.contacts.Clear();
            activeScene = scene;
            // A scene name the host has not added to scenes throws KeyNotFoundException out of
            // RunFrame here. Unity instead logs an error and loads nothing.
            scenes[scene]();
        }

        /// <summary>
        /// Destroying an object here sends no OnDisable or OnDestroy to its behaviours. Unity calls
        /// OnDestroy on the behaviours of an object that had been active.
        /// </summary>
        static void kill(GameObject go)
        {
            if (go.destroyed)
                return;
            stopRoutines(go);
            go.destroyed = true;
            objects.Remove(go);
            if (go.transform.parent != null)
                go.transform.parent.children.Remove(go.transform);
            foreach (Transform child in go.transform.children.ToArray())
                kill(child.gameObject);
        }

        internal static void stopRoutines(GameObject go)
        {
            foreach (Component c in go.components)
                if (c is MonoBehaviour mb)
                    foreach (Coroutine routine in mb.routines.ToArray())
                        routine.stop();
            foreach (Transform child in go.transform.children)
                stopRoutines(child.gameObject);
        }

        static bool live(MonoBehaviour mb)
        {
            return mb.enabled && !mb.isDead && mb.gameObject.activeInHierarchy;
        }

        static List<MonoBehaviour> behaviours(bool startedOnly)
        {
            var found = new List<MonoBehaviour>();
            foreach (GameObject go in objects)
            {
                if (!go.activeInHierarchy)
                    continue;
                foreach (Component c in go.components)
                    if (c is MonoBehaviour mb && (mb.started || !startedOnly))
                        found.Add(mb);
            }
            return found;
        }

        // Calls a message by name on a behaviour, private ones included, as Unity does.
        internal static void send(MonoBehaviour mb, string message, object argument = null)
        {
            if (!live(mb))
                return;
            Type type = mb.GetType();
            string key = type.FullName + "." + message;
            MethodInfo m;
            if (!methods.TryGetValue(key, out m))
            {
                m = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                methods[key] = m;
            }
            if (m == null)
                return;
            try
            {
                m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                report(e.InnerException);
            }
        }

        internal static void report(Exception e)
        {
            errors.Add(e);
            Console.Error.WriteLine(e);
        }
    }

    public static class Time
    {
        internal static double now;
        public static float deltaTime;
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
    }

    public static class Application
    {
        public static int targetFrameRate;
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        /// <summary>
        /// LogError prints to standard output just as Log does, with no error level. Unity records
        /// it as an error.
        /// </summary>
        public static void LogError(object message) { Console.WriteLine(message); }
    }

    public static class Resources
    {
        // Art is not part of the project: every load gives a blank asset of that name.
        public static T Load<T>(string path) where T : Object, new() { return new T { name = path }; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        // The host sets these for each frame.
        public static List<Touch> touchList = new List<Touch>();
        public static HashSet<string> buttonsDown = new HashSet<string>();
        public static Vector3 mousePosition;
        public static bool mouseDown;
        public static bool mouseUp;

        public static int touchCount { get { return touchList.Count; } }
        public static Touch[] touches { get { return touchList.ToArray(); } }
        public static Touch GetTouch(int index) { return touchList[index]; }
        public static bool GetButtonDown(string buttonName) { return buttonsDown.Contains(buttonName); }
        /// <summary>
        /// The button number is ignored, so every button reads the one flag the host sets. Unity
        /// tracks the left, right and middle buttons separately.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return mouseDown; }
        public static bool GetMouseButtonUp(int button) { return mouseUp; }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> values = new Dictionary<string, object>();
        static string file;

        // Reads the saved prefs back, as a device does when the game starts.
        public static void Open(string path)
        {
            file = path;
            values.Clear();
            if (!File.Exists(path))
                return;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Split('\t');
                if (parts[1] == "int")
                    values[parts[0]] = int.Parse(parts[2], CultureInfo.InvariantCulture);
                else
                    values[parts[0]] = float.Parse(parts[2], CultureInfo.InvariantCulture);
            }
        }

        public static void DeleteAll()
        {
            values.Clear();
            // Clearing file also stops every later Save from writing anything until Open runs
            // again. Unity's DeleteAll only removes the keys, and saving still works afterwards.
            file = null;
        }

        public static int GetInt(string key) { object v; return values.TryGetValue(key, out v) && v is int i ? i : 0; }
        public static float GetFloat(string key) { object v; return values.TryGetValue(key, out v) && v is float f ? f : 0; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }

        public static void Save()
        {
            if (file == null)
                return;
            var lines = new List<string>();
            foreach (KeyValuePair<string, object> pair in values)
                lines.Add(pair.Key + "\t" + (pair.Value is int ? "int" : "float") + "\t" + Convert.ToString(pair.Value, CultureInfo.InvariantCulture));
            File.WriteAllLines(file, lines);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The load happens at the end of the frame, replacing every object not kept on load.
        public static void LoadScene(string sceneName) { PlayerLoop.sceneToLoad = sceneName; }
    }
}
