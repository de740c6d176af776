// Stand-in for the Unity engine's Debug (the host is not here): Log writes the message to standard output.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }
}
