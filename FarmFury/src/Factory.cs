/*
 * Base class for player buildings: stationary collision objects with a health bar, a level from 1
 * to 5 and a spawn timer. Each Update copies health into the bar, starts a persistent particle
 * fountain once health falls below three quarters of DefaultHealth, and advances the timer. When
 * the timer reaches SpawnTime and the owner is under the unit cap, Update calls the virtual
 * SpawnUnit. Subclasses override SpawnUnit, SetColour and SetCosts. Upgrade, RestoreHealth and
 * OnDeath all clear the particle effect.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using GameDataLib;

namespace FarmFury
{
    class Factory : CollisionObject
    {
        /// <summary>
        /// Applied to Scale on each Update; it grows by 0.125 per upgrade, from 1 to 1.5 at level
        /// 5.
        /// </summary>
        public float UnitScale = 1f;
        public float Timer;
        public float SpawnTime;
        public bool IsCreating;
        public int Level;
        public int BuildCost; 
        public int UpgradeCost;
        public int RepareCost;
        protected HealthBar healthB;
        PersistentParticleEffect effect;

        public Factory()
        {
            Timer = 0;
            SpawnTime = 0;
            Level = 1;
            IsCreating = false;
            this.StationaryFlag = true;
            this.identity = Identity.Factory;
            BuildCost = 0;
            UpgradeCost = 0;
            RepareCost = 0;
            // SetColour and SetCosts are virtual, so a subclass's overrides run here, before the
            // subclass constructor body; Level is set to 1 first because they index tables by
            // Level - 1.
            SetColour();
            SetCosts();
            effect = null;
        }

        public Factory(int owner, Texture2D tex, Vector2 pos, float radius)
            : base(owner, tex, pos, radius, true)
        {
            Timer = 0;
            SpawnTime = 0;
            Level = 1;
            IsCreating = false;
            this.identity = Identity.Factory;
            BuildCost = 0;
            UpgradeCost = 0;
            RepareCost = 0;
            SetColour();
            SetCosts();
            effect = null;
        }

        public Factory(int owner, Texture2D tex, Vector2 pos, float scale, float radius)
            : base(owner, tex, pos, scale, radius, true)
        {
            Timer = 0;
            SpawnTime = 0;
            Level = 1;
            IsCreating = false;
            this.identity = Identity.Factory;
            BuildCost = 0;
            UpgradeCost = 0;
            RepareCost = 0;
            SetColour();
            SetCosts();
            effect = null;
        }

        public override void Update(float time)
        {
            Scale = UnitScale;
            healthB.CurrentHealth = Health;
            healthB.Update(time);
            //effect has naot been created and the current health is less than 75%
            if ((effect == null) && (Health < DefaultHealth * 0.75f) )
            {
                // The fountain is created only once; because Upgrade and RestoreHealth clear the
                // effect, a later drop below 75% creates it again.
                GameManager.GetEffects().Mode = SpriteMode.SmallDot;
                effect = GameManager.GetEffects().CreatePersistant(PersistentEffects.ParticleFountain,
                    200, EffectManager.GoodExplosionColor, Position, 50, 2.0f, (float)-Math.PI * 0.5f, (float)Math.PI * 0.25f, 1.0f, 0.0f);
            }
            if (IsCreating)
            {
                Timer += time;
            }
            // Timer is not reset while the owner is at Player._MAX_UNIT_COUNT, so a unit spawns on
            // the first update after the count drops.
            if ((Timer >= SpawnTime) && GameManager.GetPlayer(Owner - 1).UnitCount < Player._MAX_UNIT_COUNT)//spawn Limitation
            {
                SpawnUnit();
                Timer = 0f;
            }

            base.Update(time);
        }

        public override void Draw(SpriteBatch sp)
        {
            sp.Draw(m_texture, Position, null, Colour, Rotation, Origin, Scale, SpriteEffects.None, 0.0f);
            if (healthB != null) healthB.Draw(sp);
        }

        public virtual void SpawnUnit()
        {
            Timer = 0f;
        }

        public virtual void Upgrade()
        {
            // Level stops at 5; upgrading at level 5 still refills health and clears the effect
            // but no longer grows UnitScale. SetCosts is not called here, so costs and spawn time
            // are not refreshed.
            Level += 1;
            if (Level > 5)
            {
                Level = 5;
            }
            else
            {
                UnitScale += 0.125f;
            }
            Health = DefaultHealth;
            if (effect != null) effect.toDestroy = true;
            effect = null;
            SetColour();
        }

        /// <summary>
        /// Refills to DefaultHealth and drops the damage fountain so it can start again at the next
        /// drop below 75%.
        /// </summary>
        public override void RestoreHealth()
        {
            Health = DefaultHealth;
            if (effect != null) effect.toDestroy = true;
            effect = null;
        }

        protected virtual void SetColour()
        {
            Colour = Color.White;
        }
        //Virtual function because building coses of factory inherited classes are different
        public virtual void SetCosts()
        {

        }

        public override void OnDeath()
        {
            // A decoy's or tower's bar was also handed to UIManager, which drops dead bars.
            healthB.IsDead = true;
            healthB = null;
            if (effect != null) effect.toDestroy = true;
            effect = null;
            SoundManager.PlaySE(SEType.FactoryExplosion, false);

            CollisionManager.GetInstance().RemoveColidee(this);
            GameManager.GetEffects().Mode = SpriteMode.LargeDot;
            GameManager.GetEffects().CreateOneShot(OneShotEffects.FireWork,
                150, EffectManager.GoodExplosionColor, Position, 100.0f, 2.0f, 0, MathHelper.TwoPi, 1f);
            base.OnDeath();
        }
    }
}
