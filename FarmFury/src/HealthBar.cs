/*
 * Draws a thin green bar whose width shrinks with current health relative to the starting health.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace FarmFury
{
    class HealthBar : UIElement
    {
        float startHealth;
        public float CurrentHealth;
        float width;
        Rectangle size;
        public HealthBar(Vector2 position, Texture2D tex, int owner, float health, float width) 
            : base(position, owner, tex)
        {
            this.width = width;
            startHealth = health;
            CurrentHealth = health;
        }

        public override void Draw(SpriteBatch sp)
        {
            size.X = (int)Position.X;
            size.Y = (int)Position.Y;
            size.Height = 5;
            // Width scales with the health fraction: 50 of 100 health over a 40-pixel bar draws 20
            // pixels, truncated to int.
            size.Width = (int)((CurrentHealth / startHealth) * width);
            sp.Draw(m_texture, size, null, Color.Green, 0.0f, Vector2.Zero, SpriteEffects.None, 0.1f);
        }
    }
}
