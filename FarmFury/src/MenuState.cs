/*
 * Runs the front end as a small state machine inside one game state. A flashing title waits for a
 * pad, then leads to a main menu, a credits page and a tutorial language choice, each with its own
 * update and draw method chosen by m_state. The pad that leaves the title becomes Controllers[0],
 * and its B button backs out of each sub-screen. Menu choices create the next state, point the
 * transition state at it and switch to the transition. While a menu is shown, lightning bolts are
 * spawned along the highlighted item and drawn additively over it.
 */
namespace FarmFury
{
    using System;
    using System.Collections.Generic;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using Microsoft.Xna.Framework.Media;
    using XnLib;

    /// <summary>
    /// Menu game state
    /// </summary>
    internal class MenuState : XnGameState<GameStates>
    {
        /// <summary>
        /// The current menu state
        /// </summary>
        private enum MenuStates
        {
            Title,
            MainMenu,
            AIMenu,
            Credits,
            Language
        }

        /// <summary>
        /// Menu item selction options
        /// </summary>
        private enum MenuItems
        {
            Arcade,
            Single,
            Two,
            AI,
            English,
            Japanese,
            Tutorial,
            Credits,
            Exit
        }

        /// <summary>
        /// A new bolt is spawned every this many calls to UpdateLightning, which is every 4th
        /// update frame while a menu is shown.
        /// </summary>
        int m_lightningWaitFrames = 4;
        /// <summary>
        /// Seconds between toggles of the PRESS START text, so it shows for 0.5 s and hides for 0.5
        /// s.
        /// </summary>
        float m_drawStartFlickTime = 0.5f;

        SpriteFont m_font;
        SpriteFont m_fontCredits;
        SpriteFont m_fontCreditsBig;

        XnScaleMenu m_menu;
        XnScaleMenu m_languageMenu;

        MenuStates m_state;
        GameMode m_mode;

        Texture2D m_background;

        /// <summary>
        /// Update calls since the last bolt was spawned; reset to 0 on each spawn and whenever the
        /// menu is left.
        /// </summary>
        int m_lightningFrameCount;
        List<ILightning> m_lightning;

        /// <summary>
        /// Seconds since the last PRESS START toggle.
        /// </summary>
        float m_timer;
        bool m_isDrawPressStart;

        /// <summary>
        /// constructor
        /// </summary>
        public MenuState(Game game)
            : base(game, Game1.ScreenBounds)
        {
            m_mode = GameMode.Single;
            m_state = MenuStates.Title;
            // Menu items and bolt end points are both measured with this font.
            m_font = TextureManager.UITexture.FontMainMenu;

            m_menu = new XnScaleMenu(TextureManager.MenuCursor, Color.White, Color.Red);
            m_menu.SetDisableColour(Color.DarkGray);

            // The credit fonts are loaded in OnEnter and released in OnExit.
            m_fontCredits = null;
            m_fontCreditsBig = null;

            float xPos = 600;
            float yPos = 525;
            float increment = 30.0f;
            // Each item is placed one increment below the last by using the current item count as
            // its row, giving y 525, 555, 585 and 615.
            m_menu.AddMenuItem("1 Player", new Vector2(xPos, yPos), true, (int)MenuItems.Single);
            m_menu.AddMenuItem("2 Player", new Vector2(xPos, yPos + increment * m_menu.ItemCount), true, (int)MenuItems.Two);
            m_menu.AddMenuItem("Tutorial", new Vector2(xPos, yPos + increment * m_menu.ItemCount), true, (int)MenuItems.Tutorial);
            m_menu.AddMenuItem("Credits", new Vector2(xPos, yPos + increment * m_menu.ItemCount), true, (int)MenuItems.Credits);
            m_menu.CurrentIndex = 0;

            // The language list starts 25 pixels lower with wider spacing: English at y 550,
            // Japanese at 605.
            yPos += 25;
            increment = 55.0f;
            m_languageMenu = new XnScaleMenu(null, Color.White, Color.Red);
            m_languageMenu.AddMenuItem("English", new Vector2(xPos, yPos), true, (int)MenuItems.English);
            m_languageMenu.AddMenuItem("Japanese", new Vector2(xPos, yPos + increment * m_languageMenu.ItemCount), true, (int)MenuItems.Japanese);

            // Shared effects are set up once here with this state's sprite batch.
            GameManager.InitEffect(game, m_spriteBatch);

            m_lightningFrameCount = 0;
            // Starts with room for 50 bolts.
            m_lightning = new List<ILightning>(50);
        }

        /// <summary>
        /// Nothing to initialise
        /// </summary>
        public override void Initialize()
        {
        }

