// Stand-in for part of Unity 4's UnityEngine (Unity does not run here): time, input, screen,
// logging, random numbers and ray casts against the scene's boxes. The host (Host.cs) sets time
// and input each frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now;
        public static float deltaTime { get; internal set; }
        public static float time => (float)now;
        public static float timeScale = 1;
    }

    public static class Input
    {
        internal static HashSet<string> held = new HashSet<string>(), last = new HashSet<string>(), next = new HashSet<string>();
        internal static float wheel, nextWheel;

        static string Name(KeyCode key) => key.ToString().ToLowerInvariant();
        public static bool GetKey(string name) => held.Contains(name);
        public static bool GetKeyDown(string name) => held.Contains(name) && !last.Contains(name);
        public static bool GetKeyUp(string name) => last.Contains(name) && !held.Contains(name);
        public static bool GetKey(KeyCode key) => GetKey(Name(key));
        public static bool GetKeyDown(KeyCode key) => GetKeyDown(Name(key));
        public static bool GetKeyUp(KeyCode key) => GetKeyUp(Name(key));
        public static bool GetButtonUp(string button) => GetKeyUp(button.ToLowerInvariant());
        /// <summary>
        /// Every axis but the scroll wheel reads 0 here, and an unknown name also gives 0, where
        /// Unity throws.
        /// </summary>
        public static float GetAxis(string axis) => axis == "Mouse ScrollWheel" ? wheel : 0;
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed here unless code assigns them. Unity's are read-only and report the
        /// window's size.
        /// </summary>
        public static int width = 1280, height = 720;
        public static bool lockCursor;
    }

    public static class Application
    {
        public static void Quit() => Host.quitCalled = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Host.log(message?.ToString());
        public static void DrawLine(Vector3 start, Vector3 end) { }
    }

    public static class QualitySettings
    {
        public static int vSyncCount;
    }

    public static class Random
    {
        static int seedValue = Environment.TickCount;
        static System.Random source = new System.Random(seedValue);

        public static int seed { get => seedValue; set { seedValue = value; source = new System.Random(value); } }
        public static float value => (float)source.NextDouble();
        public static float Range(float min, float max) => min + (max - min) * value;
        public static int Range(int min, int max) => max > min ? source.Next(min, max) : min;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hit) => Raycast(ray.origin, ray.direction, out hit, float.MaxValue);

        /// <summary>The nearest solid box along the ray, leaving out a box that holds the ray's origin.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance)
        {
            hit = new RaycastHit { distance = float.MaxValue };
            Vector3 dir = direction.normalized;
            foreach (var c in Host.Colliders().Where(c => !c.isTrigger && !c.Holds(origin)))
            {
                float t = c.Enter(origin, dir, Vector3.zero);
                if (t >= 0 && t <= distance && t < hit.distance)
                    hit = new RaycastHit { distance = t, point = origin + dir * t, collider = c };
            }
            return hit.collider != null;
        }
    }
}
