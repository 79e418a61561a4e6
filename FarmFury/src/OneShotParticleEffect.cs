using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace FarmFury
{
    /// <summary>
    /// A burst: every particle is spawned at once at the location and lives duration seconds.
    /// FireWork spawns flat particles, FireWork3D particles that also move in depth.
    /// </summary>
    class OneShotParticleEffect
    {
        #region Fields

        /// <summary>
        /// Seconds left; EffectManager removes the effect once this is below zero.
        /// </summary>
        public float effectDuration;

        List<Particle> parts;
        Texture2D texture;
        Color color;
        SpriteBatch batch;
        float shrinkFactor;

        #endregion //Fields

        #region Public Methods

        /// <summary>
        /// Speed is in pixels per second; direction and angleRange are in radians (0 = +X,
        /// -PI/2 = up), each particle heading within angleRange / 2 of direction.
        /// </summary>
        public OneShotParticleEffect(Texture2D texture, int amount, Color color, Vector2 location,
            float particleScale, float speed, float duration, SpriteBatch sBatch, Random random,
            float direction, float angleRange, OneShotEffects type)
        {
            this.texture = texture;
            this.color = color;
            batch = sBatch;
            effectDuration = duration;
            // Particles shrink to half their size over the effect's life.
            shrinkFactor = particleScale * 0.5f / duration;

            parts = new List<Particle>(amount);
            for (int i = 0; i < amount; ++i)
            {
                Particle p = type == OneShotEffects.FireWork3D ? new Particle3D() : new Particle();
                p.Spawn(random, location, direction, angleRange, speed, duration, particleScale);
                parts.Add(p);
            }
        }

        public void Update(float time)
        {
            effectDuration -= time;
            for (int i = 0; i < parts.Count; ++i)
            {
                parts[i].Update(time, shrinkFactor);
            }
        }

        /// <summary>
        /// Draws into the stored batch, which the caller has already begun.
        /// </summary>
        public void Draw()
        {
            for (int i = 0; i < parts.Count; ++i)
            {
                parts[i].Draw(batch, texture, color);
            }
        }

        #endregion //Public Methods
    }
}
