#region Using Directives

using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using GameDataLib;
using XnLib;

#endregion //Using Directives

namespace FarmFury
{
    /// <summary>
    /// Entry game class: sets up the 1280x720 screen, the shared fader and border bars, and the
    /// state machine that runs every screen.
    /// </summary>
    public class Game1 : Game
    {
        #region Consts

        public const int ScreenX = 1280;
        public const int ScreenY = 720;

        #endregion //Consts

        #region Fields

        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        public static Random rand;
        XnGameStateManager<GameStates> stateManager;
        public static Fader Fade;

        public static Rectangle ScreenBounds = new Rectangle(0, 0, ScreenX, ScreenY);
        public static ScrollingBackground[] HorizontalBars;

        public static int Winner = 0;

        GamerServicesComponent m_gamerService;

        #endregion //Fields

        #region Initialization

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            // Loaded in the constructor, before Initialize, and the result is not kept.
            Content.Load<GameData>("Data/GameData");

            graphics.PreferredBackBufferWidth = ScreenX;
            graphics.PreferredBackBufferHeight = ScreenY;

            m_gamerService = new GamerServicesComponent(this);
            Components.Add(m_gamerService);
        }

        private void SaveFile()
        {
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            rand = new Random();

            // The base call runs LoadContent, so the textures and the sprite batch used below
            // exist only after this line.
            base.Initialize();
            SoundManager.ChangeVolume(0.35f);

            // With 0.85 the bounds are (96, 54, 1088, 612) before the height is raised by 2.
            GameManager.GameBounds = GetTitleSafeArea(GraphicsDevice, 0.85f);
            GameManager.GameBounds.Height += 2;

            Fade = new Fader(Content.Load<Texture2D>("UI/boxRect"), ScreenX, ScreenY);
            // The bars scroll in opposite directions; the second is placed at ScreenY minus the
            // top margin of the game bounds.
            HorizontalBars = new ScrollingBackground[] { new ScrollingBackground(TextureManager.BottomBar, ScreenX, 64.0f, 0), new ScrollingBackground(TextureManager.BottomBar, ScreenX,
        -64.0f, ScreenY - GameManager.GameBounds.Y) };

            this.stateManager = new XnGameStateManager<GameStates>(this, graphics);

            stateManager.AddState(GameStates.Play, new PlayState(this));
            stateManager.AddState(GameStates.Menu, new MenuState(this));
            stateManager.AddState(GameStates.Pause, new PauseState(this));
            stateManager.AddState(GameStates.GameOver, new GameOverState(this));
            stateManager.AddState(GameStates.Transition, new TransitionState(this, 1f, spriteBatch));
            stateManager.AddState(GameStates.SplashScreen, new SplashScreen(this, spriteBatch));

            // Starts in the menu, telling it that it was entered from the splash screen.
            this.stateManager.CurrentState = GameStates.Menu;
            this.stateManager.GetState(GameStates.Menu).OnEnter(GameStates.SplashScreen);
        }
        #endregion

        #region Content

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);

            TextureManager.LoadTextures(this);

            SoundManager.Initialize(this);
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }
        #endregion //Loading and Unloading

        #region Gameplay

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // While the Guide is open only the gamer services component is updated, so input,
            // states and other components pause.
            if (Guide.IsVisible)
            {
                m_gamerService.Update(gameTime);
            }
            else
            {
                float delta = (float)gameTime.ElapsedGameTime.TotalSeconds;
                XnInput.Update(delta);

                this.stateManager.Update(gameTime);

                base.Update(gameTime);
            }
        }
        #endregion //Gameplay

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            this.stateManager.Draw(gameTime);

            // An empty Begin/End pair draws nothing.
            this.spriteBatch.Begin();
            this.spriteBatch.End();

            base.Draw(gameTime);
        }

        public static void DrawLog(SpriteBatch sp)
        {
        }

        public static void DrawBoarder(SpriteBatch sp)
        {
            sp.Begin();
            HorizontalBars[0].Draw(sp);
            HorizontalBars[1].Draw(sp);
            sp.End();
        }

        /// <summary>
        /// The graphics device is not read; the area always comes from the fixed screen size. A
        /// percent of 1 returns the full screen.
        /// </summary>
        public static Rectangle GetTitleSafeArea(GraphicsDevice graphicsDevice, float percent)
        {
            Rectangle retval = new Rectangle(0,
                                              0,
                                              ScreenX,
                                              ScreenY);

            // Half of the leftover fraction goes on each side, keeping the area centred.
            float border = (1 - percent) * 0.5f;

            retval.X = (int)(border * retval.Width);
            retval.Y = (int)(border * retval.Height);
            retval.Width = (int)(percent * retval.Width);
            retval.Height = (int)(percent * retval.Height);

            return retval;
        }
    }
}
