using System.Collections.Generic;
using System.Diagnostics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XnLib
{
	/// <summary>
	/// A named timer: adds up the time between each Start and Stop, and reports its share of a
	/// time window.
	/// </summary>
	public class XnProfiler
	{
		private static List<XnProfiler> m_allProfilers = new List<XnProfiler>();

		private string m_name;
		private Stopwatch m_stopwatch = new Stopwatch();

		/// <summary>
		/// Every profiler made.
		/// </summary>
		public static IEnumerable<XnProfiler> AllProfilers
		{
			get { return m_allProfilers; }
		}

		public XnProfiler(string name)
		{
			m_name = name;
			m_allProfilers.Add(this);
		}

		public void Start()
		{
			m_stopwatch.Start();
		}

		public void Stop()
		{
			m_stopwatch.Stop();
		}

		/// <summary>
		/// Writes the time added up in the window and its share of it, then starts a new window.
		/// </summary>
		public void Print(double windowSeconds)
		{
			Debug.WriteLine(Report(windowSeconds));
			m_stopwatch.Reset();
		}

		/// <summary>
		/// Draws the time added up in the window and its share of it.
		/// </summary>
		public void Draw(SpriteBatch sp, SpriteFont font, ref Vector2 pos, double windowSeconds)
		{
			sp.DrawString(font, Report(windowSeconds), pos, Color.White);
		}

		private string Report(double windowSeconds)
		{
			double seconds = m_stopwatch.Elapsed.TotalSeconds;
			double percent = windowSeconds > 0 ? 100.0 * seconds / windowSeconds : 0;
			return string.Format("{0}: {1:0.000}s {2:0.0}%", m_name, seconds, percent);
		}
	}
}
