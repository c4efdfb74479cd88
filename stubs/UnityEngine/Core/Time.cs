// Stand-in for UnityEngine.Time, Application and Debug (a fixed step per frame; Debug prints to standard output).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        internal const float Step = 0.02f;
        internal static double s_time, s_unscaledTime, s_fixedTime;
        internal static float s_deltaTime = Step;
        internal static bool s_inFixed;

        public static float deltaTime => s_inFixed ? fixedDeltaTime : s_deltaTime;
        /// <summary>
        /// Always the fixed 0.02 s step, whereas Unity reports the real time the last frame took.
        /// </summary>
        public static float unscaledDeltaTime => Step;
        public static float fixedDeltaTime { get; set; } = Step;
        public static float time => (float)(s_inFixed ? s_fixedTime : s_time);
        internal static double timeAsDouble => s_inFixed ? s_fixedTime : s_time;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }

        internal static void Reset()
        {
            s_time = s_unscaledTime = s_fixedTime = 0; s_deltaTime = Step; s_inFixed = false;
            fixedDeltaTime = Step; timeScale = 1f; frameCount = 0;
        }
    }

    public static class Application
    {
        internal static bool s_quit;
        public static int targetFrameRate { get; set; } = -1;

        public static string persistentDataPath
        {
            get
            {
                // Taken from GAME_DATA_DIR or a fixed folder under the user's home, and the folder
                // is created on each read; Unity builds this path from the company and product
                // names.
                var d = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(d)) d = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "game");
                Directory.CreateDirectory(d);
                return d;
            }
        }

        // Ends the frame loop after the current frame.
        public static void Quit()
        {
            if (s_quit) return;
            s_quit = true;
            foreach (var mb in Engine.behaviours.ToArray()) if (!mb.m_destroyed) Engine.Call(mb, "OnApplicationQuit");
            PlayerPrefs.Save();
        }
    }

    public static class Debug
    {
        static void Write(string prefix, object message) => Console.Out.WriteLine(prefix + (message == null ? "Null" : message.ToString()));

        public static void Log(object message) => Write("", message);
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogError(object message) => Write("Error: ", message);
        public static void LogException(Exception exception)
        {
            var lines = new System.Collections.Generic.List<string> { exception.GetType().FullName + ": " + exception.Message };
            foreach (var l in (exception.StackTrace ?? "").Split('\n'))
                if (l.Trim().Length > 0 && !l.Contains(" System.Reflection.") && !l.Contains("InvokeStub_")) lines.Add(l.TrimEnd());
            Write("Exception: ", string.Join("\n", lines));
        }
        /// <summary>
        /// Both overloads draw nothing, unlike Unity, which draws the ray as a line in the Scene
        /// view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f, bool depthTest = true) { }
    }
}
