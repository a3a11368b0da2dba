// Stand-in for Unity's Debug: each log call writes one line, prefixed with its level, to standard error.
using System;

namespace UnityEngine
{
    public sealed class Debug
    {
        private static void Write(string level, object message)
        {
            Console.Error.WriteLine("[" + level + "] " + (message == null ? "Null" : message.ToString()));
        }

        public static void Log(object message)
        {
            Write("Log", message);
        }

        public static void LogWarning(object message)
        {
            Write("Warning", message);
        }

        public static void LogError(object message)
        {
            Write("Error", message);
        }

        public static void LogException(Exception exception)
        {
            Write("Exception", exception);
        }

        /// <summary>
        /// These draw calls are empty here; Unity draws the line or ray in the Scene view, for the
        /// given duration where one is passed.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration)
        {
        }
    }
}
