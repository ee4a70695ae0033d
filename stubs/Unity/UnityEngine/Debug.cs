// Stand-in for the Unity engine: Debug logging (to stderr; the host can silence plain Log).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            if (UnityPlayer.LogEnabled) Console.Error.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            if (UnityPlayer.LogEnabled) Console.Error.WriteLine("[Warning] " + message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("[Error] " + message);
        }
    }
}
