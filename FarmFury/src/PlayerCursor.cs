/*
 * Adds building placement and a factory popup to the player's cursor. A Ghost handed over with
 * SetGhost is placed by releasing A while still dragging over a spot where it can deploy.
 * Otherwise, once readyToPlace is set, a fresh A press places it and B cancels it. DeployGhost
 * clears the ghost only when the ghost's own Deploy succeeds, and may then switch the player to
 * the hoover. Each active frame also looks up the factory under the cursor, which Draw shows as a
 * popup with its level and upgrade cost.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XnLib;

namespace FarmFury
{
    class PlayerCursor : Cursor
    {
        public Ghost ghost;
        public bool HasGhost;
        /// <summary>
        /// Set once A is not held while a ghost is in hand; from then on, a fresh A press deploys
        /// and B cancels.
        /// </summary>
        public bool readyToPlace;
        public CollisionObject curFactory;
        private bool playSE;
        /// <summary>
        /// Set by SkipBuildThisFrame; the next active, controllable Update ignores A and B and
        /// clears it.
        /// </summary>
        private bool isSkipBuildThisFrame;
        /// <summary>
        /// True from SetGhost until the first A release or a skip; it lets that release deploy
        /// straight away.
        /// </summary>
        private bool isDragging;

        public PlayerCursor(Vector2 position, int owner, Texture2D tex, PlayerIndex controller)
            : base(tex, position, owner, controller)
        {
            HasGhost = false;
            readyToPlace = false;
            ghost = null;
        }

        /// <summary>
        /// Drops any held ghost, then starts dragging the new one with readyToPlace off, so the
        /// first A release decides between deploying and waiting.
        /// </summary>
        public void SetGhost(Ghost g)
        {
            UnsetGhost();
            SoundManager.PlaySE(SEType.Select, false);
            readyToPlace = false;
            HasGhost = true;
            isDragging = true;
            ghost = g;
        }

        public void UnsetGhost()
        {
            HasGhost = false;
            readyToPlace = false;
            ghost = null;
        }

        /// <summary>
        /// Returns false and keeps the ghost when there is none or its Deploy fails. On success it
        /// clears the ghost and, when Player.IS_CHANGE_AUTO is set, activates the owner's hoover.
        /// </summary>
        public bool DeployGhost()
        {
            if (ghost == null)
                return false;

            if (!ghost.Deploy())
                return false;

            readyToPlace = false;
            ghost = null;
            HasGhost = false;

            if (Player.IS_CHANGE_AUTO)
            {
                Player p = GameManager.GetPlayer((PlayerId)Owner);
                p.ActivateHoover();
            }

            return true;
        }

        public void SkipBuildThisFrame()
        {
            isSkipBuildThisFrame = true;
            readyToPlace = false;
            isDragging = false;
        }

        /// <summary>
        /// Input is handled only when the cursor is active and controllable; base.Update runs in
        /// every case and applies its own checks for movement, clamping and the slowdown timer.
        /// </summary>
        public override void Update(float time)
        {
            if (active)
            {
                GamePadState gamepad = GamePad.GetState(Controller);
                if (m_isControllerable)
                {

                    if (!isSkipBuildThisFrame)
                    { 
                        // On releasing A with a ghost, it deploys at once if still dragging over a
                        // valid spot; otherwise it stops dragging and waits for another press.
                        if(XnInput.IsReleased(Controller, Buttons.A) && HasGhost )
                        {
                            if(ghost.CanDeploy && isDragging)
                            {
                                DeployGhost();
                            }
                            else
                            {
                                readyToPlace = true;
                                isDragging = false;
                            }
                        }
                        else if(gamepad.Buttons.A == ButtonState.Released && HasGhost)
                        {
                            // Also arms placement whenever A is not held with a ghost in hand,
                            // such as a ghost given while A was already up.
                            readyToPlace = true;
                        }
                        
                        if (readyToPlace && XnInput.IsPressed(Controller, Buttons.A))
                        {
                            DeployGhost();
                        }

                        if (readyToPlace && XnInput.IsPressed(Controller, Buttons.B))
                        {
                            // Cancelling drops the ghost without deploying it.
                            readyToPlace = false;
                            ghost = null;
                            HasGhost = false;
                        }
                    }
                    else
                    {
                        // Clearing the flag here makes the skip last exactly one update.
                        isSkipBuildThisFrame = false;
                    }
                }

                if(ghost != null )
                    ghost.Update(time);

                CheckPopup();
            }
            base.Update(time);
        }

        /// <summary>
        /// Sets curFactory to whatever CollisionCheck reports at the cursor's position for this
        /// owner; Draw casts it to Factory.
        /// </summary>
        protected void CheckPopup()
        {
            //if we're over a factory
            CollisionManager.GetInstance().CollisionCheck(Position, Owner, out curFactory);
        }

        public override void Draw(SpriteBatch sp)
        {
            if (!active)
                return;

            if (ghost != null)
            {
                // For the Main character, a special ghost is shown as its blast area instead of
                // its own sprite.
                if (ghost.type == GhostType.Special && GameManager.GetPlayer((PlayerId)Owner).CharacterType == CharacterType.Main)
                {
                    float circleHalfWidth = TextureManager.UITexture.Circle.Width / 2;
                    // Scales the circle texture's radius to the explosion radius: a 128-wide
                    // texture and a radius of 96 give 96 / 64 = 1.5.
                    float circleScale = SearchGrid._EXPLOSION_RADUIS / circleHalfWidth;
                    Vector2 circleOrigin = new Vector2(circleHalfWidth, circleHalfWidth);
                    // Alpha 25 of 255 makes the circle about 10% opaque.
                    Color circleColour = new Color(220, 20, 60, 25);
                    sp.Draw(TextureManager.UITexture.Circle, Position, null, circleColour, 0.0f, circleOrigin, circleScale, SpriteEffects.None, 1);
                }
                else
                {
                    ghost.Draw(sp);
                }
            }
            
            if(curFactory != null)
            {
                Vector2 popupLoc = new Vector2(Position.X + m_texture.Width, Position.Y - m_texture.Height);

                sp.Draw(TextureManager.UITexture.Popup, popupLoc, Color.White);
                popupLoc.Y += 5;
                popupLoc.X += 5;
                sp.DrawString(TextureManager.UITexture.FontSmallArial, "Level: " + ((Factory)curFactory).Level, popupLoc, Color.Crimson);
                sp.DrawString(TextureManager.UITexture.FontSmallArial, "N: $" + ((Factory)curFactory).UpgradeCost, new Vector2(popupLoc.X, popupLoc.Y + 18.5f),  Color.Crimson);
            }
            

            // A zero origin makes Position the top-left corner, as GetBounds and RestrictToScreen
            // assume; player two's cursor is mirrored.
            if (Owner == 1)
            {
                sp.Draw(m_texture, Position , null, Colour, Rotation, Vector2.Zero, Scale, SpriteEffects.None, 0.0f);
            }
            else
            {
                sp.Draw(m_texture, Position , null, Colour, Rotation, Vector2.Zero, Scale, SpriteEffects.FlipHorizontally, 0.0f);
            }
        }
    }
}
