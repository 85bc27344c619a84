// Stand-in for Unity's Time, Random and Debug (UnityEngine): frame clock driven by EngineLoop, seedable random numbers, log to standard error
using System;

namespace UnityEngine
{
    public static class Time
    {
        static double t;
        static float dt;
        static int frames;
        public static float timeScale = 1f;
        public static float time => (float)t;
        public static float deltaTime => dt;
        public static int frameCount => frames;
        internal static double timeAsDouble => t;
        internal static void Advance(float step) { frames++; dt = step * timeScale; t += dt; }
        internal static void ResetTime() { t = 0; dt = 0; frames = 0; timeScale = 1f; }
    }

    public static class Random
    {
        static System.Random rng = new System.Random();
        public static void InitState(int seed) { rng = new System.Random(seed); }
        /// <summary>
        /// max is never returned here, while Unity's float Range includes max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        public static bool isDebugBuild = true;
        static void Write(LogType type, object message, Object context)
        {
            string s = message == null ? "Null" : message.ToString();
            string prefix = type == LogType.Log ? "" : type + ": ";
            Console.Error.WriteLine(prefix + s);
        }
        public static void Log(object message) => Write(LogType.Log, message, null);
        public static void LogWarning(object message) => Write(LogType.Warning, message, null);
        public static void LogError(object message) => Write(LogType.Error, message, null);
        public static void LogException(Exception exception) => Write(LogType.Exception, exception, null);
    }
}
