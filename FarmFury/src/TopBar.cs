/*
 * Draws one player's current money as a line of text.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace FarmFury
{
    class TopBar
    {
        Vector2 Position;
        int Owner;
        public TopBar(Vector2 position, int owner)
        {
            Position = position;
            Owner = owner;
        }

        public void Draw(SpriteBatch sp)
        {
            // The text is inset 5 pixels on each axis, and Money is read fresh on every draw.
            Vector2 textPosition = new Vector2(Position.X + 5, Position.Y + 5);
            sp.DrawString(TextureManager.UITexture.FontArial, "Ca$h: " + GameManager.GetPlayer((PlayerId)Owner).Money, textPosition, Color.White);
        }
    }
}
