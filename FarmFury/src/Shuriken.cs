/*
 * A spinning projectile that a tower fires at enemy units. Update replaces the Unit movement: the
 * shuriken moves straight along its direction, dies on leaving the play area, submits itself to
 * the collision grid and spins. Hitting an enemy cow or mouse runs combat and kills it. OnDeath
 * shows a crimson burst, plays a sound and takes the shuriken out of the collider set and its
 * side's list.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using GameDataLib;

namespace FarmFury
{
    class Shuriken : Unit
    {
        private float m_rotationSpeed;
        public Shuriken(int owner, Texture2D tex, Vector2 pos, Vector2 direction, float rotationSpeed, float radius)
            : base(owner, tex, pos, 1, radius, GameData.GetInstance().UnitSearchRadius, 1)
        {
            GameData data = GameData.GetInstance();
            Repel = 0.0f;
            Strength = data.ShurikenPower;
            Shield = 0.0f;
            SpeedLimit = 0.0f;
            Friction = 0.98f;

            // Velocity holds a unit direction, and Speed sets the distance. For example, direction
            // (1, 0) with Speed 400 and time 0.016 moves 6.4 pixels per update.
            Velocity = direction;
            Target = Vector2.Zero;
            // A shuriken leaves no gore.
            GoreCount = 0;
            identity = Identity.Shuriken;
            m_rotationSpeed = rotationSpeed;
            Speed = data.ShurikenSpeed;
        }

        public override void Update(float time)
        {
            // The previous position and velocity are saved before the move.
            prevPos = Position; prevVel = Velocity;
            // Position moves by Velocity * Speed * time.
            Position += Velocity * Speed * time;
            // The bounds check runs before the grid submit, but a shuriken marked dead is still
            // submitted for this update.
            RestrictToScreen();

            //Submit to Collision Grid
            Index = CollisionManager.GetInstance().SubmitToGrid(this);
            //Spin
            Rotation += time * m_rotationSpeed;
        }

        /// <summary>
        /// Unlike a bounce, leaving any edge ends the shuriken. The edges are inset by the side bar
        /// width on the left and right and by the bar height at the top.
        /// </summary>
        protected override void RestrictToScreen()
        {
            //Restrict right
            int right = GameManager.GameBounds.Right - TextureManager.UITexture.SideBar.Width;
            // On the right side, the texture width is added to Position.X, so the shuriken dies
            // earlier there than on the left.
            if ((Position.X + m_texture.Width) > right)
            {
                IsDead = true;
            }

            //Restrict left
            int left = GameManager.GameBounds.X + TextureManager.UITexture.SideBar.Width;
            if (Position.X < left)
            {
                IsDead = true;
            }

            //Restrict bottom
            if ((Position.Y) > GameManager.GameBounds.Bottom)
            {
                IsDead = true;
            }

            //Restrict top
            int top = GameManager.GameBounds.Y + TextureManager.UITexture.Bar.Height;
            if (Position.Y < top)
            {
                IsDead = true;
            }
        }

        public override void OnCollision(CollisionObject obj, Identity id)
        {
            // Only enemy cows and mice matter. Every other contact is ignored, and the base
            // handler is not called.
            if (obj.Owner != Owner)
            {
                if (id == Identity.Mouse || id == Identity.Cow)
                {
                    CalculateCombat(obj);
                    // One hit uses the shuriken up.
                    IsDead = true;
                }
            }
        }

        public override void OnDeath()
        {
            GameManager.GetEffects().Mode = SpriteMode.VerticalRectangle;
            GameManager.GetEffects().CreateOneShot(OneShotEffects.FireWork3D, 10, Color.Crimson, 
                                                   Position, 300, 0.225f, 0, MathHelper.TwoPi, 0.5f);

            SoundManager.PlaySE(SEType.UnitDeath, false);

            CollisionManager.GetInstance().RemoveCollider(this);
            // Any owner other than 1 is removed from PlayerTwo.
            if (Owner == 1)
                CollisionManager.GetInstance().PlayerOne.Remove(this);
            else
                CollisionManager.GetInstance().PlayerTwo.Remove(this);
        }
    }
}
