/*
 * Shows the end of a match over the play scene. It first waits 3.1 seconds while a screen shake,
 * set up from the screen centre, plays. It then grows a translucent box and shows the result with
 * a two-item menu to play again or return to the main menu. Initialize arms the timer, box and
 * shake, and OnEnter builds the menu for the current mode and borrows the play state's render
 * target. Update and Draw then read the same timer, opening flag and box each frame, and once a
 * choice is made m_isReplay stops Draw from re-rendering the play scene.
 */
namespace FarmFury
{
    /// <summary>
    /// Game Winner State
    /// Draws the winners name
    /// </summary>
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using System;
    using System.Linq;
    using XnLib;

    class GameOverState : XnGameState<GameStates>
    {
        XnMenu menu;
        /// <summary>
        /// True while the result box is still growing. It is set when the delay ends and cleared at
        /// full size, after which the menu takes input.
        /// </summary>
        bool opening;
        /// <summary>
        /// Draw uses the texture centre as origin, so X and Y are the box centre rather than its
        /// top-left corner.
        /// </summary>
        Rectangle goRect;
        /// <summary>
        /// Seconds since Initialize; only effects and shake run until it reaches endTime.
        /// </summary>
        float endTimer;
        float endTime;
        /// <summary>
        /// When true, Draw shows m_target instead of rendering the play scene. It is false only
        /// between OnEnter and a menu choice or exit.
        /// </summary>
        bool m_isReplay;
        Texture2D m_pixel;
        RenderTarget2D m_renderTarget;

        public GameOverState(Game game)
            : base(game, Game1.ScreenBounds)
        {
            // Replaced in OnEnter by the play state's own render target, so the play scene is
            // drawn into that surface.
            m_renderTarget = new RenderTarget2D(GraphicsDevice, Game1.ScreenX, Game1.ScreenY);
        }

        //Initialiszes the Game Over state
        public override void Initialize()
        {
            int centerX = 640;
            int centerY = 360;

            opening = false;
            // The box starts as a 1x1 rectangle centred 20 pixels below screen centre, at (640,
            // 380), and Update grows it.
            goRect = new Rectangle(centerX, centerY + 20, 1, 1);

            endTimer = 0.0f;
            endTime = 3.1f;

            Vector2 location = new Vector2(centerX, centerY);
            // Draw shows this shake through ShakeManager only until endTimer passes endTime.
            ShakeManager.SetupBlast(1.5f, location);
        }

        //Unloads this game state
        public override void Shutdown()
        {
        }

        //Specifies what should be done when when entering this state
        public override void OnEnter(GameStates prevState)
        {
            //loads the options menu
            menu = new XnMenu(null, Color.Gold, Color.White);

            // In single mode the first item is named by result: Winner 1 gives Continue, any other
            // value Retry. Other modes keep Replay, and Update treats index 0 as this item
            // whatever its label.
            string replayLabel = "Replay";

            if (GameManager.GameMode == GameMode.Single)
            {
                if (GameManager.Winner == 1)
                {
                    replayLabel = "Continue";
                }
                else
                {
                    replayLabel = "Retry";
                }
            }

            float xPos = 540;
            menu.AddMenuItem(replayLabel, new Vector2(xPos, 350));
            menu.AddMenuItem("Main Menu", new Vector2(xPos, 410));


            // Every registered controller can drive the menu.
            for (int i = 0; i < GameManager.Controllers.Count; i++)
            {
                menu.AddController(GameManager.Controllers[i]);
            }

            m_isReplay = false;

            m_pixel = Content.Load<Texture2D>("UI/boxRect");
            // Draw renders the play scene into this target each frame.
            m_renderTarget = Manager.GetState(GameStates.Play).RenderTarget;

        }

        //Defines what should occur when leaving this state
        public override void OnExit(GameStates nextState)
        {
            menu = null;

            m_renderTarget = null;
            m_pixel = null;

            m_isReplay = true;
        }

