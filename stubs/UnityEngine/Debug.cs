// Stand-in for UnityEngine.Debug: log lines go to standard output; drawing does nothing.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Draws nothing in this stub, unlike Unity, which shows the line in the Scene view for
    /// duration seconds.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message) { Console.Out.WriteLine(Text(message)); }
        public static void LogWarning(object message) { Console.Out.WriteLine("Warning: " + Text(message)); }
        public static void LogError(object message) { Console.Out.WriteLine("Error: " + Text(message)); }
        public static void LogFormat(string format, params object[] args) { Console.Out.WriteLine(string.Format(format, args)); }
        public static void LogException(Exception exception) { Console.Out.WriteLine("Exception: " + exception); }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }

        static string Text(object message) { return message == null ? "Null" : message.ToString(); }
    }
}
