/*
 * Gives a drawable object a rectangle for hit tests against a point or another rectangle, fixed at
 * construction from the given position and texture size. It records the other side's number and
 * draws from the top-left corner, because the origin is reset to zero.
 */
using XnLib;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace FarmFury
{
    class UIElement : GameObject
    {
        /// <summary>
        /// our clickable space
        /// </summary>
        protected Rectangle space;

        /// <summary>
        /// 2 for owner 1, and 1 for any other owner.
        /// </summary>
        protected int OtherPlayer;

        public UIElement(Vector2 position, int owner, Texture2D tex)
            : base(owner, tex, position)
        {
            Origin = Vector2.Zero;
            // tex must be non-null here, since its size is read.
            space = new Rectangle((int)position.X, (int)position.Y, tex.Width, tex.Height);

            if(owner == 1)
                OtherPlayer = 2;
            else
                OtherPlayer = 1;
        }

        public Rectangle Space { get { return space; } }

        /// <summary>
        /// Coordinates are truncated to ints, and Rectangle.Contains includes the left and top
        /// edges but not the right and bottom. For space (10, 10, 20, 20), x = 29.9 hits and x = 30
        /// misses.
        /// </summary>
        public bool CheckCollide(Vector2 mouse)
        {
            if(space.Contains((int)mouse.X, (int)mouse.Y))
                return true;

            return false;
        }

        public bool CheckCollide(Rectangle bounds)
        {
            return space.Intersects(bounds);
        }
    }
}
