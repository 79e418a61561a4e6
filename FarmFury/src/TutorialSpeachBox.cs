/*
 * Tutorial speech panel made of a fixed 175x175 character icon and a TimedTextBox to its right.
 * The text box is as wide as the speech texture and 175 high. Update and Draw do nothing while
 * IsDraw is false. IsEndOfText and SetToEndOfText pass straight through to the text box.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using XnLib;

namespace FarmFury
{
    internal class TutorialSpeachBox
    {
        private const int _CHARA_ICON_WIDTH = 175;
        private const int _CHARA_ICON_HEIGHT = 175;
        private Vector2 Position;
        private TimedTextBox m_textBox;
        private Rectangle m_charaIconBounds;
        private Texture2D m_speachTexture;
        private bool m_isDraw;

        public TutorialSpeachBox(Texture2D speachTex, Vector2 position)
        {
            m_isDraw = true;
            Position = position;
            m_speachTexture = speachTex;
            m_charaIconBounds = new Rectangle((int)position.X, (int)position.Y, _CHARA_ICON_WIDTH, _CHARA_ICON_HEIGHT);
            m_textBox = new TimedTextBox(
                new Rectangle(m_charaIconBounds.Right, m_charaIconBounds.Y, speachTex.Width, 175),
                new Point(10, 10),
                0.0f
                );
            // Starts empty. SetText replaces the whole message.
            m_textBox.Text = "";
        }

        public bool IsDraw
        {
            get { return m_isDraw; }
            set { m_isDraw = value; }
        }

        public bool IsEndOfText
        {
            get { return m_textBox.IsEndOfText; }
        }

        public void SetToEndOfText()
        {
            m_textBox.SetToEndOfText();
        }

        public void SetPosition(int x, int y)
        {
            Position.X = x;
            Position.Y = y;
            m_charaIconBounds.X = x;
            m_charaIconBounds.Y = y;

            // Moves the icon but places the text box half the texture's width left of the icon's
            // right edge and a full texture height above it. This differs from the constructor's
            // layout. For example, an icon at (100,400) with a 400x150 texture puts the box at
            // (75,250).
            m_textBox.SetPosition(m_charaIconBounds.Right - m_speachTexture.Width / 2, m_charaIconBounds.Y - m_speachTexture.Height);
        }

        public void SetText(string message)
        {
            m_textBox.Text = message;
        }

        public void Update(float delta)
        {
            if (!m_isDraw)
            {
                return;
            }

            m_textBox.Update(delta);
        }

        public void Draw(SpriteBatch sp, SpriteFont font, Texture2D charaIcon, Color backColour, Color fontColour, bool wrapWords)
        {
            if (!m_isDraw)
            {
                return;
            }

            sp.Draw(charaIcon, m_charaIconBounds, Color.White);
            m_textBox.Draw(sp, font, m_speachTexture, backColour, fontColour, wrapWords);
        }
    }
}
