// Stand-in for the Unity engine: the host side (scene loading through the host's scene table, the frame loop, output).
using System;

namespace UnityEngine
{
    public static class Engine
    {
        public static Func<string, bool> SceneBuilder;
        public static Action<string> Output = Console.WriteLine;
        public static bool quit;
        public static void Show(string text) { if (Output != null) Output(text); }
        public static void LoadScene(string name) { throw null; }
        public static void Frame() { throw null; }
        public static void Run(float seconds) { throw null; }
        public static void Reset() { throw null; }
    }
}
