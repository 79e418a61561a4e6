using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using Microsoft.Xna.Framework.Media;
using XnLib;

namespace FarmFury
{
    /// <summary>
    /// Match screen: fade in, then a three-second countdown, then the game. Pause and game over are
    /// states of their own.
    /// </summary>
    class PlayState:XnGameState<GameStates>
    {
        public enum States {
             FadeIn,
             CountDown,
             InGame
        }

        public static GameMode gameMode;
        protected SpriteFont font;
        protected Texture2D bg;
        protected float prevTime;//previous time
        protected float startTimer;//start timer
        protected float startTime;//start time
        protected States currentState;//current state
        protected States prevState;//prev state
        protected Rectangle validBounds;
        protected bool m_isInitialized;

        public PlayState(Game game)
            :base(game,Game1.ScreenBounds)
        {
            
            font = TextureManager.BasicFont;
           bg = this.Content.Load<Texture2D>("UI/bg");
            currentState = prevState = States.CountDown;
            // The play area without the two side bars; the extra pixel on width and height covers
            // a one-pixel gap at the edges.
            validBounds = new Rectangle(GameManager.GameBounds.X + TextureManager.UITexture.SideBar.Width,
                                        GameManager.GameBounds.Y
                                        , GameManager.GameBounds.Width - ((TextureManager.UITexture.SideBar.Width) * 2) + 1,
                                        GameManager.GameBounds.Height + 1);
            m_isInitialized = false;
            
        }

        //the game state manager calls this function when the game is started
        public override void Initialize()
        {
            //get current mode
            GameMode mode = GameManager.GameMode;
            gameMode = mode;
            //reset timer
            startTimer = 0f;
            // Length of the countdown in seconds; the number drawn is 3 - (int)startTimer, so 3,
            // 2, 1.
            startTime = 3f;
            currentState = States.CountDown;
           
            //clear
            CollisionManager.GetInstance().Clear();
            UpdateDrawPump.Assemble();
            UIManager.BuildUI();
          
           GameManager.GetEffects().ClearEffects();
            GameManager.GetUIEffect().ClearEffects();
           
            // Called after the effects are cleared and before the UI and players are set up, which
            // use what it assembles.
            GameManager.Assemble(Game, m_spriteBatch);
            
            UIManager.SetupSidebar();
            //to initialize ui
            UIManager.Initialize(mode);
            GameManager.SetupPlayers(mode);

            // Each match records its own input, which the game over screen saves.
            XnInput.KeyLogger = new XnKeyLogger();
            XnInput.KeyLogger.Start();
            
        }

        //the game stat manager calls this when the game is terminated
        public override void Shutdown()
        {
            m_isInitialized = false;
            //we dont need this anymore we move it
            GameManager.GetEffects().ClearEffects();
            GameManager.GetUIEffect().ClearEffects();
           
        }

        //the game state manager calls this when a game state is enter
        public override void OnEnter(GameStates prevState)
        {
            UpdateDrawPump.IsPause = false;
            //if it was change auto 
            if (Player.IS_CHANGE_AUTO)
            {
                //if pause, we have to check
                bool isRestart = false;
                // Coming back from a resume keeps the current hoover state, while a restart turns
                // the hoovers on again.
                if (prevState == GameStates.Pause)
                {
                    isRestart = (Manager.GetState(GameStates.Pause) as PauseState).IsRestart;
                }
                if (prevState != GameStates.Pause || isRestart){
                    GameManager.GetPlayer(0).ActivateHoover();
                    GameManager.GetPlayer(1).ActivateHoover();
                    GameManager.GetUIEffect().ClearEffects();
                }
            }
            // After a pause the match carries on where it stopped, with no new fade or restarted
            // music.
            if (prevState == GameStates.Pause)
            {
                return;
            }
            // After a game over the countdown runs again with no fade, and startTimer was already
            // reset in OnExit.
            if(prevState == GameStates.GameOver){
                currentState = States.CountDown;
                return;
            }
            currentState = States.FadeIn;
            
            Game1.Fade.SwitchFadeColour();
            Game1.Fade.StartFade(0.45f);

            MediaPlayer.Stop();
            SoundManager.PlayBGM(BGMType.InGame1);
        }
        
        //the game state manager calls this when a game state is exit
        public override void OnExit(GameStates nextState)
        {
            if (GameManager.GameOver){
                 // Reset only when leaving because of a game over, so the next countdown starts at
                 // zero.
                 startTimer = 0f;
            }
        }

