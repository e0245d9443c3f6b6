// A stand-in for the Unity engine: values, maths, time, input and the application.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector3(float x, float y, float z)
    {
        public float x = x, y = y, z = z;
    }

    // Keeps the Euler angles it was made from, in degrees 0 to 360
    public struct Quaternion
    {
        internal Vector3 euler;
        public static Quaternion identity => new Quaternion();

        public static Quaternion Euler(float x, float y, float z) => new Quaternion { euler = new Vector3(Wrap(x), Wrap(y), Wrap(z)) };
        static float Wrap(float degrees) => (degrees % 360 + 360) % 360;
    }

    public struct Rect(float x, float y, float width, float height)
    {
        public float x = x, y = y, width = width, height = height;
    }

    public struct Color(float r, float g, float b, float a)
    {
        public float r = r, g = g, b = b, a = a;

        public static Color clear => new Color();

        public static Color Lerp(Color a, Color b, float t)
        {
            t = Math.Clamp(t, 0, 1);
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }
    }

    public static class Mathf
    {
        public const float Rad2Deg = 180 / MathF.PI, Deg2Rad = MathF.PI / 180;
        public static float Atan(float f) => MathF.Atan(f);
        public static float Abs(float f) => Math.Abs(f);
        public static float Cos(float f) => MathF.Cos(f);
    }

    public static class Random
    {
        /// <summary>
        /// A fixed seed makes every run give the same numbers, unlike Unity, which seeds its
        /// generator differently each run.
        /// </summary>
        static System.Random random = new System.Random(0);
        public static int seed { set { random = new System.Random(value); } }
        public static int Range(int min, int max) => random.Next(min, max);
        /// <summary>
        /// The result never reaches max, unlike Unity, whose float Range can return it.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Time
    {
        public static float time;
        /// <summary>
        /// Each frame is a fixed tenth of a second, unlike Unity, where deltaTime varies from frame
        /// to frame.
        /// </summary>
        public static readonly float deltaTime = 0.1f;
    }

    public enum KeyCode
    {
        Escape
    }

    // The host names the buttons and keys pressed and released this frame
    public static class Input
    {
        public static readonly HashSet<string> pressed = new HashSet<string>(), released = new HashSet<string>();
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key.ToString());
        public static bool GetButtonDown(string buttonName) => pressed.Contains(buttonName);
        public static bool GetButtonUp(string buttonName) => released.Contains(buttonName);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Screen
    {
        public static int width => 1280;
        public static int height => 720;
    }

    public static class Application
    {
        // The scene builders that the host registers, by name
        public static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
        public static bool quitting;

        public static void Quit() => quitting = true;

        public static void LoadLevel(string name)
        {
            Engine.Clear();
            levels[name]();
        }
    }
}
