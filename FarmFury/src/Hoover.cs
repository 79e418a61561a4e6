/*
 * Turns a player's cursor into a vacuum that pulls in gore and eats it for money. Rotation comes
 * from the right stick, or from keys when the stick is idle. The base cursor update then moves the
 * hoover, and the angle is wrapped back into range. AttractGore tests each live gore piece against
 * a mouth point and a catchment point; both are offsets above the centre that turn with the
 * hoover. RestrictToScreen keeps each owner's hoover on its half of the screen and below the top
 * bar.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using XnLib;
using GameDataLib;

namespace FarmFury
{
    class Hoover : Cursor
    {
        #region Declarations

        private const float _ANGLE_RANGE = MathHelper.PiOver4;
        private float m_suction;
        private float m_suctionDistance;
        /// <summary>
        /// Kept squared so the catchment test can compare against DistanceSquared without a square
        /// root.
        /// </summary>
        private float m_suctionDistanceSq;
        private float m_eatDistance;

        protected Vector2 OffsetSuction;
        protected Vector2 OffsetCatchment;
        #endregion

        #region Constructors
        public Hoover(Vector2 position, int owner, Texture2D tex) 
            : base(tex, position, owner, PlayerIndex.One)
        {
            OffsetSuction = new Vector2();
            OffsetCatchment = new Vector2();
            // The mouth sits half the texture height above the centre; with a 64-pixel-tall
            // texture it is 32 pixels up.
            OffsetSuction.Y = -tex.Height * .5f;

            this.Speed = this.defaultSpeed = GameData.GetInstance().HooverSpeed;
            this.m_suction = GameData.GetInstance().HooverSuction;
            this.m_suctionDistance = GameData.GetInstance().HooverSuctionDistance;
            // The catchment point lies one suction distance beyond the mouth. With a distance of
            // 100 it sits 132 pixels up, and gore is pulled from a circle around it.
            OffsetCatchment.Y = OffsetSuction.Y - m_suctionDistance;
            this.m_suctionDistanceSq = GameData.GetInstance().HooverSuctionDistance * GameData.GetInstance().HooverSuctionDistance;
            this.m_eatDistance = GameData.GetInstance().HooverEatDistance;
        }
        #endregion

        #region Loops

        public override void Update(float time)
        {
            if (this.active == true)
            {
                AttractGore();

                Vector2 thumb = XnInput.GetRightThumbStick(this.Controller);
                if (thumb.Length() > 0.0f)
                {
                    // Stick Y is negated because screen Y grows downward, which makes the stick
                    // match the key angles. Stick up (0, 1) gives atan2(-1, 0) + π/2 = 0, and
                    // stick right (1, 0) gives π/2.
                    Rotation = (float)Math.Atan2(-thumb.Y, thumb.X) + MathHelper.PiOver2;
                }
                //recyled keyboard code
                else
                {
                    KeyboardState keyState = Keyboard.GetState();
                    if (Owner == 1)
                    {
                        // Player 1's keys snap to four directions. When several are held, the last
                        // check that passes wins, so D overrides A.
                        if (keyState.IsKeyDown(Keys.W))
                            Rotation = 0;
                        if (keyState.IsKeyDown(Keys.S))
                            Rotation = MathHelper.Pi;
                        if (keyState.IsKeyDown(Keys.A))
                            Rotation = MathHelper.Pi + MathHelper.PiOver2;
                        if (keyState.IsKeyDown(Keys.D))
                            Rotation = MathHelper.PiOver2;
                    }
                    else if (Owner == 2)
                    {
                        // Player 2 turns 0.1 radians per update while a key is held, which is why
                        // the angle is wrapped below.
                        if (keyState.IsKeyDown(Keys.Delete))
                            this.Rotation += 0.1f;
                        else if (keyState.IsKeyDown(Keys.PageDown))
                            this.Rotation -= 0.1f;
                    }
                }

                base.Update(time);

                // Wraps by one turn in either direction: 6.4 becomes about 0.117, and -0.1 becomes
                // about 6.183.
                if (Rotation > MathHelper.TwoPi)
                    Rotation -= MathHelper.TwoPi;
                if (Rotation < 0)
                    Rotation += MathHelper.TwoPi;
            }
        }

        #endregion

        protected override void RestrictToScreen()
        {
            float outerEdge;

            // Owner 1 is held between x = 640 and the left edge of the game area, plus the side
            // bar width when switching is manual. Owner 2 mirrors this on the right.
            if (Owner == 1)
            {
                if (Position.X > 640)
                    Position.X = 640;

                outerEdge = GameManager.GameBounds.X;

                // With automatic switching the hoover may reach the side bar, because touching it
                // is what turns it back into the cursor.
                if (!Player.IS_CHANGE_AUTO)
                {
                    outerEdge += TextureManager.UITexture.SideBar.Width;
                }

                if (Position.X < outerEdge)
                    Position.X = outerEdge;
            }
            if (Owner == 2)
            {
                outerEdge = GameManager.GameBounds.Right;

                if (!Player.IS_CHANGE_AUTO)
                {
                    outerEdge -= TextureManager.UITexture.SideBar.Width;
                }

                if (Position.X > outerEdge)
                    Position.X = outerEdge;

                if (Position.X < 640)
                    Position.X = 640;
            }

            // Origin.Y serves as half the height, so the hoover's edge, not its centre, stops at
            // the top bar and at the bottom.
            int halfHeight = (int)Origin.Y;
            int yMin = GameManager.GameBounds.Y + TextureManager.UITexture.Bar.Height + halfHeight;
            if (Position.Y < yMin)
                Position.Y = yMin;
            if (Position.Y > GameManager.GameBounds.Bottom - halfHeight)
                Position.Y = GameManager.GameBounds.Bottom - halfHeight;
        }

        protected void AttractGore()
        {
            // Offsets are rotated by the negative angle so they turn with the sprite.
            Vector2 rotatedSuction = GameObject.RotateAround(OffsetSuction, -Rotation);
            Vector2 rotatedCatchment =GameObject.RotateAround(OffsetCatchment,-Rotation)
                + Position;
            Vector2 suctionCenter = Position + rotatedSuction;

            float distY, distX, dist;
            Vector2 direction;
            Player player;
            foreach (Pool<Gore>.Node node in UpdateDrawPump.GorePool.ActiveNodes)
            {
                if (!node.Item.IsDead)
                {
                    distY = suctionCenter.Y - node.Item.Position.Y;
                    distX = suctionCenter.X - node.Item.Position.X;
                    // Eating is measured from the mouth, while pulling is tested around the
                    // catchment point, so gore ahead of the hoover is drawn toward its mouth.
                    dist = (float)Math.Sqrt(distY * distY + distX * distX);

                    //eating the gore
                    if (dist < m_eatDistance)
                    {
                        // Marked dead here and then skipped by the dead check, so each piece pays
                        // GoreCash to the owner once, within AddMoney's cap.
                        node.Item.IsDead = true;

                        player = GameManager.GetPlayer((PlayerId)Owner);
                        player.AddMoney(GameData.GetInstance().GoreCash);
                    }
                    //gathering the gore
                    else if (Vector2.DistanceSquared(rotatedCatchment, node.Item.Position) <
                        m_suctionDistanceSq)
                    {
                        // Points from the gore toward the mouth. m_suction is added to the
                        // velocity on every update the gore stays in range, so its speed builds
                        // up.
                        direction = new Vector2(distX, distY);
                        direction.Normalize();
                        node.Item.Velocity += direction * m_suction;
                    }
                }
            }
        }

        protected override void EmitSlowdownEffect()
        {
            // 24 emitters spaced 15 degrees apart form a ring 10 pixels beyond Origin.X.
            int numOfParticles = 24;
            double angleIncrement = MathHelper.TwoPi / numOfParticles;
            float radius = Origin.X + 10;

            double angle = 0.0;
            Vector2 relativeEmitr;
            for (int i = 0; i < numOfParticles; ++i)
            {
                relativeEmitr = new Vector2((float)Math.Cos(angle) * radius, (float)Math.Sin(angle) * radius);
                GameManager.GetEffects().Mode = SpriteMode.VerticalRectangle;
                GameManager.GetEffects().CreateOneShot(OneShotEffects.FireWork3D, 4,
                    Color.Silver, Position + relativeEmitr, 300, 0.1f, 0.0f, MathHelper.TwoPi,
                    0.2f);
                angle += angleIncrement;
            }
        }
    }
}
