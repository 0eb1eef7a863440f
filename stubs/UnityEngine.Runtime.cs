// Stand-in for the engine (UnityEngine): time, screen, log, application, saved prefs, device,
// yield instructions and the Android Java bridge, as far as the scripts call them. The device and
// Java calls only print what they are given.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Stubs;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Time here is the frame count times FrameLoop.FrameTime, and deltaTime is that same step
        /// on every frame, while Unity measures real elapsed time.
        /// </summary>
        public static float time => FrameLoop.frameCount * FrameLoop.FrameTime;
        public static float deltaTime => FrameLoop.FrameTime;
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1080 by 1920 portrait screen, where Unity reports the real window size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        /// <summary>
        /// Warnings and errors print as plain lines, the same as Log, with no level marker, unlike
        /// Unity's console.
        /// </summary>
        public static void LogWarning(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine(message);
    }

    public enum RuntimePlatform { Android, IPhonePlayer }

    public enum SystemLanguage { Chinese, ChineseSimplified, ChineseTraditional, English }

    // Settable here, so a test can play another platform or language in a folder of its own.
    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static bool isEditor = false;
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static string persistentDataPath =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "two-egg-lanes");
    }

    // Kept as key=value lines in a file under persistentDataPath, written on every set.
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> sValues;
        private static string sLoadedFrom;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        public static int GetInt(string key, int defaultValue) =>
            Values.TryGetValue(key, out var value) ? int.Parse(value) : defaultValue;

        public static float GetFloat(string key, float defaultValue) =>
            Values.TryGetValue(key, out var value) ? float.Parse(value, System.Globalization.CultureInfo.InvariantCulture) : defaultValue;

        public static void SetInt(string key, int value)
        {
            Values[key] = value.ToString();
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, sValues.Select(pair => pair.Key + "=" + pair.Value));
        }

        // A new launch reads the file again.
        internal static void Reload() => sLoadedFrom = null;

        private static Dictionary<string, string> Values
        {
            get
            {
                if (sLoadedFrom != FilePath)
                {
                    sLoadedFrom = FilePath;
                    sValues = File.Exists(FilePath)
                        ? File.ReadAllLines(FilePath).Select(line => line.Split('=', 2)).ToDictionary(pair => pair[0], pair => pair[1])
                        : new Dictionary<string, string>();
                }
                return sValues;
            }
        }
    }

    public static class Handheld
    {
        public static void Vibrate() => Console.WriteLine("[device] vibrate");
    }

    public static class ScreenCapture
    {
        public static void CaptureScreenshot(string filename, int superSize) =>
            Console.WriteLine("[screen] capture " + filename + " x" + superSize);
    }

    public sealed class WaitForEndOfFrame { }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitUntil
    {
        internal readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }
    }

    public delegate void AndroidJavaRunnable();

    // Prints each Java call; a call's result is a new object named after the call, a static string
    // field reads as its own name. runOnUiThread runs its runnable.
    public class AndroidJavaObject
    {
        private readonly string mName;

        public AndroidJavaObject(string className, params object[] args) : this(className)
        {
            Print("new " + className, args);
        }

        internal AndroidJavaObject(string name)
        {
            mName = name;
        }

        public void Call(string methodName, params object[] args)
        {
            Print(mName + "." + methodName, args);
            if (methodName == "runOnUiThread")
            {
                ((AndroidJavaRunnable)args[0])();
            }
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Print(mName + "." + methodName, args);
            return Result<T>(mName + "." + methodName + "()");
        }

        public T CallStatic<T>(string methodName, params object[] args) => Call<T>(methodName, args);

        public T GetStatic<T>(string fieldName) => Result<T>(mName + "." + fieldName);

        public override string ToString() => mName;

        private static T Result<T>(string name)
        {
            if (typeof(T) == typeof(string))
            {
                return (T)(object)name;
            }
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(name) : default;
        }

        private static void Print(string call, object[] args) =>
            Console.WriteLine("[java] " + call + "(" + string.Join(", ", args) + ")");
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
