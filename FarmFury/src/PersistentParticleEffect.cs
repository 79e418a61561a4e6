using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace FarmFury
{
    /// <summary>
    /// A fountain that keeps re-emitting its particles from effectLocation, standing still or
    /// following a game object, until toDestroy is set or a positive life runs out.
    /// </summary>
    internal class PersistentParticleEffect
    {
        #region Fields

        /// <summary>
        /// Set to have EffectManager drop the effect on its next update.
        /// </summary>
        public bool toDestroy;

        /// <summary>
        /// Seconds left. A life of 0 or less given to a constructor means "until destroyed" and is
        /// stored as -100, below the -50 under which TrailParticleEffect also keeps the effect.
        /// </summary>
        protected float life;
        protected bool following;
        protected GameObject gObj;
        protected Vector2 effectLocation;
        protected Vector2 offset;
        protected Vector2 oldPosition;
        /// <summary>
        /// How far the followed object moved during the last update.
        /// </summary>
        protected Vector2 positionChange;
        protected float direction;
        /// <summary>
        /// The heading particles are emitted at: direction, plus the object's rotation when following.
        /// </summary>
        protected float finalDirection;
        protected float oldDirection;
        /// <summary>
        /// Scale units a particle loses per second.
        /// </summary>
        protected float partShrinkFactor;
        protected List<Particle> parts;
        /// <summary>
        /// Particles that move in depth; ParticleFountain, the only type, emits none.
        /// </summary>
        protected List<Particle3D> parts3D;

        Texture2D texture;
        Color color;
        SpriteBatch batch;
        Random rand;
        float partScale;
        float speed;
        float duration;
        float angleRange;

        #endregion //Fields

        #region Public Methods

        /// <summary>
        /// Keeps amount particles of duration seconds each going, emitted at about speed pixels per
        /// second within angleRange / 2 radians of direction (0 = +X, -PI/2 = up).
        /// </summary>
        public PersistentParticleEffect(Texture2D texture, int amount, Color color, Vector2 location,
            float partScale, float speed, float duration, SpriteBatch sBatch, Random random,
            float direction, float angleRange, PersistentEffects type, float life)
        {
            this.texture = texture;
            this.color = color;
            batch = sBatch;
            rand = random;
            this.partScale = partScale;
            this.speed = speed;
            this.duration = duration;
            this.direction = finalDirection = oldDirection = direction;
            this.angleRange = angleRange;
            this.life = life <= 0 ? -100 : life;
            effectLocation = location;
            // Particles shrink to half their size over their life.
            partShrinkFactor = partScale * 0.5f / duration;

            parts = new List<Particle>(amount);
            parts3D = new List<Particle3D>();
            for (int i = 0; i < amount; ++i)
            {
                // Each starts invisible (scale 0) for a random part of one life, so the fountain
                // emits at a steady rate instead of in one burst.
                float wait = (float)random.NextDouble() * duration;
                parts.Add(new Particle { Life = wait, MaxLife = wait });
            }
        }

        /// <summary>
        /// Emits from the focus' position plus offset and turns the heading with its rotation.
        /// </summary>
        public PersistentParticleEffect(GameObject focus, Texture2D texture, int amount, Color color,
            Vector2 offset, float partScale, float speed, float duration, SpriteBatch sBatch,
            Random random, float direction, float angleRange, PersistentEffects type, float life)
            : this(texture, amount, color, focus.Position + offset, partScale, speed, duration, sBatch, random, direction, angleRange, type, life)
        {
            following = true;
            gObj = focus;
            this.offset = offset;
            oldPosition = focus.Position;
            finalDirection = oldDirection = focus.Rotation + direction;
        }

        public virtual void Update(float time)
        {
            if (life > 0)
            {
                life -= time;
                if (life <= 0)
                {
                    toDestroy = true;
                }
            }
            SpawnAndRebirth();
            positionChange = UpdateParticles(time);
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
            for (int i = 0; i < parts3D.Count; ++i)
            {
                parts3D[i].Draw(batch, texture, color);
            }
        }

        #endregion //Public Methods

        #region Private Methods

        /// <summary>
        /// Re-emits every dead particle at effectLocation along finalDirection.
        /// </summary>
        protected void SpawnAndRebirth()
        {
            for (int i = 0; i < parts.Count; ++i)
            {
                if (parts[i].Life <= 0)
                {
                    parts[i].Spawn(rand, effectLocation, finalDirection, angleRange, speed, duration, partScale);
                }
            }
        }

        /// <summary>
        /// Moves the emitter with the followed object, moves the particles (they stay in world
        /// space) and returns how far the object moved since the last call.
        /// </summary>
        protected virtual Vector2 UpdateParticles(float time)
        {
            Vector2 diffPosition = new Vector2();
            if (following)
            {
                diffPosition = gObj.Position - oldPosition;
                effectLocation = gObj.Position + offset;
                finalDirection = gObj.Rotation + direction;
                oldPosition = gObj.Position;
                oldDirection = finalDirection;
            }
            for (int i = 0; i < parts.Count; ++i)
            {
                parts[i].Update(time, partShrinkFactor);
            }
            for (int i = 0; i < parts3D.Count; ++i)
            {
                parts3D[i].Update(time, partShrinkFactor);
            }
            return diffPosition;
        }

        #endregion //Private Methods
    }
}
