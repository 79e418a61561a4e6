/*
 * Base class for drawable objects. It holds position, origin, scale, tint, rotation, owner number
 * and the dead and draw flags, and draws its texture with them. The textured constructors centre
 * the origin on the texture, so rotation and scale act about its middle; the empty constructor
 * leaves the origin at zero with no texture. Update and OnDeath do nothing here, and two static
 * helpers return random and rotated vectors.
 */
using System;
using XnLib;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace FarmFury
{
    class GameObject
    {
        public Vector2 Position;
        public Vector2 Origin;
        public float Scale;
        public Color Colour;
        protected Texture2D m_texture;
        public float Rotation;
        /// <summary>
        /// Player number; the cursor code treats 1 and 2 as the two sides.
        /// </summary>
        public int Owner;
        /// <summary>
        /// Either IsDead or a false IsDraw stops Draw.
        /// </summary>
        public bool IsDead;
        public bool IsDraw;

        public GameObject()
        {
            this.Position = new Vector2();

            this.Scale = 1.0f;
            this.m_texture = null;

            this.Owner = 0;
            this.IsDead = false;
            this.IsDraw = true;
            Rotation = 0.0f;
            Origin = new Vector2();
            Colour = Color.White;
        }

        public GameObject(int owner, Texture2D tex, Vector2 pos)
        {
            this.Position = pos;

            this.Scale = 1.0f;
            this.m_texture = tex;

            this.Owner = owner;
            this.IsDead = false;
            this.IsDraw = true;
            Colour = Color.White;
            Rotation = 0.0f;
            Origin = new Vector2();
            
            // A null texture leaves the origin at zero.
            if (tex != null)
            {
                this.Origin.X = tex.Width * 0.5f;
                this.Origin.Y = tex.Height * 0.5f;
            }
        }

        public GameObject(int owner, Texture2D tex, Vector2 pos, float scale)
        {
            this.Position = pos;

            this.Scale = scale;
            this.m_texture = tex;

            this.Owner = owner;
            this.IsDead = false;
            this.IsDraw = true;
            Colour = Color.White;
            Rotation = 0.0f;
            Origin = new Vector2();

            if (tex != null)
            {
                this.Origin.X = tex.Width * 0.5f;
                this.Origin.Y = tex.Height * 0.5f;
            }
        }

        public virtual void Update(float time)
        {
        }

        public virtual void OnDeath()
        {
        }

        public virtual void Draw(SpriteBatch sp)
        {
            if (!this.IsDead && IsDraw)
            {
                sp.Draw(this.m_texture,
                    this.Position,
                    null,
                    Colour,
                    Rotation,
                    Origin,
                    this.Scale,
                    SpriteEffects.None,
                    0.0f
                    );
            }
        }

        /// <summary>
        /// Creates a random unit Vector2
        /// </summary>
        public static Vector2 RandUnitVector2()
        {
            // Each component is (NextDouble() - 0.5) * 2, so 0.75 gives 0.5 and 0.0 gives -1;
            // normalizing then scales the pair to length 1.
            Vector2 dir = new Vector2();
            dir.X = (float)(Game1.rand.NextDouble() - 0.5) * 2;
            dir.Y = (float)(Game1.rand.NextDouble() - 0.5) * 2;
            dir.Normalize();
            return dir;
        }

        /// <summary>
        /// Rotates a Vector2 around 0,0
        /// </summary>
        /// <param name="vec">Vector to be rotated</param>
        /// <param name="rotation">rotation in radians</param>
        public static Vector2 RotateAround(Vector2 vec, float rotation)
        {
            // Rotates by -rotation in standard axes and keeps the length: (1, 0) with rotation π/2
            // gives (0, -1).
            Vector2 result = new Vector2();
            float cos = (float)Math.Cos(rotation);
            float sin = (float)Math.Sin(rotation);
            result.X = vec.X * cos + vec.Y * sin;
            result.Y = vec.Y * cos - vec.X * sin;
            return result;
        }
    }
}
