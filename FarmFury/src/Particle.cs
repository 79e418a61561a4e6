using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace FarmFury
{
    /// <summary>
    /// A flat particle that flies in a straight line, fades out over its life and shrinks. It is dead
    /// once Life reaches zero and is not drawn until it is spawned again.
    /// </summary>
    class Particle
    {
        public Vector2 Position;
        /// <summary>
        /// In pixels per second.
        /// </summary>
        public Vector2 Velocity;
        public float Scale;
        /// <summary>
        /// Seconds left to live.
        /// </summary>
        public float Life;
        /// <summary>
        /// The life it was spawned with, which the fade is measured against.
        /// </summary>
        public float MaxLife;

        /// <summary>
        /// Sends the particle from pos at a heading of direction ± angleRange / 2 (radians, 0 = +X,
        /// -PI/2 = up) with 0.75 to 1.25 times speed.
        /// </summary>
        public virtual void Spawn(Random rand, Vector2 pos, float direction, float angleRange, float speed, float life, float scale)
        {
            float heading = direction + ((float)rand.NextDouble() - 0.5f) * angleRange;
            Velocity = new Vector2((float)Math.Cos(heading), (float)Math.Sin(heading)) * speed * (0.75f + 0.5f * (float)rand.NextDouble());
            Position = pos;
            Life = MaxLife = life;
            Scale = scale;
        }

        /// <summary>
        /// Moves by the velocity and shrinks by shrink scale units a second, down to zero.
        /// </summary>
        public virtual void Update(float time, float shrink)
        {
            Life -= time;
            Position += Velocity * time;
            Scale = Math.Max(0, Scale - shrink * time);
        }

        protected virtual float DrawScale
        {
            get { return Scale; }
        }

        /// <summary>
        /// Draws into a batch the caller has begun, tinted by color, faded by the life left and
        /// turned along the velocity, so spark textures point the way they fly.
        /// </summary>
        public void Draw(SpriteBatch batch, Texture2D tex, Color color)
        {
            if (Life <= 0) return;
            batch.Draw(tex, Position, null, color * (Life / MaxLife), (float)Math.Atan2(Velocity.Y, Velocity.X),
                new Vector2(tex.Width, tex.Height) * 0.5f, DrawScale, SpriteEffects.None, 0);
        }
    }
}
