// Stand-in for Unity's static services (Time, PlayerPrefs in memory, Screen, Application, Debug,
// WWW.EscapeURL), the coroutine waits, the inspector attributes, and the Android bridge, which
// answers as the device does when asked for its UI mode.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static int frameCount { get; private set; }
        public static float deltaTime { get; private set; }
        public static float timeScale = 1;
        public static float time { get; private set; }
        /// <summary>
        /// Moves only when Advance is called, by the unscaled seconds it is given, rather than
        /// following a real clock as in Unity.
        /// </summary>
        public static float realtimeSinceStartup { get; private set; }
        public static float timeSinceLevelLoad { get; internal set; }

        internal static void Reset()
        {
            frameCount = 0; deltaTime = 0; timeScale = 1; time = 0; realtimeSinceStartup = 0; timeSinceLevelLoad = 0;
        }

        internal static void Advance(float seconds)
        {
            frameCount++;
            deltaTime = seconds * timeScale;
            time += deltaTime;
            timeSinceLevelLoad += deltaTime;
            realtimeSinceStartup += seconds;
        }
    }

    /// <summary>Saves kept in memory; a missing key reads 0.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> store = new Dictionary<string, object>();
        public static bool HasKey(string key) => store.ContainsKey(key);
        public static int GetInt(string key) => store.TryGetValue(key, out var v) && v is int i ? i : 0;
        public static float GetFloat(string key) => store.TryGetValue(key, out var v) && v is float f ? f : 0;
        public static void SetInt(string key, int value) => store[key] = value;
        public static void SetFloat(string key, float value) => store[key] = value;
        public static void DeleteAll() => store.Clear();

        /// <summary>A copy of every saved key and value, for the host to read.</summary>
        public static Dictionary<string, object> Snapshot() => new Dictionary<string, object>(store);
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public static class Screen
    {
        public static Resolution currentResolution { get; set; }
        public static bool fullScreen { get; set; }
        public static int width { get; private set; }
        public static int height { get; private set; }

        /// <summary>
        /// Width and height change at once here, whereas Unity applies a SetResolution at the end
        /// of the frame; currentResolution is left as it was.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }

        internal static void Reset()
        {
            currentResolution = new Resolution { width = 1920, height = 1080 };
            SetResolution(1920, 1080, true);
        }
    }

    public static class Application
    {
        public static string lastOpenedURL { get; private set; }
        public static bool quitRequested { get; private set; }

        /// <summary>The data folder; a setting, by default under the system's temporary folder.</summary>
        public static string persistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "Program");

        /// <summary>
        /// Only records the URL and prints it, where Unity would open it.
        /// </summary>
        public static void OpenURL(string url)
        {
            lastOpenedURL = url;
            Console.WriteLine("Open URL: " + url);
        }

        /// <summary>
        /// Only sets quitRequested and prints, so the program keeps running, where a Unity player
        /// would quit.
        /// </summary>
        public static void Quit()
        {
            quitRequested = true;
            Console.WriteLine("Application.Quit");
        }

        internal static void Reset()
        {
            lastOpenedURL = null;
            quitRequested = false;
        }
    }

    public class Debug
    {
        public static bool logToConsole = true;
        public static void Log(object message) { if (logToConsole) Console.WriteLine(message); }
    }

    public class WWW
    {
        public static string EscapeURL(string s) => System.Net.WebUtility.UrlEncode(s);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame { }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.All)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class DisallowMultipleComponent : Attribute { }

    /// <summary>A Java object of the device: the activity, its UI mode service, or a plain value.</summary>
    public class AndroidJavaObject
    {
        const int UiModeTypeNormal = 1, UiModeTypeTelevision = 4;

        /// <summary>The host makes the device a TV; otherwise it answers as a phone.</summary>
        public static bool television;

        protected readonly string className;
        public AndroidJavaObject(string className) { this.className = className; }

        /// <summary>
        /// Answers only the class and method pairs below and throws InvalidOperationException for
        /// any other, where Unity would call the Java method.
        /// </summary>
        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            object result = (className, methodName) switch
            {
                ("android.app.Activity", "getSystemService") when args[0] is AndroidJavaObject { className: "uimode" } => new AndroidJavaObject("android.app.UiModeManager"),
                ("android.app.UiModeManager", "getCurrentModeType") => television ? UiModeTypeTelevision : UiModeTypeNormal,
                _ => throw new InvalidOperationException("No method " + methodName + " on " + className),
            };
            return (ReturnType)result;
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            object result = (className, fieldName) switch
            {
                ("com.unity3d.player.UnityPlayer", "currentActivity") => new AndroidJavaObject("android.app.Activity"),
                ("android.content.Context", "UI_MODE_SERVICE") => new AndroidJavaObject("uimode"),
                ("android.content.res.Configuration", "UI_MODE_TYPE_TELEVISION") => UiModeTypeTelevision,
                _ => throw new InvalidOperationException("No field " + fieldName + " on " + className),
            };
            return (FieldType)result;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

namespace Unity
{
    // KesselController has `using Unity;`; nothing of it is used.
    internal static class Namespace { }
}