        /// <summary>
        /// unload state
        /// </summary>
        public override void Shutdown()
        {
            m_lightning.Clear();
        }

        /// <summary>
        /// Entering this state
        /// </summary>
        public override void OnEnter(GameStates prevState)
        {
            // Each entry returns to the title with both cursors on their first items and the
            // flashing text visible.
            m_menu.SelectTop();
            m_languageMenu.SelectTop();

            m_timer = 0.0f;
            m_isDrawPressStart = true;

            m_background = Content.Load<Texture2D>("Menu/title");

            SoundManager.AddBGM(BGMType.Menu, Content.Load<Song>("Sound/menuBgm"));
            SoundManager.PlayBGM(BGMType.Menu);

            m_fontCredits = Content.Load<SpriteFont>("Font/FontCredits");
            m_fontCreditsBig = Content.Load<SpriteFont>("Font/FontCreditsBig");
            m_state = MenuStates.Title;

            // Controller registrations are dropped, so a pad must press A or Start on the title
            // again before any menu accepts input.
            m_menu.ClearControllers();
            m_languageMenu.ClearControllers();
            GameManager.Controllers.Clear();
        }

        /// <summary>
        /// leaving this state
        /// </summary>
        public override void OnExit(GameStates nextState)
        {
            // Bolts and the spawn counter are reset so a later visit starts with none.
            m_lightningFrameCount = 0;
            m_lightning.Clear();

            SoundManager.StopBGM();
            SoundManager.RemoveBGM(BGMType.Menu);

            m_background = null;

            m_fontCredits = null;
            m_fontCreditsBig = null;

            m_menu.ResetScales();
        }

        /// <summary>
        /// Update logic
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            float delta = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // Only the current sub-screen is updated; the others keep their state until m_state
            // switches back.
            switch (m_state)
            {
                case MenuStates.Title:
                    UpdateTitle(delta);
                    break;

                case MenuStates.MainMenu:
                    UpdateMainMenu(delta);
                    break;

                case MenuStates.Credits:
                    UpdateCredits();
                    break;

                case MenuStates.Language:
                    UpdateLanguage(delta);
                    break;
            }
        }

        /// <summary>
        /// Update logic for the lightning effect
        /// </summary>
        private void UpdateLightning(XnMenu menu)
        {
            // On every 4th call, a cyan bolt is added from the current item's position to its end
            // position as measured with m_font.
            m_lightningFrameCount++;

            if (m_lightningFrameCount >= m_lightningWaitFrames)
            {
                m_lightningFrameCount = 0;
                m_lightning.Add(new LightningBolt(menu.GetCurrentPosition(), menu.GetCurrentEndPosition(m_font), Color.Cyan, 1.0f, 0.03f));
            }

            // Each bolt is updated and finished ones are removed. i is stepped back after RemoveAt
            // so the bolt shifted into slot i is not skipped.
            for (int i = 0; i < m_lightning.Count; i++)
            {
                m_lightning[i].Update();

                if (m_lightning[i].IsComplete)
                {
                    m_lightning.RemoveAt(i);
                    i--;
                }
            }
        }


        /// <summary>
        /// Returns to title screen
        /// </summary>
        private void ReturnToTitle()
        {
            // Drops the registered pads, the pending selection and the bolts, so the title can
            // accept any pad again.
            m_state = MenuStates.Title;
            GameManager.Controllers.Clear();
            m_menu.SelectTop();
            // Clears a pending selection so it does not fire when the main menu is next shown.
            m_menu.IsSelected = false;
            m_menu.ClearControllers();
            m_languageMenu.ClearControllers();

            m_lightning.Clear();
            m_lightningFrameCount = 0;
        }

        /// <summary>
        /// Update logic when on title menu
        /// </summary>
        /// <param name="delta"></param>
        public void UpdateTitle(float delta)
        {
            Buttons[] buttons = new Buttons[2]
            {
                Buttons.A,
                Buttons.Start
            };

            PlayerIndex player;

            // Any pad pressing A or Start is taken. Its index becomes Controllers[0] and is the
            // only pad added to both menus.
            if (XnInput.WaitForButtonPress(buttons, out player))
            {
                GameManager.AddController(player);
                m_menu.AddController(player);
                m_languageMenu.AddController(player);

                m_state = MenuStates.MainMenu;
                m_timer = 0.0f;
                m_isDrawPressStart = true;

                SoundManager.PlaySE(SEType.MenuSelect);

                //remove these state to use less memroy
                Manager.RemoveState(GameStates.SplashScreen);
                Manager.RemoveState(GameStates.Tutorial);
                Manager.RemoveState(GameStates.CharacterSelect);

                System.GC.Collect();
            }
            else
            {
                // No press yet, so the PRESS START text is toggled every 0.5 s.
                m_timer += delta;
                if (m_timer >= m_drawStartFlickTime)
                {
                    m_timer = 0.0f;
                    m_isDrawPressStart = !m_isDrawPressStart;
                }
            }
        }

