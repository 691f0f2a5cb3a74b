// Stand-in for UnityEngine.Debug: every line goes to the run's output.
using System;
using StandIn;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Engine.Print("log: " + message); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Engine.Print("warning: " + message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Engine.Print("error: " + message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception exception)
        {
            string where = exception.StackTrace == null ? "" : exception.StackTrace.Split('\n')[0].Trim();
            Engine.Print("exception: " + exception.GetType().Name + ": " + exception.Message + " " + where);
        }
        /// <summary>
        /// This does nothing here, while Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
    }
}
