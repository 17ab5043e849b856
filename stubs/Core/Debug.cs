// Stand-in for UnityEngine.Debug: prints to Console.Out and raises Application.logMessageReceived(Threaded).
using System;

namespace UnityEngine
{
    /// <summary>Logging. Warnings, errors and exceptions are printed with their LogType in brackets.</summary>
    public static class Debug
    {
        public static void Log(object message) => Write(message, LogType.Log);

        public static void LogWarning(object message) => Write(message, LogType.Warning);

        public static void LogError(object message) => Write(message, LogType.Error);

        /// <summary>Logs the exception as "Type: message" with its stack trace, LogType.Exception.</summary>
        public static void LogException(Exception exception)
        {
            string text = $"{exception.GetType().Name}: {exception.Message}";
            Console.Out.WriteLine("[Exception] " + text + Environment.NewLine + exception.StackTrace);
            Application.RaiseLog(text, exception.StackTrace ?? "", LogType.Exception);
        }

        private static void Write(object message, LogType type)
        {
            string text = message is Object o && o == null ? "null" : message?.ToString() ?? "Null";
            Console.Out.WriteLine(type == LogType.Log ? text : $"[{type}] {text}");
            string stack = type == LogType.Log || type == LogType.Warning ? "" : Environment.StackTrace;
            Application.RaiseLog(text, stack, type);
        }
    }
}