        /// <summary>
        /// Current logic for the main menu
        /// </summary>
        public void UpdateMainMenu(float delta)
        {
            // B from the first pad backs out to the title and skips the rest of this frame.
            if (XnInput.IsPressed(GameManager.Controllers[0], Buttons.B))
            {
                SoundManager.PlaySE(SEType.MenuCancel);
                ReturnToTitle();
                return;
            }

            m_menu.Update(delta);

            UpdateLightning(m_menu);

            // Bolts for the old item are dropped when the cursor moves; new ones appear after 4
            // more frames.
            if (m_menu.HasMoved)
            {
                SoundManager.PlaySE(SEType.MenuMove);
                m_lightning.Clear();
            }
            if (m_menu.IsSelected)
            {
                // Clearing the flag first means the choice is acted on only once.
                m_menu.IsSelected = false;

                SoundManager.PlaySE(SEType.MenuSelect);

                switch ((MenuItems)m_menu.GetCurrentItemValue())
                {
                    case MenuItems.Arcade:
                        {
                            m_mode = GameMode.Arcade;
                            GameManager.GameMode = GameMode.Arcade;

                            (Manager.GetState(GameStates.Transition) as TransitionState).SetNextState(GameStates.CharacterSelect, 0.25f);
                            Manager.ChangeState(GameStates.Transition);

                            (Manager.GetState(GameStates.CharacterSelect) as CharacterSeleceState).NextState = GameStates.Arcade;
                        }
                        break;

                    case MenuItems.Single:
                        {
                            m_mode = GameMode.Single;
                            GameManager.GameMode = GameMode.Single;

                            // A new character select state is added each time because UpdateTitle
                            // removed the previous one.
                            Manager.AddState(GameStates.CharacterSelect, new CharacterSeleceState(Game));

                            (Manager.GetState(GameStates.Transition) as TransitionState).SetNextState(GameStates.CharacterSelect, 0.25f);
                            Manager.ChangeState(GameStates.Transition);

                            (Manager.GetState(GameStates.CharacterSelect) as CharacterSeleceState).NextState = GameStates.Play;
                        }
                        break;

                    case MenuItems.Two:
                        {
                            // Two Player sets only the global mode and leaves m_mode as it was.
                            GameManager.GameMode = GameMode.Two;

                            Manager.AddState(GameStates.CharacterSelect, new CharacterSeleceState(Game));

                            (Manager.GetState(GameStates.Transition) as TransitionState).SetNextState(GameStates.CharacterSelect, 0.25f);
                            Manager.ChangeState(GameStates.Transition);

                            (Manager.GetState(GameStates.CharacterSelect) as CharacterSeleceState).NextState = GameStates.Play;
                        }
                        break;


                    case MenuItems.AI:
                        {
                            m_mode = GameMode.AIs;
                            GameManager.GameMode = GameMode.AIs;

                            Manager.AddState(GameStates.CharacterSelect, new CharacterSeleceState(Game));

                            (Manager.GetState(GameStates.Transition) as TransitionState).SetNextState(GameStates.CharacterSelect, 0.25f);
                            Manager.ChangeState(GameStates.Transition);

                            (Manager.GetState(GameStates.CharacterSelect) as CharacterSeleceState).NextState = GameStates.Play;
                        }
                        break;

                    case MenuItems.Tutorial:
                        {
                            // Tutorial opens the language sub-screen. The main menu's bolts are
                            // cleared so none remain at the old item.
                            m_lightning.Clear();
                            m_state = MenuStates.Language;
                        }
                        break;

                    case MenuItems.Credits:
                        {
                            // Credits is a static page that UpdateCredits leaves on B.
                            m_state = MenuStates.Credits;
                        }
                        break;

                    case MenuItems.Exit:
                        Game.Exit();
                        break;
                }
            }
        }

        /// <summary>
        /// Updates the credits menu
        /// </summary>
        protected void UpdateCredits()
        {
            // B returns to the main menu without a sound, unlike the language screen.
            if (XnInput.IsPressed(GameManager.Controllers[0], Buttons.B))
            {
                m_state = MenuStates.MainMenu;
            }
        }

