/*
 * Scrolls a texture sideways endlessly by drawing it twice, with one copy a texture width behind
 * the other.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace FarmFury
{
    public class ScrollingBackground
    {
        Texture2D m_texture;
        Vector2 m_position;
        Vector2 m_textureOrigin;
        float m_scrollSpeed;
        int m_screenLength;
        SpriteEffects m_flip;

        public ScrollingBackground(Texture2D texture, int screenLength, float scrollSpeed, float y)
        {
            m_scrollSpeed = scrollSpeed;
            m_screenLength = screenLength;
            m_texture = texture;
            m_textureOrigin = Vector2.Zero;
            m_position = new Vector2(screenLength / 2, y + m_textureOrigin.Y);
            // Starts at half the screen length; a zero or negative speed also mirrors the texture.
            if (m_scrollSpeed > 0)
            {
                m_flip = SpriteEffects.None;
            }
            else
            {
                m_flip = SpriteEffects.FlipHorizontally;
            }
        }

        public void Update(float delta)
        {
            m_position.X += m_scrollSpeed * delta;
            // The position wraps within 0 to the texture width. Moving right, it resets to 0 once
            // past the width; moving left, it resets to the width once below 0.
            if (m_scrollSpeed > 0 &&m_position.X > m_texture.Width)
            {
                m_position.X = 0;
            }
            else if (m_scrollSpeed < 0 && m_position.X < 0)
            {
                m_position.X = m_texture.Width;
            }
        }

        public void Draw(SpriteBatch sp)
        {
            // The leading copy is drawn only while it is on screen, and the trailing copy, one
            // texture width to the left, is always drawn to fill the gap after a wrap.
            if (m_scrollSpeed >= 0 && m_position.X < m_screenLength || m_scrollSpeed < 0 && m_position.X > 0)
            {
                sp.Draw(m_texture, m_position, null, Color.White, 0f, m_textureOrigin, 1f, m_flip, 0f);
            }
            sp.Draw(m_texture, m_position - new Vector2(m_texture.Width, 0), null, Color.White, 0f, m_textureOrigin, 1f, m_flip, 0f);
        }
    }
}
