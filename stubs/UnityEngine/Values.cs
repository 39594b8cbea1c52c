// A stand-in of the game engine's values and services (vectors, colours, random, time, physics, settings),
// written from the scripts' calls; not the engine.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public float magnitude
        {
            get { return (float)Math.Sqrt(x * x + y * y); }
        }

        public Vector2 normalized
        {
            get { return magnitude > 1e-5f ? this * (1 / magnitude) : new Vector2(0, 0); }
        }

        public static float Distance(Vector2 a, Vector2 b)
        {
            return (a - b).magnitude;
        }

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 one
        {
            get { return new Vector3(1, 1, 1); }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    /// <summary>Euler angles only.</summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion identity
        {
            get { return new Quaternion(); }
        }

        public static Quaternion Euler(float x, float y, float z)
        {
            return new Quaternion { eulerAngles = new Vector3(x, y, z) };
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public struct Color32
    {
        public byte r;
        public byte g;
        public byte b;
        public byte a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        static byte Byte(float f) => (byte)Math.Round(Math.Clamp(f, 0, 1) * 255);

        public static implicit operator Color32(Color c) => new Color32(Byte(c.r), Byte(c.g), Byte(c.b), Byte(c.a));
        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        /// <summary>
        /// A seed gives System.Random's sequence, so seeded draws differ from the numbers Unity
        /// gives for the same seed.
        /// </summary>
        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        /// <summary>max is excluded; min comes back when max is not above it.</summary>
        public static int Range(int min, int max)
        {
            return max > min ? generator.Next(min, max) : min;
        }

        /// <summary>max is included.</summary>
        public static float Range(float min, float max)
        {
            return min + (max - min) * (float)(generator.Next(0, (1 << 24) + 1) / (double)(1 << 24));
        }

        public static float value
        {
            get { return Range(0f, 1f); }
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                Vector2 p;
                do
                {
                    p = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
                }
                while (p.magnitude > 1);
                return p;
            }
        }
    }

    public static class Time
    {
        public static float time
        {
            get { return (float)Engine.now; }
        }

        /// <summary>The frame's time, or the fixed step inside FixedUpdate.</summary>
        public static float deltaTime { get; internal set; }

        /// <summary>
        /// Fixed at 0.02 with no setter, whereas Unity lets scripts set fixedDeltaTime; 0.02 is
        /// Unity's default.
        /// </summary>
        public static float fixedDeltaTime
        {
            get { return 0.02f; }
        }
    }

    public static class Physics2D
    {
        /// <summary>Colliders are points: the first enabled one on an active object of the mask within radius.</summary>
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            foreach (GameObject go in Engine.scene)
            {
                Collider2D c = go.GetComponent<Collider2D>();
                if (c != null && c.isActiveAndEnabled && (layerMask & 1 << go.layer) != 0 && Vector2.Distance(go.transform.position, point) <= radius)
                {
                    return c;
                }
            }
            return null;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public enum RuntimePlatform
    {
        OSXPlayer,
        WindowsPlayer,
        IPhonePlayer,
        Android,
        LinuxPlayer
    }

    public static class Application
    {
        /// <summary>
        /// Settable here; in Unity the property is read-only and names the device the player runs
        /// on.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer
            : OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : RuntimePlatform.LinuxPlayer;
    }

    /// <summary>Values live in memory; Save writes them to playerprefs.txt, read back at first use.</summary>
    public static class PlayerPrefs
    {
        const string FILE = "playerprefs.txt";
        static Dictionary<string, object> values;

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, object>();
                    foreach (string line in File.Exists(FILE) ? File.ReadAllLines(FILE) : new string[0])
                    {
                        string[] parts = line.Split('\t', 3);
                        values[parts[0]] = parts[1] == "int" ? int.Parse(parts[2]) : parts[2];
                    }
                }
                return values;
            }
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key) => Values.TryGetValue(key, out object v) && v is int i ? i : 0;
        public static void SetInt(string key, int value) => Values[key] = value;
        public static string GetString(string key) => Values.TryGetValue(key, out object v) && v is string s ? s : "";
        public static void SetString(string key, string value) => Values[key] = value;

        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, object> pair in Values)
            {
                lines.Add(pair.Key + "\t" + (pair.Value is int ? "int" : "string") + "\t" + pair.Value);
            }
            File.WriteAllLines(FILE, lines);
        }

        public static void DeleteAll()
        {
            values = new Dictionary<string, object>();
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        /// <summary>
        /// min and max are dropped here, while Unity's RangeAttribute keeps them in its min and max
        /// fields for the Inspector slider.
        /// </summary>
        public RangeAttribute(float min, float max)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }
}
