/*
 * A player's office building, which takes damage when enemy cows or mice run into it. Each such
 * unit is flagged to explode and dies, and its explosion damage is taken from the office's health.
 * If the owner is human and the game is not AI against AI, the controller rumbles. Below half its
 * starting life the office starts a smoke fountain, and once it is dead each update spawns
 * fountains. OnDeath removes the health bar, plays a sound and fires a firework effect.
 * RestoreHealth heals the office up to its starting life.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using GameDataLib;
using XnLib;

namespace FarmFury
{
    class Office : CollisionObject
    {
        //Fields
        private HealthBar healthB;
        /// <summary>
        /// Stays null until health first drops below half.
        /// </summary>
        PersistentParticleEffect effect;

        //Constructor
        public Office(Vector2 position, Texture2D tex, int owner)
            : base(owner, tex, position, TextureManager.GetTexRadius(tex, true), true)
        {
            effect = null;
            Health = GameData.GetInstance().OfficeLife;
            DefaultHealth = Health;

            // The bar sits 10 pixels above the top of the texture and spans its width.
            Vector2 pos = new Vector2(Position.X - (tex.Width * 0.5f), Position.Y - (tex.Height * 0.5f) - 10);
            healthB = new HealthBar(pos, TextureManager.UITexture.HealthBar, Owner, Health, tex.Width);
            identity = Identity.Office;
        }

        //Overridden Methods
        public override void OnCollision(CollisionObject obj, Identity id)
        {
            // Collisions with friendly units do no damage and go straight to the base handler.
            if (obj.Owner == Owner)
            {
                base.OnCollision(obj, id);
                return;
            }

            if (id == Identity.Cow || id == Identity.Mouse)
            {
                // The cast relies on cows and mice being Units.
                Health -= ((Unit)obj).ExplodeDmg;
                ((Unit)obj).Explode = true;
                // Killing the unit on contact means each attacker damages the office only once.
                obj.IsDead = true;
                if (Health <= 0)
                {
                    IsDead = true;

                    if (GameManager.GameMode != GameMode.AIs)
                    {
                        // Owner - 1 turns the 1-based owner into the player index GetPlayer takes
                        // here.
                        Player owner = GameManager.GetPlayer(Owner - 1);
                        if (!owner.IsAI)
                            XnInput.SetVibration(owner.Controller, 0.75f, 0.75f, 1.0f);
                    }
                }
                else if (GameManager.GameMode != GameMode.AIs)
                {
                    Player owner = GameManager.GetPlayer(Owner - 1);
                    if (!owner.IsAI)
                        XnInput.SetVibration(owner.Controller, 0.2f, 0.2f, 0.25f);
                }
            }
            // The base handler also runs for hostile collisions, after the damage step.
            base.OnCollision(obj, id);
        }

        public override void Draw(SpriteBatch sp)
        {
            base.Draw(sp);
            if (healthB != null)
                healthB.Draw(sp);
        }

        public override void Update(float time)
        {
            if (!IsDead)
            {
                // The bar is synced each frame, so it shows damage and heals.
                healthB.CurrentHealth = Health;
                healthB.Update(time);
                // The null check starts the fountain only once. For example, with OfficeLife 100
                // it starts when health falls below 50, and it is not removed if health is
                // restored.
                if (effect == null && Health < GameData.GetInstance().OfficeLife * 0.5f)
                {
                    GameManager.GetEffects().Mode = SpriteMode.SmallDot;
                    effect = GameManager.GetEffects().CreatePersistant(PersistentEffects.ParticleFountain, 200, EffectManager.GoodExplosionColor,
                                                 Position, 50, 2, -MathHelper.PiOver2, MathHelper.PiOver4, 1.0f, 0.0f);
                }
                base.Update(time);
            }
            else
            {
                // Three fountains are created: one at Position, one shifted up and left by half
                // the origin, and one shifted down-left with 6 extra pixels down. The field ends
                // up holding the last one.
                effect = GameManager.GetEffects().CreatePersistant(PersistentEffects.ParticleFountain, 180, EffectManager.GoodExplosionColor,
                                             Position, 50, 4, -MathHelper.PiOver2, MathHelper.PiOver4, 1.1f, 0.0f);
                Vector2 offset = Origin * 0.5f; 
                effect = GameManager.GetEffects().CreatePersistant(PersistentEffects.ParticleFountain, 200, EffectManager.GoodExplosionColor,
                                             Position - offset, 50, 2, -MathHelper.PiOver2, MathHelper.PiOver4, 1.05f, 0.0f);
                effect = GameManager.GetEffects().CreatePersistant(PersistentEffects.ParticleFountain, 200, EffectManager.GoodExplosionColor,
                                             Position + new Vector2(-offset.X, offset.Y + 6), 50, 2, -MathHelper.PiOver2, MathHelper.PiOver4, 1.05f, 0.0f);
            }

        }

        public override void OnDeath()
        {
            // The bar is flagged dead and dropped, and the null check in Draw covers any draws
            // after this.
            healthB.IsDead = true;
            healthB = null;

            SoundManager.PlaySE(SEType.OfficeExplosion, false);

            GameManager.GetEffects().Mode = SpriteMode.SmallDot;
            GameManager.GetEffects().CreateOneShot(OneShotEffects.FireWork3D, 100, EffectManager.GoodExplosionColor,
                                         Position, 100, 4, 0, MathHelper.TwoPi, 4.0f);
            base.OnDeath();
        }

        public override void  RestoreHealth()
        {
            Health += GameData.GetInstance().HealAmount;
            // The heal is capped at DefaultHealth. For example, with DefaultHealth 100, Health 95
            // and HealAmount 10, the result is 100.
            Health = Math.Min(DefaultHealth, Health);
        }
    }
}
