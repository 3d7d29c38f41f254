// Stands in for the Unity player (UnityEngine, UnityEngine.SceneManagement): the scenes in the build,
// the frame loop and its lifecycle calls, time, screen, mouse, data folder, logging and JSON.
// Unity is not on these machines; only the members the scripts and the host's part call are here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    /// <summary>
    /// The player loop: loads a scene from the build, then runs one frame at a time.
    /// </summary>
    public static class Player
    {
        /// <summary>
        /// The build's scenes: each name with what creates that scene's objects.
        /// </summary>
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static List<GameObject> objects = new List<GameObject>();
        public static string scene;
        internal static string pending;
        public static bool quit;

        /// <summary>
        /// Replaces the loaded scene, then calls Awake and OnEnable on its active objects.
        /// </summary>
        public static void Load(string name)
        {
            pending = null;
            scene = name;
            objects = new List<GameObject>();
            scenes[name]();
            foreach (MonoBehaviour behaviour in Behaviours(false))
            {
                Send(behaviour, "Awake");
                if (behaviour.enabled)
                    Send(behaviour, "OnEnable");
            }
        }

        /// <summary>
        /// One frame: a scene loaded by the last frame, Start, the host's input events, then FixedUpdate,
        /// Update and, on the camera's object, OnRenderImage.
        /// </summary>
        public static void Frame(Action events)
        {
            if (pending != null)
                Load(pending);
            foreach (MonoBehaviour behaviour in Behaviours(true).Where(b => !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            try
            {
                events();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            Each("FixedUpdate");
            Each("Update");
            RenderTexture screen = new RenderTexture(Screen.width, Screen.height, 24, RenderTextureFormat.ARGBFloat, RenderTextureReadWrite.Linear);
            foreach (MonoBehaviour behaviour in Behaviours(true).Where(b => b.GetComponent<Camera>()?.enabled == true))
                Send(behaviour, "OnRenderImage", screen, screen);
            Input.heldLastFrame = Input.held;
            Input.held = new HashSet<string>();
            Input.mouseScrollDelta = new Vector2(0, 0);
        }

        private static void Each(string method)
        {
            foreach (MonoBehaviour behaviour in Behaviours(true))
            {
                if (behaviour.enabled)
                    Send(behaviour, method);
            }
        }

        private static List<MonoBehaviour> Behaviours(bool enabledOnly) =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled || !enabledOnly).ToList();

        /// <summary>
        /// Calls a lifecycle method if the behaviour has one; an exception in it is logged and the loop goes on.
        /// </summary>
        internal static void Send(MonoBehaviour behaviour, string method, params object[] args)
        {
            try
            {
                behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Screen
    {
        public static int width, height;
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        public static Vector2 mouseScrollDelta;
        /// <summary>
        /// The host's part: the controls held this frame and the frame before, by binding path.
        /// </summary>
        public static HashSet<string> held = new HashSet<string>(), heldLastFrame = new HashSet<string>();
    }

    public static class Application
    {
        private static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Fractal visualiser");

        /// <summary>
        /// The folder "Fractal visualiser" under the user's config folder, created when missing.
        /// </summary>
        public static string persistentDataPath
        {
            get => Directory.CreateDirectory(dataPath).FullName;
            set => dataPath = value;
        }

        public static void Quit() => Player.quit = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine(message);
        public static void LogException(Exception exception) => Console.WriteLine(exception);
    }

    /// <summary>
    /// Writes and reads public fields; reading makes the object without calling a constructor.
    /// </summary>
    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver
            {
                Modifiers =
                {
                    info =>
                    {
                        if (info.Kind == JsonTypeInfoKind.Object)
                            info.CreateObject = () => RuntimeHelpers.GetUninitializedObject(info.Type);
                    }
                }
            }
        };

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Takes effect after the current frame; a scene not in the build is reported and not loaded.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            if (Player.scenes.ContainsKey(sceneName))
                Player.pending = sceneName;
            else
                Debug.LogError($"Scene '{sceneName}' is not in the build, so it cannot be loaded.");
        }
    }
}
