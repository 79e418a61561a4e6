/*
 * A temporary, invisible damage zone: it has no texture and an empty Draw, so only the particle
 * fountain created on its first Update shows it. Once the accumulated time reaches FireWallTime
 * from GameData, Update marks it dead, and OnDeath removes the fountain and the collider.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using GameDataLib;

namespace FarmFury
{
    class FireWall : CollisionObject
    {
        PersistentParticleEffect effect;
        float m_timer;
        float m_lifeSpan = 10.0f;
        float m_power;
        
        public FireWall(int owner, Vector2 pos, float scale, float radius)
            : base(owner, null, pos, scale, radius, true)
        {
            effect = null;
            identity = Identity.FireWall;
            GameData gd = GameData.GetInstance();
            
            m_lifeSpan = gd.FireWallTime;
            m_power = gd.FireWallPower;
        }

        public override void Update(float time)
        {
            m_timer += time;
            if (m_timer >= m_lifeSpan)
            {
                IsDead = true;
                return;
            }

            if (effect == null)
            {
                GameManager.GetEffects().Mode = SpriteMode.SmallDot;
                effect = GameManager.GetEffects().CreatePersistant(PersistentEffects.ParticleFountain,
                    200, EffectManager.GoodExplosionColor, Position, 50, 2.0f, (float)-Math.PI * 0.5f, (float)Math.PI * 0.25f, 4.0f, 0.0f);
            }
        }
        /// <summary>
        /// Empty, so heals leave the wall unchanged.
        /// </summary>
        public override void RestoreHealth() { }

        public override void OnCollision(CollisionObject obj, Identity id)
        {
            if (obj.Owner != Owner)
            {
                // Damage is FireWallPower divided by the target's Shield and is applied on each
                // collision callback, so a target that stays inside keeps losing health.
                obj.Health -= m_power/obj.Shield;
            }

            // The death check runs for objects of either owner, and a killed object is also taken
            // off the search grid.
            if (obj.Health < 0)
            {
                obj.IsDead = true;
                GameManager.Search.RemoveObject(obj);
            }
        }

        public override void OnDeath()
        {
            if (effect != null)
            {
                effect.toDestroy = true;
            }
            effect = null;
            CollisionManager.GetInstance().RemoveColidee(this);
            base.OnDeath();
        }

        public override void Draw(SpriteBatch sp)
        {
           
        }
    }
}
