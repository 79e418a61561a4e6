using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace FarmFury
{
	/// <summary>
	/// Creates text boxes that can displays text.
	/// </summary>
	class TextBox
	{
		protected Rectangle m_bounds;
		protected Point m_textOffset;
		/// <summary>
		/// Pixels kept free between the text and the right edge of the box.
		/// </summary>
		const int _TEXT_END_OFFSET = 5;

		public TextBox(Rectangle bounds)
		{
			m_bounds = bounds;
			m_textOffset = new Point(0, 0);
		}

		public TextBox(Rectangle bounds, Point textOffset)
		{
			m_bounds = bounds;
			m_textOffset = textOffset;
		}

		/// <summary>
		/// Property: The boundary of the text box
		/// </summary>
		public Rectangle Bounds
		{
			get { return m_bounds; }
		}

		/// <summary>
		/// Property: The offset of the text in relation to the text box's position.
		/// </summary>
		public Point TextOffset
		{
			get { return m_textOffset; }
		}

		/// <summary>
		/// Move the text box by x and y.
		/// </summary>
		/// <param name="x">Distance on the x axis.</param>
		/// <param name="y">Distance on the y axis.</param>
		public void Move(int x, int y)
		{
			// x and y become the new top-left corner. They are not added to the current position.
			m_bounds.X = x;
			m_bounds.Y = y;
		}

		/// <summary>
		/// Sets the width of the text box.
		/// </summary>
		/// <param name="width">The width</param>
		public void SetWidth(int width)
		{
			m_bounds.Width = width;
		}

		/// <summary>
		/// Sets the height of the text box.
		/// </summary>
		/// <param name="height">The height</param>
		public void SetHeight(int height)
		{
			m_bounds.Height = height;
		}

		/// <summary>
		/// Sets the position of the text box.
		/// </summary>
		/// <param name="x">The new x position</param>
		/// <param name="y">The new y position</param>
		public void SetPosition(int x, int y)
		{
			m_bounds.X = x;
			m_bounds.Y = y;
		}
		
		/// <summary>
		/// Wraps the text to fit in the text box by putting each word on its own line.
		/// </summary>
		/// <param name="text">The text to wrap</param>
		/// <param name="font">The font the text is displayed in.</param>
		/// <returns></returns>
		protected string WrapWords(string text, SpriteFont font)
		{
			// Words are added while the measured line fits. The word that overflows starts the
			// next line.
			string wrapped = "";
			string toReturn = "";

			// Only single spaces split words. Two spaces in a row produce an empty word, which
			// adds an extra space.
			var words = text.Split(new char[] { ' ' });

			// Usable width. For example, a width of 400 with an X offset of 20 leaves 375 pixels.
			int size = m_bounds.Width - m_textOffset.X - _TEXT_END_OFFSET;

			foreach (string word in words)
			{
				//measure length of text
				float numPx = font.MeasureString(wrapped + word).Length();

				// If the first word is already too wide, a blank line comes first. A word wider
				// than the box still ends up alone on an overflowing line.
				if (numPx > size)
				{
					toReturn += wrapped + '\n';
					wrapped = "";
				}

				// Every word keeps a trailing space, so the measured width includes it and the
				// result ends with a space.
				wrapped += word + ' ';
			}

			return toReturn + wrapped;
		}

		/// <summary>
		/// Wraps the characters so that it fits in the text box.
		/// </summary>
		/// <param name="text">The text to wrap.</param>
		/// <param name="font">The font the text is displayed in.</param>
		/// <returns></returns>
		protected string WrapText(string text, SpriteFont font)
		{
			string wrapped = "";
			string toReturn = "";

			int textBoxSize = m_bounds.Width - m_textOffset.X - _TEXT_END_OFFSET;

			for (int i = 0; i < text.Length; i++)
			{
				//measure length of text
				float numPx = font.MeasureString(wrapped + text[i]).Length();

				// Wraps at any character, so words can be broken in half.
				if (numPx > textBoxSize)
				{
					toReturn += wrapped + '\n';
					wrapped = "";
				}

				wrapped += text[i];
			}

			return toReturn + wrapped;
		}

		/// <summary>
		/// Draws the text box.
		/// </summary>
		/// <param name="sp">The SpriteBatch used to draw the box</param>
		/// <param name="font">The font to display the text in</param>
		/// <param name="text">The text to display</param>
		/// <param name="texture">The background texture</param>
		/// <param name="backColour">The colour of the background</param>
		/// <param name="fontColour">The colour of the text</param>
		/// <param name="wrapWords">Set to true to wrap words</param>
		public virtual void Draw(SpriteBatch sp, SpriteFont font, string text, Texture2D texture, Color backColour, Color fontColour, bool wrapWords)
		{
			//draw bg texture
			if (texture != null)
			{
				// The texture is stretched over the whole bounds and tinted by backColour.
				sp.Draw(texture, m_bounds, backColour);
			}

			string wrappedText = "";

			//wrap text.
			if (wrapWords)
			{
				wrappedText = WrapWords(text, font);
			}
			else
			{
				wrappedText = WrapText(text, font);
			}

			// Height plays no part, so wrapped lines can continue below the box.
			sp.DrawString(font, wrappedText, new Vector2(m_bounds.X + m_textOffset.X, m_bounds.Y + m_textOffset.Y), fontColour);
		}
	}
}
