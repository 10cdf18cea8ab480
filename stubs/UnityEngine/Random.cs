// Stand-in for the Unity engine: Random, the engine's random numbers.
namespace UnityEngine
{
    /// <summary>The engine's random numbers.</summary>
    public static class Random
    {
        private static readonly System.Random generator = new System.Random();

        /// <summary>A float in [min, max] (both ends included, as Unity's).</summary>
        public static float Range(float min, float max)
        {
            return min + (float)generator.NextDouble() * (max - min);
        }

        /// <summary>An int in [min, max) (max excluded, as Unity's); min when max is not above it.</summary>
        public static int Range(int min, int max)
        {
            return max > min ? generator.Next(min, max) : min;
        }

        public static float value { get { return (float)generator.NextDouble(); } }

        public static Vector2 insideUnitCircle
        {
            get
            {
                while (true)
                {
                    Vector2 v = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
                    if (v.sqrMagnitude <= 1f)
                    {
                        return v;
                    }
                }
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    float sqr = v.sqrMagnitude;
                    if (sqr <= 1f && sqr > 1E-4f)
                    {
                        return v.normalized;
                    }
                }
            }
        }
    }
}
