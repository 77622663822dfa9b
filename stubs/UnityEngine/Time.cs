// Stand-in for Unity's Time, Debug, Application and LogType (the engine is not here).
using System;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale = 1f;

        internal static void Advance(float frame)
        {
            frameCount++;
            unscaledDeltaTime = frame;
            deltaTime = frame * timeScale;
            unscaledTime += frame;
            time += deltaTime;
        }

        internal static void Reset()
        {
            deltaTime = unscaledDeltaTime = time = unscaledTime = 0f;
            timeScale = 1f;
        }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        /// <summary>Raised for every Debug message, as in Unity.</summary>
        public static event LogCallback logMessageReceived;

        /// <summary>This machine is taken to be on a local network.</summary>
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

        internal static void Raise(string message, string trace, LogType type)
        {
            logMessageReceived?.Invoke(message, trace, type);
        }
    }

    public static class Debug
    {
        static void Write(object message, LogType type, string trace)
        {
            string text = message == null ? "Null" : message.ToString();
            if (type == LogType.Log) Console.WriteLine(text);
            else Console.WriteLine(type + ": " + text);
            Application.Raise(text, trace, type);
        }

        /// <summary>
        /// Log and warning messages reach logMessageReceived with an empty stack trace. Unity by
        /// default passes the calling script's trace.
        /// </summary>
        public static void Log(object message) { Write(message, LogType.Log, ""); }

        /// <summary>
        /// The context is ignored. In Unity it only ties the message to that object in the Editor.
        /// </summary>
        public static void Log(object message, Object context) { Log(message); }

        public static void LogWarning(object message) { Write(message, LogType.Warning, ""); }

        public static void LogWarning(object message, Object context) { LogWarning(message); }

        public static void LogError(object message) { Write(message, LogType.Error, ""); }

        public static void LogError(object message, Object context) { LogError(message); }

        public static void LogException(Exception exception) { Write(exception.GetType().Name + ": " + exception.Message, LogType.Exception, exception.StackTrace ?? ""); }
    }
}
