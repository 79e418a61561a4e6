/*
 * Base class for the moving fighting units, cows and mice alike: they walk toward enemies, push
 * against and damage what they touch, and scatter gore when they die. Each Update stores the
 * previous position and velocity, lets Search choose a target and velocity, and moves by velocity
 * times frame time. It then clamps to the play area, re-registers on the collision and search
 * grids, advances the animation and marks the unit dead at zero health. OnCollision applies
 * repulsion and calls CalculateCombat. SetStats fills combat values from the Mouse or Cow tables
 * by identity, so identity must be set before it runs.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using GameDataLib;

namespace FarmFury
{
    class Unit : CollisionObject
    {
        //Please not, Strength is attack strength
        public float Strength;
        public float Speed;
        public float SpeedLimit;
        public float Friction;
        /// <summary>
        /// Base push strength used by OnCollision; every constructor and Setup set it to 10.
        /// </summary>
        public float Repel;
        public float SearchRadius;
        public float SearchRadiusSquared;
        /// <summary>
        /// ExplodeDmg comes from the explode-damage table for the level; GoreCount is how many gore
        /// pieces OnDeath spawns before any explosion multiplier.
        /// </summary>
        public int ExplodeDmg = 1; public int GoreCount;
        public int Level;

        public Vector2 Velocity;
        public Vector2 Target;
        protected bool found = false;
        public bool Explode;
        public Vector2 prevPos; //Store previous position in case of collision with facotry
        public Vector2 prevVel; //Store previous velocity to enable velocity based deaths

        protected float m_animationTimer;
        protected float m_updateInterval;
        protected Point m_frameSize;
        protected Point m_currentFrame;
        protected Point m_sheetSize;
        protected SpriteEffects m_spriteEffect;
        protected bool m_isAnimate;

        /// <summary>
        /// Every constructor calls the virtual SetStats, so a subclass override runs before the
        /// subclass constructor body.
        /// </summary>
        public Unit()
            :base()
        {
            Repel = 10;
            Strength = 0;
            Shield = 0;
            Rotation = 0;
            Speed = 0;
            SpeedLimit = 0;
            Friction = 0.98f;
            Velocity = Vector2.Zero;
            Target = Vector2.Zero;
            StationaryFlag = false;
            SearchRadius = 0;
            SearchRadiusSquared = 0;
            GoreCount = 0;
            Level = 1;
            
            SetStats();
        }

        public Unit(int owner, Texture2D tex, Vector2 pos, float radius, float sRadius, int level)
            : base(owner, tex, pos, radius, false)
        {
            Repel = 10;
            Strength = 0;
            Shield = 0;
            Speed = 0;
            SpeedLimit = 0;
            Friction = 0.98f;
            Velocity = Vector2.Zero;
            Target = Vector2.Zero;
            SearchRadius = GameData.GetInstance().UnitSearchRadius;
            SearchRadiusSquared = GameData.GetInstance().UnitSearchRadius * GameData.GetInstance().UnitSearchRadius;
            GoreCount = 0;
            Level = level;
            SetStats();
        }

        public Unit(int owner, Texture2D tex, Vector2 pos, float scale, float radius, float sRadius, int level)
            : base(owner, tex, pos, scale, radius, false)
        {
            Repel = 10;
            Strength = 0;
            Shield = 0;
            Speed = 0;
            SpeedLimit = 0;
            Friction = 0.98f;
            Velocity = Vector2.Zero;
            Target = Vector2.Zero;
            SearchRadius = GameData.GetInstance().UnitSearchRadius;
            SearchRadiusSquared = GameData.GetInstance().UnitSearchRadius * GameData.GetInstance().UnitSearchRadius;
            GoreCount = 0;
            Level = level;
            SetStats();
        }

        public Unit(int owner, Texture2D tex, Vector2 pos, float scale, float radius, float sRadius, int level, Point frameSize, Point sheetSize, int yFrameIndex)
            : base(owner, tex, pos, scale, radius, false)
        {
            Repel = 10;
            Strength = 0;
            Shield = 0;
            Speed = 0;
            SpeedLimit = 0;
            Friction = 0.98f;
            Velocity = Vector2.Zero;
            Target = Vector2.Zero;
            SearchRadius = GameData.GetInstance().UnitSearchRadius;
            SearchRadiusSquared = GameData.GetInstance().UnitSearchRadius * GameData.GetInstance().UnitSearchRadius;
            GoreCount = 0;
            Level = level;
            SetStats();

            // Origin is the centre of one frame, not of the whole sheet, so rotation and scaling
            // pivot on the visible sprite.
            Origin = new Vector2(frameSize.X * 0.5f, frameSize.Y * 0.5f);
            m_animationTimer = 0.0f;
            m_frameSize = frameSize;
            m_currentFrame = new Point(0, yFrameIndex);
            m_sheetSize = sheetSize;
            m_updateInterval = 0.25f;
            m_isAnimate = true;

            // Player two's sprites are mirrored horizontally; any other owner keeps the default
            // SpriteEffects value.
            if (Owner == (int) PlayerId.PlayerOne)
            {
                m_spriteEffect = SpriteEffects.None;
            }
            else if (Owner == (int) PlayerId.PlayerTwo)
            {
                m_spriteEffect = SpriteEffects.FlipHorizontally;
            }
        }

        /// <summary>
        /// Puts an existing Unit object into the state the animated constructor produces, so an
        /// object from elsewhere, such as Player.GetUnitToSpawn, starts clean. IsDead is cleared
        /// and both grid indices become (-1, -1); the caller must submit the unit to the grids
        /// afterwards.
        /// </summary>
        public void Setup(
            int owner, Texture2D tex, Vector2 pos, float scale, float radius, float sRadius, int level, Point frameSize, Point sheetSize, int yFrameIndex, Identity id)
            
        {
            this.Position = pos;
            this.Scale = scale;
            this.m_texture = tex;
            this.Owner = owner;
            this.IsDead = false;
            this.Colour = Color.White;
            this.Rotation = 0;
            this.Radius = radius;
            this.Health = 0;
            StationaryFlag = false;
            // identity is set before SetStats because SetStats chooses the Mouse or Cow table by
            // it; the Health of 0 above is replaced there too.
            identity = id;
            this.Index = new Point(-1,-1);
            this.SearchIndex = new Point(-1, -1); 
            this.DefaultHealth = this.Health;
            Repel = 10;
            Strength = 0;
            Shield = 0;
            Speed = 0;
            SpeedLimit = 0;
            Friction = 0.98f;
            Velocity = Vector2.Zero;
            Target = Vector2.Zero;
            SearchRadius = GameData.GetInstance().UnitSearchRadius;
            SearchRadiusSquared = GameData.GetInstance().UnitSearchRadius * GameData.GetInstance().UnitSearchRadius;
            GoreCount = 0;
            Explode = false;
            Level = level;
            SetStats();

            Origin = new Vector2(frameSize.X * 0.5f, frameSize.Y * 0.5f);
            m_animationTimer = 0.0f;
            m_frameSize = frameSize;
            m_currentFrame = new Point(0, yFrameIndex);
            m_sheetSize = sheetSize;
            m_updateInterval = 0.25f;
            m_isAnimate = true;

            if (Owner == (int)PlayerId.PlayerOne)
            {
                m_spriteEffect = SpriteEffects.None;
            }
            else if (Owner == (int)PlayerId.PlayerTwo)
            {
                m_spriteEffect = SpriteEffects.FlipHorizontally;
            }
            SetStats();
        }

        public override void Update(float time)
        {
            // prevPos lets OnCollision step back out of a factory; prevVel keeps the velocity from
            // before this frame's Search.
            prevPos = Position;
            prevVel = Velocity;
            Search();
            // Search writes a fresh Velocity on every update, so scaling it by time affects only
            // this step: a speed of 120 over a 0.016 frame moves 1.92 units.
            Velocity *= time;
            Position += Velocity;
            RestrictToScreen();
            // Both grids are updated after clamping, so they hold the unit's final position for
            // this update.
            Index = CollisionManager.GetInstance().SubmitToGrid(this);
            SearchIndex = GameManager.Search.SubmitToGrid(this);
            if (m_isAnimate)
            {
                UpdateAnimation(time);
            }
            // Health of exactly 0 counts as dead here, whereas CalculateCombat and FireWall kill
            // only below 0.
            if (Health <= 0)
            {
                IsDead = true;
            }

            base.Update(time);
        }

        protected virtual void UpdateAnimation(float time)
        {
            m_animationTimer += time;

            // With the 0.25 interval and the two-column cow sheet, the frame alternates 0, 1, 0
            // each quarter; resetting to 0 drops any overshoot.
            if (m_animationTimer > m_updateInterval)
            {
                m_animationTimer = 0;
                m_currentFrame.X++;

                if (m_currentFrame.X >= m_sheetSize.X)
                {
                    m_currentFrame.X = 0;
                }
            }
        }

        public virtual void Search()
        {
            // Targets come from the opposing side's collision list: player one hunts PlayerTwo,
            // and every other owner hunts PlayerOne.
            List<CollisionObject> targetUnits = null;

            if (Owner == (int)PlayerId.PlayerOne)
            {
                targetUnits = CollisionManager.GetInstance().PlayerTwo;
            }
            else
            {
                targetUnits = CollisionManager.GetInstance().PlayerOne;
            }
    
            // If there is only one unit go for that unit
            if (targetUnits.Count == 1)
            {
                Target = targetUnits[0].Position;
                SetVelocity();
                return;
            }

            // A result of Vector2.Zero or the unit's own position counts as no target. The unit
            // then walks straight along X at Speed, and SetVelocity, which would normalise a zero
            // vector when Target equals Position, is skipped.
            Target = GameManager.Search.Search(SearchIndex, Position, Owner);
            if (Target == Vector2.Zero || Target == Position)
            {
                Velocity.X = Speed;
                Velocity.Y = 0;
                return;
            }

            SetVelocity();
        }

        /// <summary>
        /// v points from the target to the unit. Player one gets X flipped, a unit whose Speed was
        /// negated in SetStats has the whole vector flipped, and the Y fix below turns Y toward the
        /// target. For player one at (100, 100) aiming at (200, 50) with Speed 2, v = (-1.79,
        /// 0.89), then (1.79, 0.89), then (1.79, -0.89).
        /// </summary>
        public virtual void SetVelocity()
        {
            float x = Position.X - Target.X;
            float y = Position.Y - Target.Y;
            Vector2 v = new Vector2(x, y);
            v.Normalize();
            v *= Speed;
            Velocity = v;
            if (Owner == (int)PlayerId.PlayerOne)
            {
                Velocity.X = -Velocity.X;
            }
            // Ensures that unit doesn't move in the wrong direction
            if (Target.Y > Position.Y)
            {
                if (Velocity.Y < 0)
                {
                    Velocity.Y = -Velocity.Y;
                }
            }
            else if (Target.Y < Position.Y)
            {
                if (Velocity.Y > 0)
                {
                    Velocity.Y = -Velocity.Y;
                }
            }
            // Limit speed on soem conditions
            if (Velocity.Length() > SpeedLimit)
            {
                Velocity *= Friction;
            }
        }

        // Set stats now seperate for the different unit types.
        public virtual void SetStats()
        {

            // Levels above 5 and below 1 fall to gold here, but the tables below are indexed by
            // Level - 1, so Level must be at least 1 and within the table lengths.
            switch (Level)
            {
                case 1:
                    Colour = Color.White;
                    break;
                case 2:
                    Colour = Color.Pink;
                    break;
                case 3:
                    Colour = Color.LightGreen;
                    break;
                case 4:
                    Colour = Color.LightSteelBlue;
                    break;
                case 5:
                    Colour = Color.Gold;
                    break;
                default:
                    Colour = Color.Gold;
                    break;
            }
            int index = Level - 1;
            // Only Mouse reads the mouse tables; every other identity gets cow stats.
            if (this.identity == Identity.Mouse)
            {
                float multiplyer = GameData.GetInstance().MouseLevelMultiplyer[index];
                Strength = GameData.GetInstance().MouseAttack * multiplyer;
                Shield = GameData.GetInstance().MouseDefence * multiplyer;
                Speed = GameData.GetInstance().MouseSpeed * multiplyer;
                SpeedLimit = GameData.GetInstance().MouseSpeedMax * multiplyer;
                Health = GameData.GetInstance().MouseLife * multiplyer;
                ExplodeDmg = GameData.GetInstance().MouseExplodeDamage[index];
                GoreCount = GameData.GetInstance().MouseGoreCount;
            }
            else
            {
                float multiplyer = GameData.GetInstance().CowLevelMultiplyer[index];
                Strength = GameData.GetInstance().CowAttack * multiplyer;
                Shield = GameData.GetInstance().CowDefence * multiplyer;
                Speed = GameData.GetInstance().CowSpeed * multiplyer;
                SpeedLimit = GameData.GetInstance().CowSpeedMax * multiplyer;
                Health = GameData.GetInstance().CowLife * multiplyer;
                ExplodeDmg = GameData.GetInstance().CowExplodeDamage[index];
                GoreCount = GameData.GetInstance().CowGoreCount;
            }
            // The new maximum, which heals restore.
            DefaultHealth = Health;
            // Owner 2 walks toward negative X, so its Speed is negated after the tables are read;
            // Search and SetVelocity rely on this sign.
            if (Owner == 2)
            {
                Speed = -Speed;
            }
        }

        public override void Draw(SpriteBatch sp)
        {
            // Unanimated units draw the whole texture, mirrored for player two; other owners draw
            // nothing in this branch.
            if (!m_isAnimate)
            {
                if (Owner == (int)PlayerId.PlayerOne)
                {
                    sp.Draw(m_texture, Position, null, Colour, Rotation, Origin, Scale, SpriteEffects.None, 0.0f);
                }
                else if (Owner == (int)PlayerId.PlayerTwo)
                {
                    sp.Draw(m_texture, Position, null, Colour, Rotation, Origin, Scale, SpriteEffects.FlipHorizontally, 0.0f);
                }
            }
            else
            {
                // The source rectangle is the current column and row times the frame size, so
                // frame (1, 0) of 100 by 100 frames is (100, 0, 100, 100).
                int i = (m_currentFrame.X * m_frameSize.X);
                int j = (m_currentFrame.Y * m_frameSize.Y);
                Rectangle r = new Rectangle(i, j, m_frameSize.X, m_frameSize.Y);
                sp.Draw(m_texture, Position, r, Colour, Rotation, Origin, Scale, m_spriteEffect, 0.0f);
            }
        }
        protected virtual void RestrictToScreen()
        {
            // The horizontal limits leave a side bar's width at both edges, and the top limit
            // leaves the bar's height. The right check adds the scaled frame width to Position.X,
            // so a 100-pixel frame at scale 0.5 stops 50 pixels short of the limit.
            int width = (GameManager.GameBounds.Right) - TextureManager.UITexture.SideBar.Width;
            if (Position.X + m_frameSize.X * Scale > width)
            {
                Position.X = width - m_frameSize.X * Scale;
            }
            int x = (GameManager.GameBounds.X) + TextureManager.UITexture.SideBar.Width;
            if (Position.X < x)
            {
                Position.X = x;
            }
            if (Position.Y > GameManager.GameBounds.Bottom)
            {
                Position.Y = GameManager.GameBounds.Bottom;
            }
            int y = (GameManager.GameBounds.Y) + TextureManager.UITexture.Bar.Height;
            if (Position.Y < y)
            {
                Position.Y = y;
            }
        }

        public override void OnCollision(CollisionObject obj, Identity id)
        {
            // FireWall contact is skipped here because the wall deals its own damage; friendly
            // shurikens and friendly buildings neither push nor hurt the unit.
            if (id == Identity.FireWall)
            {
                return;
            }
            else if (Owner == obj.Owner && id == Identity.Shuriken)
            {
                return;
            }
            else if ((obj.Owner == Owner) && (id == Identity.MouseFactory || id == Identity.CowFactory || id == Identity.Office || id == Identity.Tower || id == Identity.Decoy) )
            {
                return;
            }
            float distance = Vector2.Distance(Position, obj.Position);
            // push points from the other object to this one; hitPosition is taken before
            // normalising, so it is the midpoint of the two centres.
            Vector2 push = new Vector2(Position.X - obj.Position.X, Position.Y - obj.Position.Y);
            Vector2 hitPosition = Position - push * 0.5f;
            // Any factory reaching this point belongs to the enemy, because own factories returned
            // above; the unit steps back to its pre-move position and is still pushed below.
            if (id == Identity.CowFactory || id == Identity.MouseFactory )
            {
                Position = prevPos;
            }
            if (distance == 0)
            {
                // float.MinValue is the most negative float, not the smallest positive one.
                // Dividing by it gives a negative zero, so coincident objects get no extra
                // repulsion, only the normalised push, which for them is along X.
                distance = float.MinValue;
                push = Vector2.UnitX;
            }
            push.Normalize();
            // The push grows as the objects get closer: with Repel 10 at distance 20 it has length
            // 1.5, and the 0.6 factor moves the unit 0.9 units.
            push = push + (push * Repel * ( 1 / distance));
            Vector2 forceRepel = push * 0.6f;

            Position += forceRepel;
            switch (id)
            {
                // The other unit's velocity is nudged opposite to this unit's push, so the two
                // separate.
                case Identity.Mouse:
                    {
                        (obj as Unit).Velocity -= push;
                        if ( CalculateCombat(obj))
                        {
                            GameManager.GetEffects().Mode = SpriteMode.VerticalRectangle;
                            GameManager.GetEffects().CreateOneShot(OneShotEffects.FireWork3D,
                                5, Color.CadetBlue, hitPosition, 300, 0.1f, 0, MathHelper.TwoPi, 0.3f);
                        }
                        found = true;
                        break;
                    }
                case Identity.Cow:
                    {
                        (obj as Unit).Velocity -= push;
                        if (CalculateCombat(obj))
                        {
                            GameManager.GetEffects().Mode = SpriteMode.VerticalRectangle;
                            GameManager.GetEffects().CreateOneShot(OneShotEffects.FireWork3D,
                                5, Color.CadetBlue, hitPosition, 300, 0.1f, 0, MathHelper.TwoPi, 0.3f);
                        }
                        found = true;
                        break;
                    }
                // Only units, factories and decoys take combat damage; other identities, such as
                // an enemy Tower or Office, are only pushed away.
                case Identity.Factory:
                case Identity.MouseFactory:
                case Identity.CowFactory:
                case Identity.Decoy:
                    {
                        if (CalculateCombat(obj))
                        {
                            GameManager.GetEffects().Mode = SpriteMode.VerticalRectangle;
                            GameManager.GetEffects().CreateOneShot(OneShotEffects.FireWork3D,
                                5, Color.CadetBlue, hitPosition, 300, 0.1f, 0, MathHelper.TwoPi, 0.3f);
                        }
                        break;
                    }
            }
        }


        /// <summary>
        /// An enemy loses Strength divided by its Shield (10 against 4 costs 2.5), and the return
        /// value, which OnCollision uses for the hit spark, reports whether damage was dealt. The
        /// death check runs for any owner and kills only below 0; dead shurikens stay on the search
        /// grid.
        /// </summary>
        protected virtual bool CalculateCombat(CollisionObject obj)
        {
            bool combatFlag = false;
            if (obj.Owner != Owner)
            {
                obj.Health -= Strength / obj.Shield;
                combatFlag = true;

            }
            if (obj.Health < 0)
            {
                obj.IsDead = true;
               
                if (obj.identity != Identity.Shuriken)
                {
                    GameManager.Search.RemoveObject(obj);
                }
            }
            return combatFlag;
        }

        public override void OnDeath()
        {
            // An exploding unit multiplies its gore by Level (GoreCount 4 at level 3 spawns 12)
            // and plays a larger effect and a different sound.
            int numberOfGoreToSpawn = GoreCount;

            if (Explode)
            {
                numberOfGoreToSpawn *= Level;
                SoundManager.PlaySE(SEType.UnitExplosion, false);
                GameManager.GetEffects().Mode = SpriteMode.SmallDot;

                GameManager.GetEffects().CreateOneShot(OneShotEffects.FireWork3D,
                    100, EffectManager.GoodExplosionColor, Position, 100.0f, 1.0f, 0, MathHelper.TwoPi, 2f);
            }
            else
            {
                SoundManager.PlaySE(SEType.UnitDeath, false);

                GameManager.GetEffects().Mode = SpriteMode.SmallDot;

                GameManager.GetEffects().CreateOneShot(OneShotEffects.FireWork3D,
                    30, Color.Red, Position, 10f, 1.0f, 0, MathHelper.TwoPi, 3.5f);
            }
            // If the new pieces would bring the total to Gore.MAX_GORE_AMOUNT or more, the same
            // number of existing pieces is removed before they are submitted.
            if (UpdateDrawPump.GoreCount + numberOfGoreToSpawn >= Gore.MAX_GORE_AMOUNT)
            {
                UpdateDrawPump.RemoveGores(numberOfGoreToSpawn);
            }
            for (int i = 0; i < numberOfGoreToSpawn; i++)
            {
                UpdateDrawPump.SubmitGore(Position, Owner);
            }
            base.OnDeath();
        }
    }
}
