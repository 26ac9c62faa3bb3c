// Stand-in for the Unity engine (UnityEngine): Random, a seeded pseudo-random source (System.Random underneath).
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static System.Random s_Random = new System.Random();

        /// <summary>Restarts the sequence from the seed: the same seed gives the same values.</summary>
        public static void InitState(int seed)
        {
            s_Random = new System.Random(seed);
        }

        /// <summary>A number in [0, 1].</summary>
        public static float value
        {
            get { return (float)s_Random.NextDouble(); }
        }

        /// <summary>A float in [min, max] (either order).</summary>
        public static float Range(float min, float max)
        {
            return min + (max - min) * (float)s_Random.NextDouble();
        }

        /// <summary>An int in [min, max) ; min when they are equal; (max, min] when max is lower.</summary>
        public static int Range(int min, int max)
        {
            if (min == max)
            {
                return min;
            }
            if (min < max)
            {
                return (int)(min + (long)(s_Random.NextDouble() * ((long)max - min)));
            }
            return (int)(min - (long)(s_Random.NextDouble() * ((long)min - max)));
        }

        /// <summary>A point inside the circle of radius 1, spread evenly.</summary>
        public static Vector2 insideUnitCircle
        {
            get
            {
                double angle = s_Random.NextDouble() * Math.PI * 2;
                double radius = Math.Sqrt(s_Random.NextDouble());
                return new Vector2((float)(Math.Cos(angle) * radius), (float)(Math.Sin(angle) * radius));
            }
        }
    }
}
