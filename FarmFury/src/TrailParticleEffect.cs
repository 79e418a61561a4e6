/*
 * Particle emitter that either follows a GameObject or drifts by a fixed velocity. When following,
 * it sits at an offset rotated by the object's rotation. Update counts down life and flags
 * destruction, then spawns particles through the base class. It then moves the emitter and ages
 * every particle in UpdateParticles, storing the returned movement in positionChange.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace FarmFury
{
    internal class TrailParticleEffect : PersistentParticleEffect
    {
        #region Fields

        /// <summary>
        /// Added to the emitter location once per update, not scaled by time. It stays zero when
        /// the effect is built with the following constructor.
        /// </summary>
        public Vector2 velocity;

        #endregion //Fields

        #region Public Methods

        public TrailParticleEffect(Texture2D texture, int amount,
            Color color, Vector2 location,
            float partScale, float speed, float duration,
            SpriteBatch sBatch, Random random, float direction, float angleRange,
            PersistentEffects type, float life, Vector2 velocity)
            : base(texture, amount, color, location, partScale, speed, duration, sBatch, random, direction, angleRange, type, life)
        {
            this.velocity = velocity;
        }

        public TrailParticleEffect(GameObject focus, Texture2D texture, int amount, Color color,
            Vector2 offset, float partScale, float speed, float duration, SpriteBatch sBatch,
            Random random, float direction, float angleRange, PersistentEffects type, float life)
            : base(focus, texture, amount, color, offset, partScale, speed, duration, sBatch, random, direction, angleRange, type, life)
        {
        }

        public override void Update(float time)
        {
            life -= time;
            // Destruction is only flagged while life is between 0 and -50. An effect whose life
            // starts well below -50, e.g. -100, only falls further and is never flagged here.
            if (life < 0 && life > -50)
            {
                toDestroy = true;
            }

            // A followed object that has gone null ends the effect before any spawning or particle
            // update.
            if (following && gObj == null)
            {
                toDestroy = true;
                return;
            }

            SpawnAndRebirth();


            positionChange = UpdateParticles(time);
        }

        #endregion //Public Methods

        #region Private Methods

        protected override Vector2 UpdateParticles(float time)
        {
            Vector2 diffPosition = new Vector2();

            if (following)
            {
                finalDirection = gObj.Rotation + direction;

                Vector2 rotatedPosition = new Vector2();

                diffPosition = gObj.Position - oldPosition;

                this.effectLocation += diffPosition;

                float sin = (float)Math.Sin(gObj.Rotation);
                float cos = (float)Math.Cos(gObj.Rotation);

                // Rotates the offset by the object's rotation. For example, offset (10,0) at
                // rotation π/2 gives (0,10).
                rotatedPosition.X = offset.X * cos - offset.Y * sin;
                rotatedPosition.Y = offset.Y * cos + offset.X * sin;

                this.effectLocation = rotatedPosition + gObj.Position;

                for (int i = 0; i < parts3D.Count; ++i)
                {
                    parts3D[i].Update(time, partShrinkFactor);
                }
                for (int i = 0; i < parts.Count; ++i)
                {
                    parts[i].Update(time, partShrinkFactor);
                }
            }
            else
            {
                this.effectLocation += velocity;
                for (int i = 0; i < parts3D.Count; ++i)
                {
                    parts3D[i].Update(time, partShrinkFactor);
                }
                for (int i = 0; i < parts.Count; ++i)
                {
                    parts[i].Update(time, partShrinkFactor);
                }
            }
            if (following)
            {
                // Kept so that next frame's diffPosition is the object's movement since this
                // frame. The non-following path always returns a zero vector.
                this.oldPosition = gObj.Position;
                this.oldDirection = finalDirection;
            }

            return diffPosition;
        }

        #endregion //Private Methods
    }
}
