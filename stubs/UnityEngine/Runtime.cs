// Stand-in for the Unity engine, which can't run here: not the engine, only the parts that the game's
// scripts call, doing that work for real: levels, time, logging, random numbers, saved settings, the
// mouse, cameras, ray casts against sphere colliders, and the components that the scripts look up.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Application
    {
        public static string loadedLevelName { get; internal set; }

        // Both take effect at the end of the frame.
        public static void LoadLevel(string name) => Engine.pending = name;

        public static void LoadLevelAsync(string name) => Engine.pending = name;

        public static void Quit() => Engine.quit = true;

        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
    }

    public static class Time
    {
        public static float deltaTime => 0.02f;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Random
    {
        private static readonly System.Random s_Random = new System.Random();

        // max excluded
        public static int Range(int min, int max) => s_Random.Next(min, max);

        // max included
        public static float Range(float min, float max) => min + (max - min) * s_Random.Next(0x1000001) / 0x1000000f;
    }

    // Kept as key=value lines in a file in the home folder.
    public static class PlayerPrefs
    {
        private static readonly string s_Path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".salem_playerprefs");

        private static Dictionary<string, int> Read() => File.Exists(s_Path)
            ? File.ReadAllLines(s_Path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static bool HasKey(string key) => Read().ContainsKey(key);

        public static int GetInt(string key) => Read().TryGetValue(key, out var value) ? value : 0;

        public static void SetInt(string key, int value)
        {
            var prefs = Read();
            prefs[key] = value;
            File.WriteAllLines(s_Path, prefs.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Input
    {
        internal static bool m_Down;

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetMouseButtonDown(int button) => button == 0 && m_Down;
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
    }

    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        // A plain camera looking along +z: the ray starts at its position moved by the screen point.
        public Ray ScreenPointToRay(Vector3 position) => new Ray(transform.position + new Vector3(position.x, position.y, 0), new Vector3(0, 0, 1));
    }

    public static class Physics
    {
        // The nearest enabled sphere collider of an active object that the ray meets ahead of its start.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default(RaycastHit);
            var nearest = float.MaxValue;
            foreach (var sphere in Engine.All().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<SphereCollider>()))
            {
                if (sphere == null || !sphere.enabled)
                    continue;
                Vector3 d = ray.direction, m = ray.origin + sphere.transform.position * -1f;
                float b = m.x * d.x + m.y * d.y + m.z * d.z;
                float disc = b * b - (m.x * m.x + m.y * m.y + m.z * m.z - sphere.radius * sphere.radius);
                float t = -b - (float)Math.Sqrt(disc);
                if (disc < 0 || t < 0 || t >= nearest)
                    continue;
                nearest = t;
                hitInfo.point = ray.origin + d * t;
                hitInfo.normal = (hitInfo.point + sphere.transform.position * -1f) * (1 / sphere.radius);
            }
            return nearest < float.MaxValue;
        }
    }

    public class SphereCollider : Behaviour
    {
        public float radius = 0.5f;
    }

    public class Projector : Behaviour
    {
    }

    public class Collision
    {
        public Collision(GameObject gameObject)
        {
            this.gameObject = gameObject;
        }

        public GameObject gameObject { get; }
    }

    public class Animator : Behaviour
    {
        internal readonly HashSet<int> m_Triggers = new HashSet<int>();

        public static int StringToHash(string name) => name.Aggregate(0, (hash, c) => hash * 31 + c);

        public void SetTrigger(int id) => m_Triggers.Add(id);
    }
}
