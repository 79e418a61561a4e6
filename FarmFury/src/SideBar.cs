/*
 * Side panel for one player that holds four buttons (cow factory, mouse factory, upgrade, special)
 * and turns a confirm press over a button into a ghost on that player's cursor. Update refreshes
 * the buttons and, while the cursor is active, reads the keyboard or the controller's A button in
 * CheckCursor. CheckAICursor does the same job from a given point, without input or debounce.
 * ValidButton can limit which button responds, and Draw shows the panel, the buttons and the
 * player's factory count against the maximum.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XnLib;

namespace FarmFury
{
    class SideBar : UIElement
    {
        public Button CowFac;
        public Button MouseFac;
        public Button Upgrade;
        public Button Special;
        /// <summary>
        /// Which button accepts presses: ButtonType.All lets every button respond, and any other
        /// value lets only that one respond.
        /// </summary>
        public ButtonType ValidButton;
        /// <summary>
        /// Set from a handled press until the confirm input is released, and blocks further presses
        /// in the meantime.
        /// </summary>
        bool buttonDown;
        public SideBar(Vector2 position, int owner, Texture2D tex)
            : base(position, owner, tex)
        {
            ValidButton = ButtonType.All;
            // The bar sits directly under the top bar, with player 1 at the left bound and player
            // 2 flush with the right bound.
            Position.Y = GameManager.GameBounds.Y + TextureManager.UITexture.Bar.Height;
            if (owner == 1)
                Position.X = GameManager.GameBounds.X;
            else
                Position.X = GameManager.GameBounds.Right - tex.Width;
            space = new Rectangle((int)Position.X, (int)Position.Y, tex.Width, tex.Height);
            PlaceButtons();
        }

        private void PlaceButtons()
        {
            // Rows are a fifth of the field height plus a fifth of the bar height, both by integer
            // division. With height 720 and bar 40 that is 144 + 8 = 152, which puts the buttons
            // at Y 152, 304, 456 and 608 in screen space, not relative to the bar's Y.
            float rowSpacing = GameManager.GameBounds.Height / 5 + TextureManager.UITexture.Bar.Height / 5;
            float x = Position.X;
            // Both owners use the same 10-pixel inset from the bar's left edge.
            if (Owner == 1)
                x += 10f;
            else
                x += 10f;
            CowFac = new Button(new Vector2(x, rowSpacing * 1.0f),
                TextureManager.UITexture.Button_CowFactory, Owner, ButtonType.CowFactory);
            MouseFac = new Button(new Vector2(x, rowSpacing * 2.0f),
                TextureManager.UITexture.Button_MouseFactory, Owner, ButtonType.MouseFactory);
            Upgrade = new Button(new Vector2(x, rowSpacing * 3.0f),
                TextureManager.UITexture.Button_Upgrade, Owner, ButtonType.Upgrade);

            // The special button's icon follows the owner's character, looked up with the
            // zero-based index Owner - 1.
            Texture2D iconTex = TextureManager.GetSpecialIcon(GameManager.CharacterTypes[Owner - 1]);
            Special = new Button(new Vector2(x, rowSpacing * 4.0f),
                iconTex, Owner, ButtonType.Special);
        }

        public override void Update(float time)
        {
            CowFac.Update(time);
            MouseFac.Update(time);
            Upgrade.Update(time);
            Special.Update(time);
            // Input is read only while this player's cursor is active, but the buttons update
            // regardless.
            if (UIManager.Cursors[Owner - 1].active)
                CheckCursor();
            base.Update(time);
        }

        public void CheckCursor()
        {
            KeyboardState keyboard = Keyboard.GetState();
            // owner is the zero-based index into UIManager.Cursors.
            int owner = Owner - 1;
            PlayerIndex controller = GameManager.GetPlayer(Owner - 1).Controller;
            bool mouseButton = false;
            // Player 1 confirms with Q and player 2 with right Ctrl, and both also accept A on
            // their controller; releasing the input clears buttonDown.
            if (Owner == 1)
            {
                if (keyboard.IsKeyDown(Keys.Q) || XnInput.IsPressed(controller, Buttons.A))
                {
                    mouseButton = true;
                }
                else
                    buttonDown = false;
            }
            if (Owner == 2)
            {
                if (keyboard.IsKeyDown(Keys.RightControl) || XnInput.IsPressed(controller, Buttons.A))
                {
                    mouseButton = true;
                }
                else
                    buttonDown = false;
            }
            // buttonDown stays true until the key is released, so holding the key gives one ghost
            // per press instead of one every frame. A press on a button while holding its own
            // ghost puts the ghost back, unless the cursor is held still, as while the tutorial
            // talks.
            if (mouseButton)
            {
                Rectangle mouseSpace = UIManager.Cursors[owner].GetBounds();
                // Only a cursor inside the bar is tested against the buttons, and the buttons are
                // checked in order, so one press reaches at most one button.
                if (CheckCollide(mouseSpace))
                {
                    if (CowFac.CheckCollide(mouseSpace))
                    {
                        // A press on a button other than ValidButton is ignored and leaves
                        // buttonDown unchanged.
                        if (ValidButton == ButtonType.CowFactory || ValidButton == ButtonType.All)
                        {
                            // A new ghost replaces any ghost of another type the cursor holds.
                            // When the cursor is not controllerable, it replaces even a ghost of
                            // the same type.
                            if (!buttonDown && !(UIManager.Cursors[owner].HasGhost && UIManager.Cursors[owner].m_isControllerable
                                && UIManager.Cursors[owner].ghost.type == GhostType.CowFactory))
                            {
                                UIManager.Cursors[owner].SetGhost(CowFac.SendGhost(UIManager.Cursors[owner]));
                                buttonDown = true;
                            }
                            else if (!buttonDown && UIManager.Cursors[owner].ghost.type == GhostType.CowFactory)
                            {
                                // This branch runs only when the cursor is controllerable and
                                // already holds this same ghost type, which it takes away.
                                UIManager.Cursors[owner].UnsetGhost();
                                buttonDown = true;
                            }
                        }
                    }
                    else if (MouseFac.CheckCollide(mouseSpace))
                    {
                        if (ValidButton == ButtonType.MouseFactory || ValidButton == ButtonType.All)
                        {
                            if (!buttonDown && !(UIManager.Cursors[owner].HasGhost && UIManager.Cursors[owner].m_isControllerable
                                && UIManager.Cursors[owner].ghost.type == GhostType.MouseFactory))
                            {
                                UIManager.Cursors[owner].SetGhost(MouseFac.SendGhost(UIManager.Cursors[owner]));
                                buttonDown = true;
                            }
                            else if (!buttonDown && UIManager.Cursors[owner].ghost.type == GhostType.MouseFactory)
                            {
                                UIManager.Cursors[owner].UnsetGhost();
                                buttonDown = true;
                            }
                        }
                    }
                    else if (Upgrade.CheckCollide(mouseSpace))
                    {
                        if (ValidButton == ButtonType.Upgrade || ValidButton == ButtonType.All)
                        {
                            if (!buttonDown && !(UIManager.Cursors[owner].HasGhost && UIManager.Cursors[owner].m_isControllerable
                                && UIManager.Cursors[owner].ghost.type == GhostType.Upgrade))
                            {
                                UIManager.Cursors[owner].SetGhost(Upgrade.SendGhost(UIManager.Cursors[owner]));
                                buttonDown = true;
                            }
                            else if (!buttonDown && UIManager.Cursors[owner].ghost.type == GhostType.Upgrade)
                            {
                                UIManager.Cursors[owner].UnsetGhost();
                                buttonDown = true;
                            }
                        }
                    }
                    else if (Special.CheckCollide(mouseSpace))
                    {
                        if (ValidButton == ButtonType.Special || ValidButton == ButtonType.All)
                        {
                            if (!buttonDown && !(UIManager.Cursors[owner].HasGhost && UIManager.Cursors[owner].m_isControllerable
                                && UIManager.Cursors[owner].ghost.type == GhostType.Special))
                            {
                                // SendGhost can return null; the press still counts through
                                // buttonDown, but the cursor keeps whatever ghost it had.
                                Ghost g = Special.SendGhost(UIManager.Cursors[owner]);
                                buttonDown = true;
                                if (g != null)
                                    UIManager.Cursors[owner].SetGhost(g);
                            }
                            else if (!buttonDown && UIManager.Cursors[owner].ghost.type == GhostType.Special)
                            {
                                UIManager.Cursors[owner].UnsetGhost();
                                buttonDown = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Drives the bar from a position chosen by code instead of by input, ignoring ValidButton
        /// and buttonDown, so each call acts at once. A hit sets a ghost only when the cursor holds
        /// none and removes it when the cursor holds that button's type; a ghost of another type is
        /// left in place.
        /// </summary>
        public void CheckAICursor(Vector2 pos)
        {
            int owner = Owner - 1;
            if (CheckCollide(pos))
            {
                if (CowFac.CheckCollide(pos))
                {
                    if (!UIManager.Cursors[owner].HasGhost)
                        UIManager.Cursors[owner].SetGhost(CowFac.SendGhost(UIManager.Cursors[owner]));
                    else if (UIManager.Cursors[owner].ghost.type == GhostType.CowFactory)
                        UIManager.Cursors[owner].UnsetGhost();
                }
                else if (MouseFac.CheckCollide(pos))
                {
                    if (!UIManager.Cursors[owner].HasGhost)
                        UIManager.Cursors[owner].SetGhost(MouseFac.SendGhost(UIManager.Cursors[owner]));
                    else if (UIManager.Cursors[owner].ghost.type == GhostType.MouseFactory)
                        UIManager.Cursors[owner].UnsetGhost();
                }
                else if (Upgrade.CheckCollide(pos))
                {
                    if (!UIManager.Cursors[owner].HasGhost)
                        UIManager.Cursors[owner].SetGhost(Upgrade.SendGhost(UIManager.Cursors[owner]));
                    else if (UIManager.Cursors[owner].ghost.type == GhostType.Upgrade)
                        UIManager.Cursors[owner].UnsetGhost();
                }
                else if (Special.CheckCollide(pos))
                {
                    if (!UIManager.Cursors[owner].HasGhost)
                        UIManager.Cursors[owner].SetGhost(Special.SendGhost(UIManager.Cursors[owner]));
                    else if (UIManager.Cursors[owner].ghost.type == GhostType.Special)
                        UIManager.Cursors[owner].UnsetGhost();
                }
            }
        }

        public override void Draw(SpriteBatch sp)
        {
            // Player 1's bar is drawn mirrored horizontally.
            if (Owner == 1)
                sp.Draw(m_texture, Position, null, Colour,
                            Rotation, Origin, Scale, SpriteEffects.FlipHorizontally, 0.0f);
            else
                sp.Draw(m_texture, Position, null, Colour,
                            Rotation, Origin, Scale, SpriteEffects.None, 0.0f);
            CowFac.Draw(sp);
            MouseFac.Draw(sp);
            Upgrade.Draw(sp);
            Special.Draw(sp);
            // The factory count sits at the special button's X, 40 pixels above the field's
            // bottom, shown as the current count over the player's maximum, for example 3/5.
            Vector2 countPosition = new Vector2(Special.Position.X, GameManager.GameBounds.Bottom - 40);
            Player player = GameManager.GetPlayer(Owner - 1);
            sp.DrawString(TextureManager.BasicFont, player.Factories.Count + "/" + player.MaxFactories, countPosition, Color.White);
        }
    }
}