        //game state manager calls this when game state needs to update
        public override void Update(GameTime gameTime)
        {
            float delta = (float)gameTime.ElapsedGameTime.TotalSeconds;
            HandleInput(ref delta);//read input

            //check if the game is over
            if (GameManager.GameOver)
            {
                //change state
                Manager.ChangeState(GameStates.GameOver);
                (Manager.GetState(GameStates.GameOver)).Initialize();
            }
            else
            {
                switch (currentState) 
                {
                    // FADED IN WAIT FOR EVENTS
                    case States.FadeIn:
                        //start count down if done
                        Game1.Fade.Update(delta);
                        if (!Game1.Fade.IsFading)
                        {
                            currentState = States.CountDown;
                            // Character select is dropped and memory collected once the fade has
                            // ended, while the screen is not yet busy.
                            Manager.RemoveState(GameStates.CharacterSelect);
                            System.GC.Collect();
                        }
                        break;

                    // WAITING
                    case States.CountDown:
                         UpdateCountDown(delta);
                        break;
                        //////////////////////
                    // ALL THE MAGIC HAPPENS HERE
                    case States.InGame:
                        UpdateIngame(delta);
                        break;
                    //////////////////////////////
                }
            }
        }

        //function to read input
        protected virtual void HandleInput(ref float delta)
        {
            //can pause
            if (currentState != States.FadeIn)
            { 
                int count = GameManager.Controllers.Count;
                for (int i = 0; i < count; i++) 
                {//if any controller wants to pause
                    if(XnInput.IsPressed(GameManager.Controllers[i],Buttons.Start)
                                                            || XnInput.WasDisconnected(GameManager.Controllers[i]))
                    {
                        (Manager.GetState(GameStates.Pause) as PauseState).Controller = GameManager.Controllers[i];
                        Manager.ChangeState(GameStates.Pause);
                        return;
                    }
                }

            }

        }

    
        //function to count down
        protected void UpdateCountDown(float delta)
        {
            prevTime = startTimer;
            startTimer += delta;
            //prev time is smaller than start timer
            if ((int)prevTime < (int)startTimer || prevTime == 0f)
            {
                SoundManager.PlaySE(SEType.CountDown);
            }
            //if done
            if (startTimer >= startTime)
            {
                currentState = States.InGame;
                prevState = States.InGame;
                SoundManager.PlaySE(SEType.Go);
            }
        }

        //function to update ingame
        protected void UpdateIngame(float delta){
            // startTimer keeps counting into the game so "GO!!" shows until 4 seconds, which is 1
            // second after the start.
            startTimer += delta;
            UIManager.Update(delta);
            UpdateDrawPump.Update(delta);
            CollisionManager._instance.Update();
            GameManager.GetEffects().Update(delta);
            GameManager.GetUIEffect().Update(delta);

            
        }

        public override void Draw(GameTime gameTime)
        {
            //draw target
            Begin();
            DrawContent();
            //draw fading 
            if (currentState == States.FadeIn)
            {
                m_spriteBatch.Begin();
                Game1.Fade.Draw(m_spriteBatch);
                m_spriteBatch.End();
               
            }
            //boarder
            Game1.DrawBoarder(m_spriteBatch);
  
            End();


        }

        //to really draw
        public void DrawContent(){
            //game content under this

            //draw back graound
            m_spriteBatch.Begin();
            m_spriteBatch.Draw(bg, validBounds, Color.White);

            //draw content through update draw pump
            UpdateDrawPump.Draw(m_spriteBatch);
            m_spriteBatch.End();


            //BlendState.Additive for effects
            //particle to the spell
            m_spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);
            GameManager.GetEffects().Draw();
            m_spriteBatch.End();
            
            m_spriteBatch.Begin();//draw ui
            UIManager.Draw(m_spriteBatch);
            m_spriteBatch.End();

            //blend state addictive for ui
            m_spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);
            GameManager.GetUIEffect().Draw();
            m_spriteBatch.End();
            
            Vector2 pos;//position
            string str;
            if(!GameManager.GameOver)
            switch (currentState)
            {
                case States.CountDown://only count down

                    pos = new Vector2(640, 360);
                    m_spriteBatch.Begin();
                    m_spriteBatch.DrawString(TextureManager.UITexture.FontBigArial,
                        (3 - (int)startTimer).ToString(), pos, Color.White);
                    m_spriteBatch.End();
                    break;
                case States.InGame://game
                    if (startTimer < 4)//while this time period
                    {
                        pos = new Vector2(640, 360);
                        str = "GO!!";
                        // Moves the text left by its width divided by its character count, which
                        // is one character's average width.
                        pos.X = pos.X - (TextureManager.UITexture.FontBigArial.MeasureString(str).X / str.Length);

                        m_spriteBatch.Begin();
                        m_spriteBatch.DrawString(TextureManager.UITexture.FontBigArial,
                            str , pos, Color.White);
                        m_spriteBatch.End();
                    }
                    break;
            }

            Game1.DrawBoarder(m_spriteBatch);

            //draw sides outer boundaries
            m_spriteBatch.Begin();
            Texture2D sBoarder = TextureManager.SideBoarder;
            m_spriteBatch.Draw(sBoarder, new Vector2(0, GameManager.GameBounds.Y), Color.White);
            // The same side texture is mirrored on the right side, placed GameBounds.X in from the
            // right edge of the 1280 width.
            m_spriteBatch.Draw(sBoarder, new Vector2(Game1.ScreenX - GameManager.GameBounds.X, GameManager.GameBounds.Y),
                null, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.FlipHorizontally, 0f);
            m_spriteBatch.End();
        }

    }
}
