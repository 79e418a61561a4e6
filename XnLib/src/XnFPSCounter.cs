using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XnLib
{
    /// <summary>
    /// FPS / Framerate counter class
    /// Based upon the default DrawableGameComponent class
    /// </summary>
    public sealed class XnFPSCounter : DrawableGameComponent
    {
        #region Internal data
        private int m_framecount;
        TimeSpan m_elapsedTime = TimeSpan.Zero;
        SpriteBatch m_spriteBatch;
        SpriteFont m_font;
        Vector2 m_position;
        int m_frameRate;
        #endregion

        /// <summary>
        /// FPS/framerate counter based upon the default <c>DrawableGameComponent</c> class
        /// so can be added via the standard <c>Components</c> mechanism
        /// </summary>
        /// <param name="game">Current game instance</param>
        /// <param name="sp">instance of a SpriteBatch to be used for drawing</param>
        /// <param name="font">Font to use for display, white text will be drawn</param>
        /// <param name="position">Position for display</param>
        public XnFPSCounter(Game game, SpriteBatch sp, SpriteFont font, Vector2 position)
            : base(game)
        {
            m_spriteBatch = sp;
            m_font = font;
            m_position = position;
        }

        /// <summary>
        /// Initialize the counter, overridden so nothing is done
        /// </summary>
        public sealed override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// Update the framecount and calculate the frame rate
        /// </summary>
        /// <param name="gameTime">Time elapsed since the last update</param>
        public sealed override void Update(GameTime gameTime)
        {
            //Calculate the frame rate
            m_elapsedTime += gameTime.ElapsedGameTime;
            // Subtracting one second instead of zeroing keeps the overshoot, so an elapsed 1.016 s
            // leaves 0.016 s for the next window. The display reads 0 during the first second.
            if (m_elapsedTime > TimeSpan.FromSeconds(1))
            {
                m_elapsedTime -= TimeSpan.FromSeconds(1);
                m_frameRate = m_framecount;
                m_framecount = 0;
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// Draws the FPS and issues increments the framecounter
        /// </summary>
        /// <param name="gameTime">Time elapsed since the last draw</param>
        public sealed override void Draw(GameTime gameTime)
        {
            // Frames are counted here rather than in Update, so the figure is drawn frames per
            // second. With fixed time steps, Update can run more often than Draw.
            m_framecount += 1;
            // This begins its own batch, so it must not be drawn while the shared SpriteBatch is
            // already between Begin and End.
            m_spriteBatch.Begin();
            m_spriteBatch.DrawString(m_font, String.Format("FPS: {0}", m_frameRate), m_position, Color.White);
            m_spriteBatch.End();

            base.Draw(gameTime);
        }

    }
}
