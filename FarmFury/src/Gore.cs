/*
 * A chunk of gore that flies off in a random direction at a random speed and spin, slows down each
 * update, bounces off the edges of the play area, and marks itself dead once its life runs out. A
 * piece is made live either by the full constructor or by Setup, which revives one built dead by
 * the default constructor. Each live piece drags a red particle trail that follows it, and OnDeath
 * flags that trail for destruction. While the shared IsAI flag is set, the piece reports its
 * position to GameManager.Grid on every update and leaves the grid on death.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;

namespace FarmFury
{
    class Gore : GameObject
    {
        public const int MAX_GORE_AMOUNT = 160;
        
        /// <summary>
        /// Shared by every piece, so it turns grid tracking on or off for all of them at once.
        /// </summary>
        public static bool IsAI;

        static float SPEED = 300;
        /// <summary>
        /// Spin range: (rand - 0.5) * 3 gives a spin in [-1.5, 1.5) that is added to Rotation on
        /// each update.
        /// </summary>
        static float ROT_SPEED = 3;

        /// <summary>
        /// Spin added once per Update call and not scaled by time, so the spin rate follows the
        /// frame rate.
        /// </summary>
        private float vRotation;
        public Vector2 Velocity;
        /// <summary>
        /// Counts down by the time passed to Update, and the piece dies once it goes below zero.
        /// </summary>
        public float life = 10;
        /// <summary>
        /// (-1, -1) means the piece is not on the grid yet. The value Grid.Submit returns is passed
        /// back in on the next call.
        /// </summary>
        public Point GridIndex;

        PersistentParticleEffect effect;
       
        public Gore() : base()
        {
            // An inert piece for reuse, which stays dead until Setup brings it back.
            IsDead = true;
        }

        public Gore(Vector2 position, Texture2D tex, int owner) : base(owner, tex, position)
        {
            GridIndex = new Point(-1, -1);
            vRotation = (((float)Game1.rand.NextDouble() - 0.5f) * ROT_SPEED);
            // The speed is drawn from [0, 300) and applied along the direction from
            // RandUnitVector2.
            Velocity = RandUnitVector2() * (SPEED * (float)Game1.rand.NextDouble());
            
            // The sprite comes from GoreBits entries 0 to 4, since Next(5) returns 0 to 4. The tex
            // argument is not used for it.
            m_texture = TextureManager.GoreBits[Game1.rand.Next(5)];
            // Centring the origin makes the piece spin about its middle.
            Origin.X = m_texture.Width * 0.5f;
            Origin.Y = m_texture.Height * 0.5f;
            Scale = 0.6f;

            // The mode is set on the shared effect manager before the trail is created, so the new
            // trail is drawn as that sprite type.
            GameManager.GetEffects().Mode = SpriteMode.noGradientDot;
            effect = GameManager.GetEffects().CreateFollowerTrail(PersistentEffects.ParticleFountain, 8, 
                                                                  this, Color.Red, Vector2.Zero, 30, 1.0f, 0.0f, MathHelper.TwoPi, 0.4f, 0);
        }

        public void Setup(Vector2 pos, Texture2D tex, int owner)
        {
            // A revived piece still holds the negative life it died with, so life is reset first.
            life = 10.0f;                              
            
            Position = pos;
            Scale = 1;
            
            Owner = owner;
            IsDead = false;
            Colour = Color.White;
            Rotation = 0;

            GridIndex = new Point(-1, -1);
            // Passing (-1, -1) makes this a first placement on the grid rather than a move.
            if (IsAI) GridIndex = GameManager.Grid.Submit(Position, GridIndex);

            vRotation = (((float)Game1.rand.NextDouble() - 0.5f) * ROT_SPEED);
            Velocity = RandUnitVector2() * (SPEED * (float)Game1.rand.NextDouble());
            
            m_texture = TextureManager.GoreBits[Game1.rand.Next(5)];
            Origin.X = m_texture.Width * 0.5f;
            Origin.Y = m_texture.Height * 0.5f;
            Scale = 0.6f;
            
            GameManager.GetEffects().Mode = SpriteMode.noGradientDot;
            effect = GameManager.GetEffects().CreateFollowerTrail(PersistentEffects.ParticleFountain, 6, 
                                                                  this, Color.Red, Vector2.Zero, 30, 1.0f, 0.0f, MathHelper.TwoPi, 0.45f, 0);
        }

        public override void Update(float time)
        {
            // Damping is applied per call, not per time. For example, after 50 updates the speed
            // is 0.98^50, which is about 0.36 of the launch speed.
            life -= time;
            
            Rotation += vRotation;
            vRotation *= 0.99f;
            Position += Velocity * time;
            Velocity *= 0.98f;

            // The bounce runs before the grid submit, so the grid always gets the clamped
            // position.
            ScreenBounce();
            
            if (IsAI) GridIndex = GameManager.Grid.Submit(Position, GridIndex);
            
            base.Update(time);
            
            // The piece still moves on the update in which its life runs out.
            if (life < 0) 
                IsDead = true;
        }

        public override void OnDeath()
        {
            // The trail is flagged and its reference dropped, so this piece no longer touches it.
            effect.toDestroy = true;
            effect = null;
            
            // The last index from Submit tells the grid which cell to clear.
            if (IsAI) GameManager.Grid.RemoveGore(GridIndex);
            
            base.OnDeath();
        }

        private void ScreenBounce()
        {
            // The left and right limits are inset by the side bar width and the top limit by the
            // bar height. The bottom limit has no inset.
            int left = GameManager.GameBounds.X + TextureManager.UITexture.SideBar.Width;
            if (Position.X < left)
            {
                Position.X = left;
                // Clamping before reflecting keeps a fast piece from ending up past the edge.
                Velocity.X *= -1;
            }

            int right = GameManager.GameBounds.Right - TextureManager.UITexture.SideBar.Width;
            if (Position.X > right)
            {
                Position.X = right;
                Velocity.X *= -1;
            }

            if (Position.Y > GameManager.GameBounds.Bottom)
            {
                Position.Y = GameManager.GameBounds.Bottom;
                Velocity.Y *= -1;
            }

            int top = GameManager.GameBounds.Y + TextureManager.UITexture.Bar.Height;
            if (Position.Y < top)
            {
                Position.Y = top;
                Velocity.Y *= -1;
            }
        }

    }
}
