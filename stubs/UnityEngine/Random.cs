// Stand-in for Unity's UnityEngine.Random: Range and insideUnitSphere over System.Random.
using System;

namespace UnityEngine
{
    public sealed partial class Random
    {
        private static System.Random s_Random = new System.Random();

        /// <summary>An int in [min, max); min when max &lt;= min.</summary>
        public static int Range(int min, int max)
        {
            return max <= min ? min : s_Random.Next(min, max);
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    var v = new Vector3((float)(s_Random.NextDouble() * 2 - 1), (float)(s_Random.NextDouble() * 2 - 1), (float)(s_Random.NextDouble() * 2 - 1));
                    if (v.magnitude <= 1f) return v;
                }
            }
        }

        internal static void ResetCache()
        {
            s_Random = new System.Random();
        }
    }
}