        /// <summary>
        /// Controls the logic of the game state including the menu screen
        /// controls and state progression.
        /// </summary>
        /// <param name="gameTime"></param>
        //Performs the logic of the game over states menu
        public override void Update(GameTime gameTime)
        {
            float delta = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // Effects and shake advance every frame, including during the delay.
            GameManager.GetEffects().Update(delta);
            ShakeManager.Update(delta);

            // During the delay the rest of Update is skipped. The frame that reaches endTime
            // starts the box opening and saves the key log once, since later frames no longer
            // enter this branch.
            if (endTimer < endTime)
            {
                endTimer += delta;

                if (endTimer >= endTime)
                {
                    opening = true;

                    XnInput.KeyLogger.SaveLog();

                }

                return;
            }

            const int xWidth = 700;
            const int yHeight = 500;
            const int openSpeed = 6;

            //Draws the expanding window
            if (opening)
            {
                // Growth is a fixed 6 pixels per frame, not scaled by delta. Width 1 becomes 703
                // after 117 frames and is clamped to 700, and height is clamped to 500 after 84
                // frames, so opening ends on frame 117.
                goRect.Width += openSpeed;
                goRect.Height += openSpeed;

                if (goRect.Width > xWidth)
                {
                    goRect.Width = xWidth;
                }

                if (goRect.Height > yHeight)
                {
                    goRect.Height = yHeight;
                }

                if (goRect.Width == xWidth && goRect.Height == yHeight)
                {
                    opening = false;
                }
            }
            else
            {
                menu.Update(delta);

                if (menu.HasMoved)
                {
                    SoundManager.PlaySE(SEType.MenuMove);
                }

                if (menu.IsSelected)
                {
                    // Search, draw pump and collision data are cleared before either choice, so
                    // the next state starts without the finished match's objects.
                    GameManager.Search.Clear();
                    UpdateDrawPump.Clear();
                    CollisionManager.GetInstance().Clear();

                    // Switch Draw to m_target at once, since the play scene is about to be reset
                    // or shut down.
                    m_isReplay = true;

                    switch (menu.CurrentIndex)
                    {
                        case 0:
                            GameStates nextState = GameStates.Play;

                            // Replay clears the result flags and UI, then switches to Play and
                            // reinitializes it.
                            GameManager.GameOver = false;
                            GameManager.Winner = -1;
                            UIManager.Clear();

                            Manager.ChangeState(nextState);
                            Manager.GetState(nextState).Initialize();
                            break;

                        case 1:
                            // Main Menu shuts the play state down and fades to the menu over half
                            // a second, then clears effects and reinitializes MenuState.
                            Manager.GetState(GameStates.Play).Shutdown();

                            (Manager.GetState(GameStates.Transition) as TransitionState).SetNextState(GameStates.Menu, 0.5f);
                            Manager.ChangeState(GameStates.Transition);

                            GameManager.GetEffects().ClearEffects();
                            (Manager.GetState(GameStates.Menu) as MenuState).Initialize();

                            break;
                    }

                    // Reset the cursor so the next visit starts on the first item.
                    menu.SelectTop();
                }
            }
        }


        /// <summary>
        /// Draws main menu content.
        /// </summary>
        //Draws the game over state and its content
        public override void Draw(GameTime gameTime)
        {
            // After a choice only m_target is stretched over the viewport, so the play scene is
            // not drawn from state being reset.
            if (m_isReplay)
            {
                GraphicsDevice.Clear(Color.Black);
                //Draw state
                m_spriteBatch.Begin();
                m_spriteBatch.Draw(m_target, new Rectangle(0, 0, GraphicsDevice.Viewport.Width, GraphicsDevice.Viewport.Height), Color.White);
                m_spriteBatch.End();
                return;
            }

            //Draw render target image
            GraphicsDevice.SetRenderTarget(m_renderTarget);
            // The play scene is re-rendered every frame so effects updated in Update stay visible
            // behind the overlay.
            GraphicsDevice.Clear(Color.Transparent);
            ((Manager.GetState(GameStates.Play) as PlayState)).DrawContent();
            GraphicsDevice.SetRenderTarget(null);

            Begin();

            //Draw display target
            m_spriteBatch.Begin();
            m_spriteBatch.Draw(m_renderTarget, Vector2.Zero, Color.White);
            m_spriteBatch.End();

            // Until the delay passes only the shaken scene is drawn; the box and message appear
            // afterwards.
            if (endTimer > endTime) //Once the players stop receiving damage
            {
                //This draws the box expanding
                m_spriteBatch.Begin();

                if (opening)
                {
                    // Black at 170 of 255 alpha lets the scene show through the box.
                    m_spriteBatch.Draw(m_pixel, goRect, null, new Color(0, 0, 0, 170), 0.0f, new Vector2(m_pixel.Width / 2, m_pixel.Height / 2), SpriteEffects.None, 0.0f);
                }
                else //Draw game winner message
                {
                    string gameOverMessage = "";
                    // Single mode reports Winner 1 as a win for the player; other modes name the
                    // winning player number.
                    if (GameManager.GameMode == GameMode.Single)
                    {
                        if (GameManager.Winner == 1)
                        {
                            gameOverMessage = "You Win!!";
                        }
                        else
                        {
                            gameOverMessage = "You Lose...";
                        }
                    }
                    else
                    {
                        gameOverMessage = "Player " + GameManager.Winner + " Win!!";
                    }

                    m_spriteBatch.Draw(m_pixel, goRect, null, new Color(0, 0, 0, 170), 0.0f, new Vector2(m_pixel.Width / 2, m_pixel.Height / 2), SpriteEffects.None, 0.0f);

                    // Text sits 135 pixels in and 70 down from the box's top-left corner. At full
                    // size that is (640 - 350 + 135, 380 - 250 + 70) = (425, 200).
                    Vector2 position = new Vector2((goRect.X - goRect.Width / 2) + 135, (goRect.Y - goRect.Height / 2) + 70);
                    m_spriteBatch.DrawString(TextureManager.UITexture.FontBigArial, gameOverMessage, position, Color.Gold);
                    menu.Draw(m_spriteBatch, TextureManager.UITexture.FontArial, true);
                }
            }
            else
            {
                m_spriteBatch.Begin();
                ShakeManager.Draw(m_spriteBatch, m_renderTarget);
            }

            // Closes whichever batch the branch above opened.
            m_spriteBatch.End();
            Game1.DrawBoarder(m_spriteBatch);
            End();
        }

    }
}