        /// <summary>
        /// Updates the language menu
        /// </summary>
        protected void UpdateLanguage(float delta)
        {
            // B returns to the main menu with the cancel sound and clears the language list's
            // bolts.
            if (XnInput.IsPressed(GameManager.Controllers[0], Buttons.B))
            {
                m_state = MenuStates.MainMenu;
                m_lightning.Clear();

                SoundManager.PlaySE(SEType.MenuCancel);

                return;
            }

            m_languageMenu.Update(delta);

            UpdateLightning(m_languageMenu);

            if (m_languageMenu.HasMoved)
            {
                m_lightning.Clear();
                SoundManager.PlaySE(SEType.MenuMove);
            }

            if (m_languageMenu.IsSelected)
            {
                m_languageMenu.IsSelected = false;

                SoundManager.PlaySE(SEType.MenuSelect);

                // Only the English value sets isEnglish; Japanese and any other value leave it
                // false.
                bool isEnglish = false;

                switch ((MenuItems)m_languageMenu.GetCurrentItemValue())
                {
                    case MenuItems.Japanese:
                        isEnglish = false;
                        break;

                    case MenuItems.English:
                        isEnglish = true;
                        break;
                }

                // The tutorial runs as a two-player game. PlayerIndex.Four is added as the second
                // controller, and the two sides get Heal and Main characters before the tutorial
                // state is created.
                GameManager.GameMode = GameMode.Two;
                GameManager.Controllers.Add(PlayerIndex.Four);

                GameManager.SetPlayerCharacters(CharacterType.Heal, CharacterType.Main);
                // The tutorial state is built, registered and initialized before the transition
                // points at it.
                TutorialState tutorialState = new TutorialState(Game, isEnglish);
                Manager.AddState(GameStates.Tutorial, tutorialState);
                tutorialState.Initialize();

                (Manager.GetState(GameStates.Transition) as TransitionState).SetNextState(GameStates.Tutorial, 0.25f);
                Manager.ChangeState(GameStates.Transition);

                GameManager.GetEffects().ClearEffects();
            }
        }

        /// <summary>
        /// DRaw routine of state
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // Background and sub-screen content share one sprite batch. Bolts get a second,
            // additive batch afterwards so they brighten what lies beneath.
            Begin();

            m_spriteBatch.Begin();

            m_spriteBatch.Draw(m_background, Vector2.Zero, Color.White);

            switch (m_state)
            {
                case MenuStates.Title:
                    DrawTitle();
                    break;

                case MenuStates.MainMenu:
                    DrawMainMenu();
                    break;

                case MenuStates.Credits:
                    DrawCredits();
                    break;

                case MenuStates.Language:
                    DrawLanguage();
                    break;
            }

            m_spriteBatch.End();

            // Bolts are drawn only on the two screens that spawn them.
            if (m_state == MenuStates.MainMenu || m_state == MenuStates.Language)
            {
                DrawLightningEffect();
            }

            End();
        }

        private void DrawLightningEffect()
        {
            // Additive blending adds bolt colour to the pixels below, and sorting by texture
            // groups bolts that share one.
            m_spriteBatch.Begin(SpriteSortMode.Texture, BlendState.Additive);

            for (int i = 0, count = m_lightning.Count; i < count; i++)
            {
                m_lightning[i].Draw(m_spriteBatch);
            }

            m_spriteBatch.End();
        }

        /// <summary>
        /// Title draw
        /// </summary>
        public void DrawTitle()
        {
            // Toggled by UpdateTitle, so the prompt flashes.
            if (m_isDrawPressStart)
            {
                m_spriteBatch.DrawString(m_font, "PRESS START", new Vector2(600, 575), Color.White);
            }
        }

        /// <summary>
        /// Main menu draw
        /// </summary>
        public void DrawMainMenu()
        {
            m_menu.Draw(m_spriteBatch, m_font, false);
        }

        /// <summary>
        /// Credits draw
        /// </summary>
        protected void DrawCredits()
        {
            // Darkens the whole game area with 75% black before the credit text is drawn over the
            // title background.
            m_spriteBatch.Draw(TextureManager.Pixel, GameManager.GameBounds, Color.Black * 0.75f);

            m_spriteBatch.DrawString(m_fontCreditsBig, "CREDITS", new Vector2(500, 100), Color.White);
            m_spriteBatch.DrawString(m_fontCredits, "Programer: \n - Alex Morgan \n - Sam Carter", new Vector2(200, 250), Color.White);
            m_spriteBatch.DrawString(m_fontCredits, "Artist: \n - Jamie Lee", new Vector2(750, 250), Color.White);
        }

        /// <summary>
        /// Language draw
        /// </summary>
        protected void DrawLanguage()
        {
            m_languageMenu.Draw(m_spriteBatch, m_font, false);
        }
    }
}
