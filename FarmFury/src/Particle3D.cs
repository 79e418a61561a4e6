using System;
using Microsoft.Xna.Framework;

namespace FarmFury
{
    /// <summary>
    /// A particle that also moves in depth. It is drawn scaled by FocalLength / (FocalLength + Z),
    /// so it grows as it comes toward the viewer (Z below 0) and shrinks as it goes away.
    /// </summary>
    class Particle3D : Particle
    {
        public float Z;
        public float ZVelocity;

        /// <summary>
        /// Also starts at depth 0 with a depth speed of up to a quarter of speed either way, which
        /// keeps Z well above -FocalLength for the speeds and lives the game uses.
        /// </summary>
        public override void Spawn(Random rand, Vector2 pos, float direction, float angleRange, float speed, float life, float scale)
        {
            base.Spawn(rand, pos, direction, angleRange, speed, life, scale);
            Z = 0;
            ZVelocity = ((float)rand.NextDouble() - 0.5f) * speed * 0.5f;
        }

        public override void Update(float time, float shrink)
        {
            base.Update(time, shrink);
            Z += ZVelocity * time;
        }

        protected override float DrawScale
        {
            get { return Scale * EffectManager.FocalLength / (EffectManager.FocalLength + Z); }
        }
    }
}
