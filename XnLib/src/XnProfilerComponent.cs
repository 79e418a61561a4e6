/*
 * Sums elapsed game time each update; once five seconds build up, every registered profiler prints
 * with that total, then the sum restarts.
 */
using Microsoft.Xna.Framework;

namespace XnLib;

public class XnProfilerComponent : GameComponent
{
	double m_totalTime;

	public XnProfilerComponent(Game game) : base(game)
	{
	}

	public override void Update(GameTime gameTime)
	{
		m_totalTime += gameTime.ElapsedGameTime.TotalSeconds;

		if (m_totalTime >= 5)
		{
			foreach (XnProfiler profiler in XnProfiler.AllProfilers)
			{
				profiler.Print(m_totalTime);
			}

			m_totalTime = 0;
		}
	}
}
