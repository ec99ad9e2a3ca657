// Stand-in for Unity's UnityEngine.Debug: logs to the console (Console.Out, so a test can redirect it).
using System;

namespace UnityEngine
{
    public static partial class Debug
    {
        private static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }

        public static void Log(object message)
        {
            Console.Out.WriteLine(Text(message));
        }

        /// <summary>
        /// Unity tells warnings and errors apart by their log type; this stub marks them only with
        /// a text prefix.
        /// </summary>
        public static void LogWarning(object message)
        {
            Console.Out.WriteLine("Warning: " + Text(message));
        }

        public static void LogError(object message)
        {
            Console.Out.WriteLine("Error: " + Text(message));
        }

        public static void LogException(Exception exception)
        {
            Console.Out.WriteLine("Exception: " + (exception == null ? "Null" : exception.ToString()));
        }
    }
}
