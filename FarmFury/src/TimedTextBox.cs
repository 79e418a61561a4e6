using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace FarmFury
{
    /// <summary>
    /// A text box that reveals its text one character at a time.
    /// </summary>
    class TimedTextBox : TextBox
    {
        string m_text = "";
        int m_shownChars;
        float m_secondsPerChar;
        float m_timer;

        public TimedTextBox(Rectangle bounds, float secondsPerChar)
            : base(bounds)
        {
            m_secondsPerChar = secondsPerChar;
        }

        public TimedTextBox(Rectangle bounds, Point textOffset, float secondsPerChar)
            : base(bounds, textOffset)
        {
            m_secondsPerChar = secondsPerChar;
        }

        /// <summary>
        /// Property: The full text. Setting it starts the reveal again; null counts as empty.
        /// </summary>
        public string Text
        {
            get { return m_text; }
            set
            {
                m_text = value ?? "";
                m_shownChars = 0;
                m_timer = 0;
            }
        }

        /// <summary>
        /// Property: True once the whole text is shown.
        /// </summary>
        public bool IsEndOfText
        {
            get { return m_shownChars >= m_text.Length; }
        }

        /// <summary>
        /// Shows the whole text at once.
        /// </summary>
        public void SetToEndOfText()
        {
            m_shownChars = m_text.Length;
        }

        /// <summary>
        /// Reveals one character per secondsPerChar elapsed, or one per call when it is 0.
        /// </summary>
        public void Update(float delta)
        {
            m_timer += delta;
            int count = m_secondsPerChar > 0 ? (int)(m_timer / m_secondsPerChar) : 1;
            m_timer -= count * m_secondsPerChar;
            m_shownChars = Math.Min(m_shownChars + count, m_text.Length);
        }

        /// <summary>
        /// Draws the box with the part of the text revealed so far.
        /// </summary>
        public void Draw(SpriteBatch sp, SpriteFont font, Texture2D background, Color backColour, Color fontColour, bool wrapWords)
        {
            Draw(sp, font, m_text.Substring(0, m_shownChars), background, backColour, fontColour, wrapWords);
        }
    }
}
