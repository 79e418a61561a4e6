/*
 * Every constructor and method has an empty body, so writing, toggling, saving or drawing changes
 * nothing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XnLib;

public class XnLog
{
	public XnLog() { }

	public XnLog(GraphicsDevice graphics, Rectangle bounds, int linesToShow) { }

	public void Write(string log) { }

	public void SwitchActive() { }

	public void SaveLog() { }

	public void Draw(SpriteBatch sp, SpriteFont font) { }
}
