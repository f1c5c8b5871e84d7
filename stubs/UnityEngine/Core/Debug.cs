// Stand-in for UnityEngine.Debug (Unity engine, not available here): the log, one line each on Console.Out
// ("Warning: " and "Error: " before warnings and errors; an exception as "<Type>: <message> (at <where thrown>)").
// Drawing calls draw nothing.
using System;
using System.Diagnostics;
using System.Reflection;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Write("", message);

        /// <summary>
        /// The context object is ignored in this stub, while Unity uses it to highlight that object
        /// when the log entry is selected in the Console.
        /// </summary>
        public static void Log(object message, Object context) => Write("", message);

        public static void LogWarning(object message) => Write("Warning: ", message);

        public static void LogWarning(object message, Object context) => Write("Warning: ", message);

        public static void LogError(object message) => Write("Error: ", message);

        public static void LogError(object message, Object context) => Write("Error: ", message);

        public static void LogException(Exception exception) => LogException(exception, null);

        public static void LogException(Exception exception, Object context)
        {
            Exception e = exception;
            while ((e is AggregateException || e is TargetInvocationException) && e.InnerException != null)
            {
                e = e.InnerException;
            }
            string where = "";
            StackFrame[] frames = new StackTrace(e, false).GetFrames();
            if (frames.Length > 0 && frames[0].GetMethod() is MethodBase method)
            {
                where = $" (at {method.DeclaringType?.FullName}.{method.Name})";
            }
            Write("", $"{e.GetType().Name}: {e.Message}{where}");
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
        {
        }

        private static void Write(string prefix, object message)
        {
            Console.Out.WriteLine(prefix + (message == null ? "Null" : message.ToString()));
        }
    }
}
