// Stand-in for Unity's Random (System.Random inside; seed from UNITY_RANDOM_SEED when set, else from the clock).
using System;

namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random(InitialSeed());

        static int InitialSeed()
        {
            string s = Environment.GetEnvironmentVariable("UNITY_RANDOM_SEED");
            int seed;
            if (!string.IsNullOrEmpty(s) && int.TryParse(s.Trim(), out seed)) return seed;
            return Environment.TickCount ^ (int)DateTime.Now.Ticks;
        }

        /// <summary>Starts the sequence again from the given seed.</summary>
        internal static void Seed(int seed) { rng = new System.Random(seed); }

        /// <summary>A float from 0 to 1, both included.</summary>
        public static float value
        {
            get { return rng.Next(0, (1 << 24) + 1) / (float)(1 << 24); }
        }

        /// <summary>A float from min to max, both included.</summary>
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        /// <summary>An int from min up to but not including max (min when they are equal; from max+1 up to min when max &lt; min).</summary>
        public static int Range(int min, int max)
        {
            if (min < max) return (int)(min + (long)(rng.NextDouble() * ((long)max - min)));
            if (min > max) return (int)(min - (long)(rng.NextDouble() * ((long)min - max)));
            return min;
        }

        /// <summary>A point inside the sphere of radius 1, evenly spread.</summary>
        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (p.sqrMagnitude <= 1f) return p;
                }
            }
        }
    }
}
