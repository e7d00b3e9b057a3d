// Stand-in for the Unity engine: UnityEngine.Debug (lines go to EngineHost.Log).
using System;

namespace UnityEngine
{
    /// <summary>
    /// Context objects are ignored here, whereas Unity links the logged message to that object.
    /// </summary>
    public static class Debug
    {
        static string Text(object message) => message == null ? "Null" : message.ToString();

        public static void Log(object message) => EngineHost.Write(Text(message));
        public static void Log(object message, Object context) => Log(message);
        public static void LogWarning(object message) => EngineHost.Write("Warning: " + Text(message));
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogError(object message) => EngineHost.Write("Error: " + Text(message));
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogException(Exception exception, Object context) => LogException(exception);

        // The exception and the first line of its stack.
        public static void LogException(Exception exception)
        {
            string stack = exception.StackTrace ?? "";
            int nl = stack.IndexOf('\n');
            EngineHost.Write("Exception: " + exception.GetType().Name + ": " + exception.Message
                + (stack.Length > 0 ? "\n  " + (nl < 0 ? stack : stack.Substring(0, nl)).Trim() : ""));
        }
    }
}
