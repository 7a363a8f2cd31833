// Stand-in for the game engine's platform services (UnityEngine): screen, camera, keys, logging,
// PlayerPrefs (a file in persistentDataPath), Resources (files beside the build) and small assets.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// These sizes are fixed here; in Unity they report the actual screen.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;
    }

    public class Camera : Behaviour
    {
        static Camera first;
        /// <summary>
        /// This gives the first Camera ever constructed; Unity gives the first enabled camera
        /// tagged MainCamera.
        /// </summary>
        public static Camera main => first;

        public Camera() { if (first == null) first = this; }

        /// <summary>
        /// This only shifts by half the screen size, with no projection; Unity projects through the
        /// camera.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position) =>
            new Vector3(position.x + Screen.width / 2f, position.y + Screen.height / 2f, position.z);
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

        /// <summary>The host presses a key; GetKeyDown sees it in the next frame.</summary>
        public static void Press(KeyCode key) => pressed.Add(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        internal static void NextFrame()
        {
            (down, pressed) = (pressed, down);
            pressed.Clear();
        }
    }

    public static class Application
    {
        public static bool hasQuit;
        public static string persistentDataPath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".quizgame");

        /// <summary>
        /// This only sets hasQuit here; Unity ends the player.
        /// </summary>
        public static void Quit() => hasQuit = true;
    }

    public class Logger
    {
        public bool logEnabled = true;
    }

    public static class Debug
    {
        public static Logger unityLogger = new Logger();
        public static void Log(object message) { if (unityLogger.logEnabled) Console.WriteLine(message); }
        public static void LogWarning(object message) => Log("[warning] " + message);
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;

        static string File => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        static Dictionary<string, string> Values
        {
            get
            {
                if (loadedFrom != File)
                {
                    loadedFrom = File;
                    values = System.IO.File.Exists(File)
                        ? JsonConvert.DeserializeObject<Dictionary<string, string>>(System.IO.File.ReadAllText(File))
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }

        /// <summary>
        /// Every change is written to the file at once here; Unity writes PlayerPrefs to disk on
        /// Save or when the application quits.
        /// </summary>
        static void Set(string key, string value)
        {
            if (value == null) Values.Remove(key);
            else Values[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            System.IO.File.WriteAllText(File, JsonConvert.SerializeObject(values));
        }

        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) ? v : defaultValue;
        public static int GetInt(string key, int defaultValue = 0) => int.TryParse(GetString(key, null), out var v) ? v : defaultValue;

        public static float GetFloat(string key, float defaultValue = 0) =>
            float.TryParse(GetString(key, null), NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : defaultValue;

        public static void SetString(string key, string value) => Set(key, value);
        public static void SetInt(string key, int value) => Set(key, value.ToString());
        public static void SetFloat(string key, float value) => Set(key, value.ToString("R", CultureInfo.InvariantCulture));

        public static void DeleteKey(string key) => Set(key, null);
    }

    public static class Resources
    {
        static string Folder => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(Folder, path + ".json");
            if (!System.IO.File.Exists(file)) return null;
            string text = System.IO.File.ReadAllText(file);
            if (typeof(T) == typeof(GameObject))
            {
                return new GameObject(Path.GetFileName(path)) { node = Newtonsoft.Json.Linq.JObject.Parse(text) } as T;
            }
            return new TextAsset { name = path, text = text } as T;
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class Sprite : Object
    {
        public override string ToString() => name;
    }

    public class Material : Object
    {
        Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        public void SetVector(string name, Vector4 value) => vectors[name] = value;
        public Vector4 GetVector(string name) => vectors.TryGetValue(name, out var v) ? v : default;
    }

    public class Animator : Behaviour
    {
    }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// The cam argument is ignored and Camera.main is used instead, unlike Unity.
        /// </summary>
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            Vector2 centre = Camera.main.WorldToScreenPoint(rect.position);
            return Math.Abs(screenPoint.x - centre.x) <= rect.sizeDelta.x / 2 && Math.Abs(screenPoint.y - centre.y) <= rect.sizeDelta.y / 2;
        }
    }

    public class HideInInspector : Attribute
    {
    }

    public class Header : Attribute
    {
        public Header(string header) { }
    }
}
