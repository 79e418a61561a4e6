/*
 * Counts frames in Draw and, once more than a second of game time has built up in Update,
 * publishes that count as the rate and starts counting again. Draw prints the rate at the top-left
 * with a one-pixel black shadow. The enable flag is static, so Enable and Disable affect every
 * instance.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace FarmFury
{
    public class FPSCounter
    {
        SpriteFont _font;

        int _frameRate = 0;
        int _framecounter = 0;

        private static bool _enabled = true;

        TimeSpan _elapsedTime = TimeSpan.Zero;

        public FPSCounter(SpriteFont font)
        {
            _font = font;
        }

        public static void Enable()
        {
            _enabled = true;
        }

        public static void Disable()
        {
            _enabled = false;
        }

        public void Update(GameTime gameTime)
        {
            if (_enabled)
            {
                _elapsedTime += gameTime.ElapsedGameTime;

                // Subtracting one second keeps the overshoot: 1.016 s leaves 0.016 s toward the
                // next window instead of dropping it.
                if (_elapsedTime > TimeSpan.FromSeconds(1))
                {
                    _elapsedTime -= TimeSpan.FromSeconds(1);
                    _frameRate = _framecounter;
                    _framecounter = 0;
                }
            }
        }

        public void Draw(SpriteBatch sp)
        {
            if (_enabled)
            {
                // Counted in Draw, not Update, so the figure reflects frames actually rendered.
                _framecounter++;

                string fps = string.Format("FPS: {0}", _frameRate);

                // The black copy one pixel down and right sits behind the white text as a shadow.
                sp.DrawString(_font, fps, new Vector2(1, 1), Color.Black);
                sp.DrawString(_font, fps, new Vector2(0, 0), Color.White);
            }
        }
    }
}
