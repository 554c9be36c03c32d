// A plain stand-in for Unity's engine: time, logging, quitting, keys, gizmos and inspector attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>One fixed step a frame.</summary>
        public static float deltaTime => 0.02f;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
    }

    public static class Application
    {
        internal static bool quit;

        /// <summary>Ends the frame loop.</summary>
        public static void Quit() => quit = true;
    }

    public enum KeyCode { None, Space, A, D, R, S, W }

    public static class Input
    {
        internal static HashSet<KeyCode> held = new(), last = new(), down = new();

        public static bool GetKey(KeyCode key) => held.Contains(key);

        /// <summary>True only in the frame the key went down.</summary>
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    /// <summary>Drawing gizmos is the editor's: here they draw nothing.</summary>
    public static class Gizmos
    {
        public static Color color;
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }

    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class HideInInspector : Attribute { }
    public class SerializeField : Attribute { }
    public class ExecuteAlways : Attribute { }
}
