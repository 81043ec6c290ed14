// Stand-in for UnityEngine.Random: a fixed-seed generator so runs repeat.
namespace UnityEngine
{
    public static class Random
    {
        const int Seed = 12345;
        static System.Random rng = new System.Random(Seed);

        public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }

        // The int form excludes max, as in Unity.
        public static int Range(int min, int max) { return max > min ? rng.Next(min, max) : min; }

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (v.x * v.x + v.y * v.y + v.z * v.z <= 1f) return v;
                }
            }
        }

        internal static void Reseed() { rng = new System.Random(Seed); }
    }
}
