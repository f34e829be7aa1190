// Stand-in for the Unity engine's value types and maths, with the members and operators src/ uses.
using System;

namespace UnityEngine {
    public struct Vector2 {
        public float x, y;
        public Vector2 (float x, float y) { this.x = x; this.y = y; }
        public static Vector2 one { get { return new Vector2 (1f, 1f); } }
        public static Vector2 operator + (Vector2 a, Vector2 b) { return new Vector2 (a.x + b.x, a.y + b.y); }
        public static Vector2 operator * (Vector2 a, float d) { return new Vector2 (a.x * d, a.y * d); }
        public static Vector2 operator * (float d, Vector2 a) { return a * d; }
        public override string ToString () { return $"({x:0.00}, {y:0.00})"; }
    }

    public struct Vector3 {
        public float x, y, z;
        public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3 (0f, 0f, 0f); } }
        public static Vector3 one { get { return new Vector3 (1f, 1f, 1f); } }
        public static Vector3 up { get { return new Vector3 (0f, 1f, 0f); } }
        public static Vector3 right { get { return new Vector3 (1f, 0f, 0f); } }
        public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator * (float d, Vector3 a) { return a * d; }
        public static Vector3 LerpUnclamped (Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }
        public override string ToString () { return $"({x:0.00}, {y:0.00}, {z:0.00})"; }
    }

    public struct Vector4 {
        public float x, y, z, w;
        public Vector4 (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
    }

    public struct Quaternion {
        public float x, y, z, w;
        public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity { get { return new Quaternion (0f, 0f, 0f, 1f); } }

        /// <summary>Degrees about z, then x, then y, as Unity turns them.</summary>
        public static Quaternion Euler (float x, float y, float z) {
            float r = Mathf.PI / 360f;
            float cx = MathF.Cos (x * r), sx = MathF.Sin (x * r), cy = MathF.Cos (y * r), sy = MathF.Sin (y * r), cz = MathF.Cos (z * r), sz = MathF.Sin (z * r);
            return new Quaternion (cy * sx * cz + sy * cx * sz, sy * cx * cz - cy * sx * sz, cy * cx * sz - sy * sx * cz, cy * cx * cz + sy * sx * sz);
        }

        /// <summary>Spherical interpolation the short way round, t clamped to 0..1.</summary>
        public static Quaternion Slerp (Quaternion a, Quaternion b, float t) {
            t = Mathf.Clamp (t, 0f, 1f);
            float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
            float sign = dot < 0f ? -1f : 1f;
            dot *= sign;
            float wa = 1f - t, wb = t * sign;
            if (dot < 0.9995f) {
                float angle = MathF.Acos (dot), sin = MathF.Sin (angle);
                wa = MathF.Sin (wa * angle) / sin;
                wb = MathF.Sin (t * angle) / sin * sign;
            }
            var q = new Quaternion (wa * a.x + wb * b.x, wa * a.y + wb * b.y, wa * a.z + wb * b.z, wa * a.w + wb * b.w);
            float n = MathF.Sqrt (q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return new Quaternion (q.x / n, q.y / n, q.z / n, q.w / n);
        }

        public override string ToString () { return $"({x:0.00}, {y:0.00}, {z:0.00}, {w:0.00})"; }
    }

    public struct Color {
        public float r, g, b, a;
        public Color (float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color black { get { return new Color (0f, 0f, 0f); } }
        public static Color white { get { return new Color (1f, 1f, 1f); } }
        public static Color grey { get { return new Color (0.5f, 0.5f, 0.5f); } }
        public static Color clear { get { return new Color (0f, 0f, 0f, 0f); } }

        public static Color Lerp (Color from, Color to, float t) {
            t = Mathf.Clamp (t, 0f, 1f);
            return new Color (from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
        }

        public override string ToString () { return $"RGBA({r:0.00}, {g:0.00}, {b:0.00}, {a:0.00})"; }
    }

    public static class Mathf {
        public const float PI = MathF.PI;
        public static float Sin (float f) { return MathF.Sin (f); }
        public static float Abs (float f) { return Math.Abs (f); }
        public static float Min (float a, float b) { return Math.Min (a, b); }
        public static float Max (float a, float b) { return Math.Max (a, b); }
        public static float Pow (float f, float p) { return MathF.Pow (f, p); }
        public static float Floor (float f) { return MathF.Floor (f); }
        /// <summary>
        /// Both overloads use Math.Clamp, which throws an ArgumentException when min is greater
        /// than max, while Unity's Mathf.Clamp returns a value without throwing.
        /// </summary>
        public static float Clamp (float value, float min, float max) { return Math.Clamp (value, min, max); }
        public static int Clamp (int value, int min, int max) { return Math.Clamp (value, min, max); }
        public static float InverseLerp (float a, float b, float value) { return a == b ? 0f : Clamp ((value - a) / (b - a), 0f, 1f); }
        public static float LerpUnclamped (float a, float b, float t) { return a + (b - a) * t; }

        /// <summary>Lerps between angles in degrees the short way round.</summary>
        public static float LerpAngle (float a, float b, float t) {
            float delta = ((b - a) % 360f + 360f) % 360f;
            if (delta > 180f) delta -= 360f;
            return a + delta * Clamp (t, 0f, 1f);
        }
    }

    public struct Keyframe {
        public float time, value;
        public Keyframe (float time, float value) { this.time = time; this.value = value; }
    }

    public class AnimationCurve {
        private readonly Keyframe[] keys;
        public AnimationCurve (params Keyframe[] keys) { this.keys = keys; }

        /// <summary>Linear between keys; outside them, the first or last key's value.</summary>
        public float Evaluate (float time) {
            // A curve with no keys throws here, while Unity gives zero for an empty curve; between
            // keys Unity follows each key's tangents rather than the straight line used below.
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1 ; i < keys.Length ; i++) {
                if (time <= keys[i].time) {
                    var a = keys[i - 1];
                    var b = keys[i];
                    return Mathf.LerpUnclamped (a.value, b.value, (time - a.time) / (b.time - a.time));
                }
            }
            return keys[keys.Length - 1].value;
        }
    }
}
