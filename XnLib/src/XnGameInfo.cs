/*
 * Holds the screen size, the graphics device and the full and title-safe screen rectangles in
 * static fields, which Assemble sets together. Until Assemble runs, the size reads 1280 by 720 and
 * the device is null.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XnLib
{
	public static class XnGameInfo
	{
		private static int m_screenWidth = 1280;
		private static int m_screenHeight = 720;
		static GraphicsDevice m_device;
		public static Rectangle GameBounds;
		public static Rectangle SafeBounds;

		public static GraphicsDevice GraphicsDevice
		{
			get { return m_device; }
		}

		public static int ScreenWidth
		{
			get { return m_screenWidth; }
		}

		public static int ScreenHeight
		{
			get { return m_screenHeight; }
		}

		public static void Assemble(int screenWidth, int screenHeight, GraphicsDevice device)
		{
			m_device = device;
			m_screenWidth = screenWidth;
			m_screenHeight = screenHeight;
			GameBounds = new Rectangle(0, 0, screenWidth, screenHeight);
			// This runs after GameBounds is set because GetTitleSafeArea reads that field and
			// shrinks it to 85 percent.
			SafeBounds = XnUtility.GetTitleSafeArea(0.85f);
		}
	}
}
