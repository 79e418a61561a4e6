/*
 * Static maths helpers: random numbers, colours and vectors from one shared Random, angle and
 * direction between two points, a centred title-safe rectangle, and HSV to colour conversion.
 * Initialize must run before any random helper, since each one uses m_rand.
 */
using Microsoft.Xna.Framework;
using System;

namespace XnLib
{
	public static class XnUtility
	{
		public static Random m_rand;

		public static void Initialize()
		{
			m_rand = new Random();
		}

		public static int GetRandInt(int min, int max)
		{
			return m_rand.Next(min, max);
		}

		public static Color GetRandomColour()
		{
			// Next excludes its upper bound, so each channel lies in 1 to 253.
			byte r = (byte)m_rand.Next(1, 254);
			byte g = (byte)m_rand.Next(1, 254);
			byte b = (byte)m_rand.Next(1, 254);
			return new Color(r, g, b);
		}

		public static Vector2 GetRandUnitVector()
		{
			Vector2 vec = new Vector2();
			// Each axis is uniform in -1 to 1 before Normalize scales the vector to length 1.
			vec.X = (float)(m_rand.NextDouble() - 0.5) * 2;
			vec.Y = (float)(m_rand.NextDouble() - 0.5) * 2;
			vec.Normalize();
			return vec;
		}

		public static float GetRandFloat(float max)
		{
			return (float)m_rand.NextDouble() * max;
		}

		public static float GetRandFloat(float min, float max)
		{
			return min + (max - min) * (float)m_rand.NextDouble();
		}

		public static float GetRandomAngle(float range)
		{
			// The result lies between -range and +range; for example, range 0.5 gives values from
			// -0.5 to 0.5.
			return -range + range * 2.0f * (float)m_rand.NextDouble();
		}

		public static float GetAngleFromVectors(Vector2 one, Vector2 two)
		{
			var two_one = two - one;

			return (float)Math.Atan2(two_one.Y, two_one.X);
		}

		public static Vector2 GetDirectionFromVector2(Vector2 one, Vector2 two)
		{
			var result = two - one;
			result.Normalize();

			return result;
		}

		/// <summary>
		/// Example: 1280 by 720 at 0.85 gives margins of 96 and 54, so the result is a 1088 by 612
		/// rectangle at (96, 54).
		/// </summary>
		public static Rectangle GetTitleSafeArea(float percent)
		{
			Rectangle result = XnGameInfo.GameBounds;
			float marginWidth = ((1 - percent) / 2.0f) * result.Width;
			float marginHeight = ((1 - percent) / 2.0f) * result.Height;
			result.X = (int)(marginWidth);
			result.Y = (int)(marginHeight);
			result.Width = (int)(percent * result.Width);
			result.Height = (int)(percent * result.Height);
			return result;
		}

		/// <summary>
		/// h selects one of six sectors from 0 to 6, and s and v lie in 0 to 1; for example, h 0.5,
		/// s 1, v 1 gives chroma 1, x 0.5 and m 0, so the colour is (1, 0.5, 0).
		/// </summary>
		public static Color HSVToColour(float h, float s, float v)
		{
			if (h == 0.0f && s == 0.0f)
				return new Color(v, v, v);

			float chroma = s * v;
			float x = chroma * (1 - Math.Abs(h % 2 - 1));
			float m = v - chroma;

			if (h < 1)
				return new Color(chroma + m, x + m, m);

			if (h < 2)
				return new Color(x + m, chroma + m, m);

			if (h < 3)
				return new Color(m, chroma + m, x + m);

			if (h < 4)
				return new Color(m, x + m, chroma + m);

			if (h < 5)
				return new Color(x + m, m, chroma + m);

			return new Color(chroma + m, m, x + m);
		}
	}
}
