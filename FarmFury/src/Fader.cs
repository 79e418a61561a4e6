using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace FarmFury
{
	/// <summary>
	/// Creates a fading effect.
	/// </summary>
	public class Fader
	{
		float m_timer;

		float m_fadeDuration;
		Texture2D m_pixel;
		int m_screenWidth;
		int m_screenHeight;
		Color m_startFadeColour;
		Color m_endFadeColour;
		bool m_isFading;

		public Fader()
		{
			m_timer = 0;
			// Durations are in seconds. Update's delta must use the same unit.
			m_fadeDuration = 0.3f;
			m_pixel = null;
			m_screenWidth = Game1.ScreenX;
			m_screenHeight = Game1.ScreenY;
			// By default the fade goes from transparent to opaque black.
			m_startFadeColour = new Color(0, 0, 0, 0);
			m_endFadeColour = new Color(0f, 0f, 0f, 1f);
			m_isFading = false;
		}

		public Fader(Texture2D pixel, int width, int height)
		{
			m_timer = 0;
			m_fadeDuration = 0.3f;
			m_pixel = pixel;
			m_screenWidth = width;
			m_screenHeight = height;
			m_startFadeColour = new Color(0, 0, 0, 0);
			m_endFadeColour = new Color(0f, 0f, 0f, 1f);
			m_isFading = false;
		}

		/// <summary>
		/// Property: Check if the fader is doing its thing.
		/// </summary>
		public bool IsFading
		{
			get { return m_isFading; }
			set { m_isFading = value; }
		}

		/// <summary>
		/// Set the duration of the fade so that the Fader knows when to stop.
		/// </summary>
		/// <param name="duration">The duration in secs</param>
		public void SetDuration(float duration)
		{
			m_fadeDuration = duration;
		}

		/// <summary>
		/// Sets the colours for the fade tint.
		/// </summary>
		/// <param name="start">The colour for the 1st frame</param>
		/// <param name="end">The colour for the last frame</param>
		public void SetFadeColour(Color start, Color end)
		{
			m_startFadeColour = start;
			m_endFadeColour = end;
		}

		/// <summary>
		/// Starts the fading effect.
		/// </summary>
		/// <param name="duration"></param>
		public void StartFade(float duration)
		{
			//start the fade.
			m_timer = 0;
			// Restarts from the start colour and replaces any duration set through SetDuration.
			m_fadeDuration = duration;
			m_isFading = true;
		}

		/// <summary>
		/// Update
		/// </summary>
		/// <param name="delta">Time passed.</param>
		public void Update(float delta)
		{
			if (m_isFading) //if it's fading
			{
				m_timer += delta; //increase timer.

				//if the timer exceeded the max duration, stop fading.
				if (m_timer >= m_fadeDuration)
				{
					m_isFading = false;

					//keep the fade locked at its end.
					m_timer = m_fadeDuration;
				}
			}
		}

		/// <summary>
		/// Draws the fade effect.
		/// </summary>
		/// <param name="sp">The SpriteBatch used to draw the texture.</param>
		public void Draw(SpriteBatch sp)
		{
			// Draw runs whether or not a fade is active. Before the first fade it shows the start
			// colour, and after a fade ends it holds the end colour.
			Vector4 v0 = m_startFadeColour.ToVector4();
			Vector4 v1 = m_endFadeColour.ToVector4();

			// Progress is clamped at 1. For example, a timer of 0.15 with a duration of 0.3 gives
			// 0.5, halfway between the colours.
			float progress = Math.Min(m_timer / m_fadeDuration, 1);

			Vector4 v = Vector4.Lerp(v0, v1, progress);

			// All four channels are interpolated, alpha included.
			Color lerp = new Color(v);

			sp.Draw(m_pixel, new Rectangle(0, 0, m_screenWidth, m_screenHeight), lerp);
		}

		/// <summary>
		/// Switches the fade colour.
		/// </summary>
		public void SwitchFadeColour()
		{
			// Swapping lets the next StartFade run the reverse, for example fading back in after a
			// fade out.
			Color col = m_startFadeColour;

			m_startFadeColour = m_endFadeColour;
			m_endFadeColour = col;
		}
	}
}
