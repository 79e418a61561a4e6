/*
 * While Active is true, draws every profiler in XnProfiler.AllProfilers as a column from a start
 * position, passing each the game time summed over a window that Update resets at five seconds.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XnLib;

/// <summary>
/// Renders all active profilers
/// </summary>
public class XnProfilerRenderComponent : DrawableGameComponent
{
	public bool Active;

	double m_totalTime;
	SpriteBatch m_spriteBatch;
	SpriteFont m_font;
	Vector2 m_position;

	public XnProfilerRenderComponent(Game game, SpriteBatch sp, SpriteFont font, Vector2 startPos) : base(game)
	{
		Active = true;
		m_spriteBatch = sp;
		m_font = font;
		m_position = startPos;
	}

	public void SwitchActive()
	{
		Active = !Active;
	}

	public override void Update(GameTime gameTime)
	{
		m_totalTime += gameTime.ElapsedGameTime.TotalSeconds;

		if (m_totalTime >= 5)
		{
			m_totalTime = 0;
		}
	}

	public override void Draw(GameTime gameTime)
	{
		if (Active)
		{
			// A copy, so each frame restarts at m_position; each profiler gets it by ref and then
			// moves it down 20 pixels.
			Vector2 temp = m_position;

			m_spriteBatch.Begin();

			foreach (XnProfiler p in XnProfiler.AllProfilers)
			{
				p.Draw(m_spriteBatch, m_font, ref temp, m_totalTime);
				temp.Y += 20;
			}

			m_spriteBatch.End();
		}
	}
}
