// Stand-in for the Unity engine's value types and maths: vectors, colours, Mathf, Random.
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

        public static Vector2 left
        {
            get { return new Vector2(-1, 0); }
        }

        public static Vector2 right
        {
            get { return new Vector2(1, 0); }
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0);
        }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }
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

        public static Vector3 zero
        {
            get { return new Vector3(0, 0, 0); }
        }

        public static Vector3 one
        {
            get { return new Vector3(1, 1, 1); }
        }

        public static float Distance(Vector3 a, Vector3 b)
        {
            float dx = a.x - b.x, dy = a.y - b.y, dz = a.z - b.z;
            return (float)Math.Sqrt(dx * dx + dy * dy + dz * dz);
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white
        {
            get { return new Color(1, 1, 1, 1); }
        }
    }

    public static class Mathf
    {
        public static float Pow(float f, float p)
        {
            return (float)Math.Pow(f, p);
        }
    }

    public static class Random
    {
        static System.Random _Random = new System.Random();

        /// <summary>
        /// Makes the draws repeatable (for a test).
        /// </summary>
        public static void InitState(int seed)
        {
            // A seed gives a different sequence here than in Unity, which uses its own generator,
            // so seeded draws are repeatable only within this stub.
            _Random = new System.Random(seed);
        }

        /// <summary>
        /// Upper bound excluded.
        /// </summary>
        public static int Range(int min, int max)
        {
            return max <= min ? min : _Random.Next(min, max);
        }

        /// <summary>
        /// Upper bound included.
        /// </summary>
        public static float Range(float min, float max)
        {
            return min + (float)_Random.NextDouble() * (max - min);
        }
    }
}
