// Stand-in for the Unity engine: Application, SystemInfo and Debug (log to standard output).
using System;
using System.IO;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
        Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
        Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18
    }

    public static class Application
    {
        internal static string dataFolder;
        public static string persistentDataPath
        {
            get
            {
                // Unity uses a fixed per-platform folder; here the path comes from GAME_DATA_DIR,
                // or else a data folder under the working directory, and it is created on every
                // read.
                if (dataFolder == null)
                {
                    var env = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                    dataFolder = Path.GetFullPath(string.IsNullOrEmpty(env) ? Path.Combine(Directory.GetCurrentDirectory(), "data") : env);
                }
                Directory.CreateDirectory(dataFolder);
                return dataFolder;
            }
        }
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static bool isPlaying => true;
        public static bool isEditor => false;
        public static string version => "1.0";
        /// <summary>
        /// These are fixed values, unlike Unity, which reports the real build version, device
        /// identifier and system language.
        /// </summary>
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        /// <summary>
        /// This only logs the URL, where Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("[Application.OpenURL] " + url);
        public static void Quit()
        {
            Debug.Log("[Application.Quit]");
            PlayerLoop.Quit();
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier => "standin-device-0001";
    }

    public static class Debug
    {
        public static bool isDebugBuild => false;
        static void Write(string prefix, object message, Object context)
        {
            var text = message == null ? "Null" : message.ToString();
            Console.Out.WriteLine(prefix + text);
            Console.Out.Flush();
        }
        public static void Log(object message) => Write("", message, null);
        public static void LogWarning(object message) => Write("Warning: ", message, null);
        public static void LogError(object message) => Write("Error: ", message, null);
        public static void LogException(Exception exception) => LogException(exception, null);
        public static void LogException(Exception exception, Object context) =>
            Write("Exception: ", exception == null ? "null" : exception.GetType().FullName + ": " + exception.Message + Trace(exception), context);
        static string Trace(Exception e) => e.StackTrace == null ? "" : Environment.NewLine + string.Join(Environment.NewLine,
            e.StackTrace.Split('\n').Select(l => l.TrimEnd('\r')).Where(l => !l.Contains(" System.Reflection.") && !l.Contains("InvokeStub_")));
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }
}
