/*
 * Holds one side's game objects and rules: the office, the hoover, factories, shurikens, a pool of
 * units, and the score, money and ability. Each update runs the ability, hoover and office, and
 * ends the game when the office dies. It then lets a human switch between cursor and hoover,
 * updates everything owned and removes what died. The cursor and side bar for player ID n sit at
 * index n - 1 in UIManager. office and Ability must be assigned before the first update or draw.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using XnLib;
using GameDataLib;

namespace FarmFury
{
    class Player : GameObject
    {
        public static int BUILD_AREA = 250;
        /// <summary>
        /// When true, moving onto or off the side bar switches between cursor and hoover. When
        /// false, the X button toggles them and hoovers are kept off the side bar.
        /// </summary>
        public static bool IS_CHANGE_AUTO = true;

        #region Declarations
        public int ID { get; set; }
        public bool IsAI; //Default player is human
        public Hoover hoover;
        public Office office;

        protected bool shifting;

        #region Factories and Units
        public List<CollisionObject> Factories;
        public const int _MAX_UNIT_COUNT = 100;
        public Pool<Unit> Units;
        protected List<Shuriken> m_shurikens;
        #endregion

        public CharacterType CharacterType;
        public int MaxFactories = 3;

        public int Score { get; set; }
        public int Money { get; set; }

        public int UnitCount
        {
            get { return Units.ActiveCount; }
        }

        public PlayerIndex Controller;
        public PlayerAbility Ability;
        #endregion

        #region Constructs
        public Player(int id)
        {
            this.IsAI = false;
            this.shifting = false;

            // Every player starts with a plain hoover at (640, 640); a subclass may replace it.
            hoover = new Hoover(new Vector2(640), id, TextureManager.GameTextures.Hoover);

            Factories = new List<CollisionObject>(30);
            // Units come from a fixed pool of 100 and go back to it when they die.
            Units = new Pool<Unit>(_MAX_UNIT_COUNT);
            m_shurikens = new List<Shuriken>(50);

            this.Money = GameData.GetInstance().StartMoney;

            ID = id;

            if (id == 1)
                Colour = Color.Pink;
            else
                Colour = Color.LightBlue;
        }
        #endregion

        #region Its that time of the game again. Loop time
        public override void Draw(SpriteBatch sp)
        {
            office.Draw(sp);
            hoover.Draw(sp);

            int count = Factories.Count;
            for (int i = 0; i < count; ++i )
            {
                Factories[i].Draw(sp);
            }

            count = m_shurikens.Count;
            for (int i = 0; i < count; ++i)
            {
                m_shurikens[i].Draw(sp);
            }

            foreach (Pool<Unit>.Node node in Units.ActiveNodes)
            {
                node.Item.Draw(sp);
            }
        }
        public override void Update(float time)
        {

            // Ability is created by SetAbilityCost, which must run before the first update.
            Ability.Update(time);

            hoover.Update(time);

            office.Update(time);

            // The GameOver check means only the first office to die decides the result; the winner
            // is the other player.
            if (office.IsDead == true && GameManager.GameOver == false)
            {
                office.OnDeath();

                GameManager.GameOver = true;
                if (this.ID == 1)
                    GameManager.Winner = 2;
                else
                    GameManager.Winner = 1;
            }

            // AI players skip this block entirely.
            if (IsAI == false)
            {
                if (IS_CHANGE_AUTO)
                {
                    if (hoover.active)
                        CheckChangeToCursorAuto();
                    else
                        CheckChangeToHooverAuto();
                }
                else
                {
                    if (!hoover.active && XnInput.IsPressed(Controller, Buttons.X))
                    {
                        ActivateHoover();
                    }
                    else if (hoover.active && XnInput.IsPressed(Controller, Buttons.X))
                    {
                        DeactivateHoover();
                    }
                }
            }

            int count = Factories.Count;
            for (int i = 0; i < count; ++i)
            {
                Factories[i].Update(time);
            }
            count = m_shurikens.Count;
            for (int i = 0; i < count; ++i)
            {
                m_shurikens[i].Update(time);
            }

            foreach (Pool<Unit>.Node node in Units.ActiveNodes)
            {
                node.Item.Update(time);

                // Dead units get their death handling and return to the pool, where GetUnitToSpawn
                // can hand them out again.
                if (node.Item.IsDead == true)
                {
                    node.Item.OnDeath();
                    Units.Return(node);
                }
            }

            RemoveDead();

            base.Update(time);
        }
        #endregion
         #region interchange cursor
        /// <summary>
        /// Hands control from the cursor to the hoover at the cursor's spot. The cursor's ghost and
        /// factory selection are cleared so nothing stays half-placed.
        /// </summary>
        public virtual void ActivateHoover()
        {
            int j = ID - 1;

            shifting = true;
            UIManager.Cursors[j].UnsetGhost();
            UIManager.Cursors[j].active = false;
            UIManager.Cursors[j].curFactory = null;
            hoover.active = true;
            hoover.Position = UIManager.Cursors[j].Position;

            EmitChangeCursorEffect();
        }
        /// <summary>
        /// The reverse of ActivateHoover: the cursor reappears where the hoover was.
        /// </summary>
        public virtual void DeactivateHoover()
        {
            int j = ID - 1;

            shifting = true;
            UIManager.Cursors[j].active = true;
            hoover.active = false;
            UIManager.Cursors[j].Position = hoover.Position;

            EmitChangeCursorEffect();
        }

        /// <summary>
        /// Three 25-particle bursts in different colours at the hoover, made with the UI effects.
        /// </summary>
        private void EmitChangeCursorEffect()
        {
            GameManager.GetUIEffect().Mode = 
                SpriteMode.HorizontalRectangle;
            GameManager.GetUIEffect().CreateOneShot(
                OneShotEffects.FireWork3D, 25, Color.Olive,
                hoover.Position, 200, .3f, 0.0f, MathHelper.TwoPi, 1.0f);

            GameManager.GetUIEffect().CreateOneShot(
                OneShotEffects.FireWork3D, 25, Color.Orange,
                hoover.Position, 200, .3f, 0.0f, MathHelper.TwoPi, 1.0f);

            GameManager.GetUIEffect().CreateOneShot(
                OneShotEffects.FireWork3D, 25, Color.BlueViolet,
                hoover.Position, 200, .3f, 0.0f, MathHelper.TwoPi, 1.0f);
        }

        /// <summary>
        /// Switches back to the cursor once a cursor-sized rectangle at the hoover touches this
        /// player's side bar. For player 2 the rectangle starts at the position minus the origin;
        /// for player 1 it starts at the position itself.
        /// </summary>
        public void CheckChangeToCursorAuto()
        {
            int j = ID - 1;
            SideBar side = UIManager.sideBars[j];

            Rectangle hooverCheckRect;
            if (j == 1)
            {
            hooverCheckRect = new Rectangle(
                (int)(hoover.Position.X - hoover.Origin.X),
                (int)(hoover.Position.Y - hoover.Origin.Y),
                UIManager.Cursors[j].Space.Width,
                UIManager.Cursors[j].Space.Height);
            }
            else
            {
                hooverCheckRect = new Rectangle(
                (int)(hoover.Position.X),
                (int)(hoover.Position.Y),
                UIManager.Cursors[j].Space.Width,
                UIManager.Cursors[j].Space.Height);            
            }

            if (side.CheckCollide(hooverCheckRect) == true)
            {
                DeactivateHoover();
            }
        }

        public void CheckChangeToHooverAuto()
        {
            int j = ID - 1;
            PlayerCursor cursor = UIManager.Cursors[j];

            // A cursor carrying a ghost stays a cursor even off the side bar.
            if (cursor.HasGhost == true)
                return;

            SideBar side = UIManager.sideBars[j];
            Rectangle cursorRect = cursor.GetBounds();
            if (j == 1)
            {
                cursorRect.X -= (int)cursor.Origin.X;
                cursorRect.Y -= (int)cursor.Origin.Y;
            }


            bool check = side.CheckCollide(cursorRect);

            // Leaving the side bar turns the cursor into the hoover.
            if (check == false)
            {
                ActivateHoover();
            }

        }

        #endregion

        #region add remove factory unit
        public void SubmitFactory(CollisionObject factory)
        {
            Factories.Add(factory);
        }

        public void SubmitShuriken(Shuriken s)
        {
            m_shurikens.Add(s);
        }

        public Unit GetUnitToSpawn()
        {
            Unit unit = Units.Get().Item;

            return unit;
        }
        #endregion

        #region Cleanup
        protected void RemoveDead()
        {
            // Stepping i back after RemoveAt makes the element that slid into slot i get checked.
            // With dead items at 2 and 3, removing 2 moves 3 into slot 2, which is checked next.
            for (int i = 0; i < Factories.Count;++i )
            {
                if (Factories[i].IsDead)
                {
                    Factories[i].OnDeath();
                    Factories.RemoveAt(i);
                    --i;
                }
            }

            for (int i = 0; i < m_shurikens.Count; ++i)
            {
                if (m_shurikens[i].IsDead)
                {
                    m_shurikens[i].OnDeath();
                    m_shurikens.RemoveAt(i);
                    --i;
                }
            }
        }

        public void ClearAll()
        {
            // The player has no hoover after this, so Update and Draw need a new one assigned
            // first.
            hoover = null;
            Factories.Clear();
            Units.Clear();
            m_shurikens.Clear();
        }
        #endregion

        public void AddMoney(int amount)
        {
            // Capped at CashLimit: with 90 money, a limit of 100 and 25 added, the result is 100.
            Money = Math.Min(Money + amount, GameData.GetInstance().CashLimit);
        }
        public void UseMoney(int amount)
        {
            // Never drops below zero: spending 30 from 20 leaves 0.
            Money = Math.Max(0, Money - amount);
        }

        public bool IsFactoryLimit
        {
            // True once the player owns MaxFactories, 3 by default, or more.
            get { return Factories.Count >= MaxFactories; }
        }
        public void SetController(PlayerIndex controller)
        {
            this.Controller = controller;
            // The hoover gets the same pad, so its right stick follows this player's controller.
            hoover.Controller = controller;
        }

        public void SetCharacterType(CharacterType type)
        {
            CharacterType = type;
        }
        public void SetAbilityCost(AbilityCostType type)
        {
            Ability = new PlayerAbility(this, type);
        }

        public void KillOffice()
        {
            // Unless the game is already over, the next Update ends it with the other player as
            // winner.
            office.IsDead = true;
        }
    }
}
