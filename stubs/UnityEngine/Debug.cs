// Stand-in for Unity's Debug log: Log to standard output, LogError and exceptions to standard error.
// Not Unity.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
        public static void LogException(Exception e) => Console.Error.WriteLine(e);
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }
}
