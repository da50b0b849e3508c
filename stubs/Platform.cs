// The Unity engine's stand-in: the player's device as the scripts see it; input, settings, stored
// preferences, the console, the screenshot and the Android bridge.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

    public enum KeyCode { Escape }

    /// <summary>
    /// GAME_PLATFORM picks the platform (Android, IPhonePlayer, else the desktop player); GAME_DATA
    /// picks the data folder, else ~/.ninja-game.
    /// </summary>
    public static class Application {

        public static RuntimePlatform platform => Enum.TryParse(Environment.GetEnvironmentVariable("GAME_PLATFORM"), out RuntimePlatform p) ? p : RuntimePlatform.LinuxPlayer;

        public static string persistentDataPath {
            get {
                string path = Environment.GetEnvironmentVariable("GAME_DATA") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".ninja-game");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void OpenURL(string url) {
            Console.WriteLine("open URL: " + url);
        }

        public static void Quit() {
            Console.WriteLine("the game quits");
            Engine.quit = true;
        }
    }

    public static class Input {

        private static bool mouseDown, mouseUp;
        private static KeyCode? keyUp;

        internal static void Set(bool down, bool up, KeyCode? key) {
            mouseDown = down;
            mouseUp = up;
            keyUp = key;
        }

        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
        public static bool GetKeyUp(KeyCode key) { return keyUp == key; }
    }

    /// <summary>
    /// Kept as key=value lines in prefs.txt under persistentDataPath, read and written on each call.
    /// </summary>
    public static class PlayerPrefs {

        private static string FilePath => Path.Combine(Application.persistentDataPath, "prefs.txt");

        private static Dictionary<string, string> Load() {
            return File.Exists(FilePath) ? File.ReadAllLines(FilePath).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
        }

        public static int GetInt(string key, int defaultValue) {
            return Load().TryGetValue(key, out string value) ? int.Parse(value) : defaultValue;
        }

        public static void SetInt(string key, int value) {
            Dictionary<string, string> prefs = Load();
            prefs[key] = value.ToString();
            File.WriteAllLines(FilePath, prefs.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Debug {
        public static void Log(object message) {
            Console.WriteLine(message);
        }
    }

    /// <summary>
    /// The renderer is not rebuilt: the screenshot is a blank placeholder file.
    /// </summary>
    public static class ScreenCapture {
        public static void CaptureScreenshot(string filename, int superSize) {
            string path = Path.Combine(Application.persistentDataPath, filename);
            File.WriteAllBytes(path, new byte[0]);
            Console.WriteLine("screenshot (blank placeholder): " + path);
        }
    }

    /// <summary>
    /// The Android device is not rebuilt: an object records the calls made on it, and startActivity
    /// prints the intent it is given, then, as Android 7 and newer do, rejects one that holds a
    /// file:// URI.
    /// </summary>
    public class AndroidJavaObject {

        private readonly string name;
        private readonly List<string> calls = new List<string>();

        public AndroidJavaObject(string className) {
            name = className;
        }

        // setAction, setData, putExtra and setType return the intent itself.
        public T Call<T>(string methodName, params object[] args) {
            calls.Add(methodName + "(" + string.Join(", ", args) + ")");
            return (T)(object)this;
        }

        public void Call(string methodName, params object[] args) {
            if (methodName == "startActivity") {
                Console.WriteLine("startActivity: " + args[0]);
                if (args[0].ToString().Contains("file://")) {
                    throw new Exception("android.os.FileUriExposedException: a file:// URI exposed beyond the app");
                }
            } else {
                calls.Add(methodName + "(" + string.Join(", ", args) + ")");
            }
        }

        public T GetStatic<T>(string fieldName) {
            return Make<T>(name + "." + fieldName);
        }

        public T CallStatic<T>(string methodName, params object[] args) {
            return Make<T>(name + "." + methodName + "(" + string.Join(", ", args) + ")");
        }

        private static T Make<T>(string name) {
            return (T)(typeof(T) == typeof(string) ? name : (object)new AndroidJavaObject(name));
        }

        public override string ToString() {
            return name + string.Concat(calls.Select(c => "." + c));
        }
    }

    public class AndroidJavaClass : AndroidJavaObject {
        public AndroidJavaClass(string className) : base(className) {
        }
    }
}
