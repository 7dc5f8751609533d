// Stand-in for Unity's value types and engine services (UnityEngine): no rendering, no sound, no device.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public static Vector2 Lerp(Vector2 a, Vector2 b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
    }

    public static class Mathf
    {
        public static float Abs(float f) { return Math.Abs(f); }
        public static float SmoothStep(float from, float to, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            t = -2f * t * t * t + 3f * t * t;
            return to * t + from * (1f - t);
        }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at a tenth of a second in this stub, however much time passes; Unity gives the
        /// real time the last frame took.
        /// </summary>
        public static float deltaTime { get { return 0.1f; } }
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();
        public static int Range(int minInclusive, int maxExclusive) { return random.Next(minInclusive, maxExclusive); }
    }

    // Kept in a file beside the program, read and written on each call, so that they last to the next start.
    public static class PlayerPrefs
    {
        private static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

        public static string GetString(string key) { return Read().TryGetValue(key, out string value) ? value : ""; }
        public static int GetInt(string key) { return int.TryParse(GetString(key), out int value) ? value : 0; }
        public static void SetInt(string key, int value) { SetString(key, value.ToString()); }

        public static void SetString(string key, string value)
        {
            Dictionary<string, string> prefs = Read();
            prefs[key] = value;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in prefs) lines.Add(pair.Key + "=" + Uri.EscapeDataString(pair.Value ?? ""));
            File.WriteAllLines(file, lines);
        }

        private static Dictionary<string, string> Read()
        {
            Dictionary<string, string> prefs = new Dictionary<string, string>();
            if (!File.Exists(file)) return prefs;
            foreach (string line in File.ReadAllLines(file))
            {
                int at = line.IndexOf('=');
                if (at > 0) prefs[line.Substring(0, at)] = Uri.UnescapeDataString(line.Substring(at + 1));
            }
            return prefs;
        }
    }

    public class Sprite : Object
    {
    }

    // The art is missing: every sprite is a blank placeholder named after its path.
    public static class Resources
    {
        public static T Load<T>(string path) where T : Sprite, new() { return new T { name = path }; }
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// In this stub isPlaying stays true until Stop is called; in Unity it turns false on its
        /// own once a clip that does not loop has ended.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Screen
    {
        /// <summary>
        /// Does nothing in this stub; Unity changes the window or screen size.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) { }
    }

    public enum DeviceType { Unknown, Handheld, Console, Desktop }

    public static class SystemInfo
    {
        /// <summary>
        /// Always Desktop in this stub; Unity reports the kind of device the game runs on.
        /// </summary>
        public static DeviceType deviceType { get { return DeviceType.Desktop; } }
    }
}
