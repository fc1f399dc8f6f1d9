// Stand-in for the engine's math types (UnityEngine), which cannot run here.
using System;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
        public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator *(float d, Vector3 a) { return a * d; }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
        public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

        public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
        public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Clamp01(t); }
        public static Vector3 Min(Vector3 a, Vector3 b) { return new Vector3(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Min(a.z, b.z)); }
        public static Vector3 Max(Vector3 a, Vector3 b) { return new Vector3(Math.Max(a.x, b.x), Math.Max(a.y, b.y), Math.Max(a.z, b.z)); }

        /// <summary>
        /// Any index other than 0 or 1 gives z here; Unity throws for an index outside 0 to 2.
        /// </summary>
        public float this[int i] { get { return i == 0 ? x : i == 1 ? y : z; } }

        public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
            return new Vector3(r.x, r.y, r.z);
        }

        public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            float h = angle * Mathf.Deg2Rad / 2;
            Vector3 a = axis.normalized * (float)Math.Sin(h);
            return new Quaternion(a.x, a.y, a.z, (float)Math.Cos(h));
        }

        // Z first, then X, then Y, as the engine does.
        public static Quaternion Euler(float x, float y, float z)
        {
            return AngleAxis(y, Vector3.up) * AngleAxis(x, new Vector3(1, 0, 0)) * AngleAxis(z, Vector3.forward);
        }

        // Up is the world's up: the ground here is flat.
        public static Quaternion LookRotation(Vector3 forward)
        {
            Vector3 f = forward.normalized;
            return Euler(-(float)Math.Asin(Mathf.Clamp(f.y, -1, 1)) * Mathf.Rad2Deg, (float)Math.Atan2(f.x, f.z) * Mathf.Rad2Deg, 0);
        }

        public Vector3 eulerAngles
        {
            get
            {
                float ex = (float)Math.Asin(Mathf.Clamp(-2 * (y * z - w * x), -1, 1));
                float ey = (float)Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
                float ez = (float)Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
                return new Vector3(Degrees(ex), Degrees(ey), Degrees(ez));
            }
            set { this = Euler(value.x, value.y, value.z); }
        }

        static float Degrees(float radians) { return (radians * Mathf.Rad2Deg + 360) % 360; }
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = PI / 180;
        public const float Rad2Deg = 180 / PI;

        public static float Sin(float f) { return (float)Math.Sin(f); }
        public static float Cos(float f) { return (float)Math.Cos(f); }
        public static float Clamp(float v, float min, float max) { return Math.Max(min, Math.Min(max, v)); }
        public static float Clamp01(float v) { return Clamp(v, 0, 1); }
        // Halves round to the even number.
        public static int RoundToInt(float f) { return (int)Math.Round(f, MidpointRounding.ToEven); }
        public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed) { generator = new System.Random(seed); }

        // The maximum is excluded.
        public static int Range(int min, int max) { return max > min ? generator.Next(min, max) : min; }
    }
}
