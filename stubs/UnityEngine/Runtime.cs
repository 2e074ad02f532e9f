// Stand-in for the Unity engine (UnityEngine): time, input, the application, resources, saved
// values, the log and the attributes the game's fields carry. It plays the phone the game is made for.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime => Engine.FrameTime;
    }

    public enum KeyCode { Escape }

    // The host presses the screen or a key for one frame.
    public static class Input
    {
        static bool mouse;
        static KeyCode? key;

        public static bool GetMouseButtonDown(int button) => mouse && button == 0;
        public static bool GetKeyDown(KeyCode code) => key == code;
        public static void Tap() => mouse = true;
        public static void Press(KeyCode code) => key = code;

        internal static void Release()
        {
            mouse = false;
            key = null;
        }
    }

    public enum RuntimePlatform { Android, IPhonePlayer }

    public static class Application
    {
        public static int targetFrameRate { get; set; }
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isMobilePlatform => true;

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Engine.Quit = true;
        }
    }

    public class ScriptableObject : Object { }

    public class Sprite : Object { }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    // Loads from the Resources folder beside the built program: .json as a TextAsset, .png as a Sprite.
    public static class Resources
    {
        public static Object Load(string path) => Load(path, typeof(Object));

        public static Object Load(string path, Type systemTypeInstance)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (systemTypeInstance != typeof(Sprite) && File.Exists(file + ".json"))
                return new TextAsset { name = path, text = File.ReadAllText(file + ".json") };
            if (systemTypeInstance != typeof(TextAsset) && File.Exists(file + ".png"))
                return new Sprite { name = Path.GetFileName(path) };
            return null;
        }
    }

    // Saved values, kept in a JSON file so that they outlive the program.
    public static class PlayerPrefs
    {
        static string filePath = "playerprefs.json";
        static Dictionary<string, int> values;

        public static string FilePath
        {
            get => filePath;
            set { filePath = value; values = null; }
        }

        static Dictionary<string, int> Values => values ??= File.Exists(filePath)
            ? JsonConvert.DeserializeObject<Dictionary<string, int>>(File.ReadAllText(filePath))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out int value) ? value : defaultValue;

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            File.WriteAllText(filePath, JsonConvert.SerializeObject(values));
        }
    }

    public static class Debug
    {
        public static readonly List<string> History = new List<string>();

        public static void Log(object message)
        {
            History.Add($"{message}");
            Console.WriteLine(message);
        }
    }

    public static class Handheld
    {
        public static void Vibrate() => Debug.Log("Handheld.Vibrate");
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }
}
