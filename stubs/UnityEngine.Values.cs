// Stand-in for the engine (UnityEngine): the value types and maths helpers the scripts call.
using System;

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

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator *(Vector3 v, float d) => new Vector3(v.x * d, v.y * d, v.z * d);
        public static Vector3 operator /(Vector3 v, float d) => new Vector3(v.x / d, v.y / d, v.z / d);
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public struct Bounds
    {
        public Vector3 size;
    }

    public struct Color
    {
        public float a;
    }

    public static class Mathf
    {
        public static int FloorToInt(float f) => (int)Math.Floor(f);
        public static int RoundToInt(float f) => (int)Math.Round(f);

        // Goes 0 up to length and back down again as t grows.
        public static float PingPong(float t, float length)
        {
            float cycle = t - (float)Math.Floor(t / (length * 2)) * length * 2;
            return length - Math.Abs(cycle - length);
        }
    }

    public static class Random
    {
        private static readonly System.Random sRandom = new System.Random();

        // max is left out, as in Unity's int Range.
        public static int Range(int min, int max) => sRandom.Next(min, max);
    }
}
