/*
 * Static helpers that scale one shared Random into requested ranges, with the lower bound
 * included.
 */
using Microsoft.Xna.Framework;
using System;
namespace FarmFury
{
    internal class Rand
    {
        public static Random random = new Random();

        public static float GetRandomFloat(float fMin, float fMax)
        {
            return (float)random.NextDouble() * (fMax - fMin) + fMin;
        }

        public static double GetRandomDouble(double dMin, double dMax)
        {
            return random.NextDouble() * (dMax - dMin) + dMin;
        }

        public static Vector2 GetRandomVector2(float xMin, float xMax, float yMin, float yMax)
        {
            return new Vector2(GetRandomFloat(xMin, xMax), GetRandomFloat(yMin, yMax));
        }

        public static int GetRandomInt(int iMin, int iMax)
        {
            // The upper bound is excluded; for example, (2, 5) calls Next(3), which gives 0 to 2,
            // shifted to 2 to 4.
            return random.Next(iMax - iMin) + iMin;
        }
    }
}
