/*
 * Shows a pause overlay on top of the state that was active before it, then runs a small menu
 * flow: resume, restart, or return to the main menu, with the last two behind yes/no confirmation
 * menus. OnEnter records the previous state and resets the fade, and Update dispatches on m_state
 * to one handler per screen. Draw renders the previous state first, then layers a darkening
 * rectangle, a centred background and the current menu over it. The Controller field must be
 * assigned before the state is entered, since OnEnter hands it to all three menus and OnExit
 * clears them again.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using XnLib;
using Button = Microsoft.Xna.Framework.Input.Buttons;
namespace FarmFury
{
   class PauseState : XnGameState<GameStates>
   {
       /// <summary>
       /// Seconds the fade-in runs before the menu accepts input and its text appears.
       /// </summary>
       private const float _START_TIME = 0.45f;
       /// <summary>
       /// Screens of the pause flow; Start is the fade-in, and Restart and ToMenu are the
       /// confirmation prompts.
       /// </summary>
       private enum State
	    {
	     Start,
         Main,
         Restart,
         ToMenu,
	   }

       private State m_state;//current

       //to control ui
       private XnMenu m_menu;
       private XnMenu m_restartMenu;
       private XnMenu m_toMenu;

       //bg
       private Texture2D m_pixel;
       private Texture2D m_background;
       private SpriteFont m_font;
       private SpriteFont m_titleFont;

       /// <summary>
       /// Pad that opened the pause; it is read in OnEnter, so set it before each ChangeState into
       /// this state.
       /// </summary>
       public  PlayerIndex Controller;

       /// <summary>
       /// Counts up during Start and is clamped to _START_TIME, which Draw uses to decide when to
       /// show text.
       /// </summary>
       private float m_timer;
       /// <summary>
       /// Alpha for the dark overlay and the background; it is raised only during Start.
       /// </summary>
       private int m_alpha;
       /// <summary>
       /// The state to resume, restart or shut down; it is also drawn underneath the overlay.
       /// </summary>
       private GameStates m_prevState;
       private bool m_isRestart;

       /// <summary>
       /// Set when a restart is confirmed and reset in OnEnter; PlayState.OnEnter reads it to tell
       /// a restart from a plain resume.
       /// </summary>
       public bool IsRestart
       {
           get { return m_isRestart; }
       }
       private bool m_isEnd;// to maintain the final image

       //constructor
       public PauseState(Game game)
           :base(game, Game1.ScreenBounds)
       {
           m_spriteBatch = new SpriteBatch(GraphicsDevice);

           //variables to build menu
           m_isRestart = m_isEnd = false;
           // Main menu items sit in a column 75 apart, at y = 280, 355 and 430.
           float x = 520f;
           float y = 280f;
           float distance = 75;
           m_menu = new XnMenu(null, Color.Gold, Color.White);
           m_menu.AddMenuItem("Resume", new Vector2(x,y));//return to game
           m_menu.AddMenuItem("Restart", new Vector2(x,y+distance));//restart after confirmed
           m_menu.AddMenuItem("Back to Menu", new Vector2(x,y+distance*2));//to main menu after confirmed

            // Both confirmation menus share one layout, Yes at y = 330 and No at 405, so index 0
            // is Yes and index 1 is No.
            x = 620f;
            y = 330;
            //restart menu
            m_restartMenu = new XnMenu(null, Color.Gold, Color.White);
            m_restartMenu.AddMenuItem("Yes", new Vector2(x, y));
            m_restartMenu.AddMenuItem("No", new Vector2(x, y+distance));

            //to menu
            m_toMenu = new XnMenu(null, Color.Gold, Color.White);
            m_toMenu.AddMenuItem("Yes", new Vector2(x, y));
            m_toMenu.AddMenuItem("No", new Vector2(x, y + distance));
       }

       //the game state manager calls this function when the game is started
       public override void Initialize()
       {
       }

       //the game stat manager calls this when the game is terminated
       public override void Shutdown()
       {
       }

       //the game state manager calls this when a game state is enter
       public override void OnEnter(GameStates prevState)
       {
           // Kept so that resume, restart and quit act on whichever state was paused.
           m_prevState = prevState;

           //texture
           m_font = TextureManager.UITexture.FontArial;
           m_titleFont = TextureManager.UITexture.FontMainMenu;
           m_pixel = TextureManager.Pixel;
           m_background = TextureManager.UITexture.PauseBackground;

           //variables to check
           m_timer = 0f;
           m_alpha = 0;
           m_state = State.Start;

           //ui setting
           m_menu.SelectTop();
           m_restartMenu.SelectTop();
           m_toMenu.SelectTop();
           // Hooks the pausing pad into each menu; OnExit undoes this with ClearControllers.
           m_menu.AddController(Controller);
           m_restartMenu.AddController(Controller);
           m_toMenu.AddController(Controller);
           // Cleared here so an earlier restart or quit does not leave Draw on the frozen-frame
           // path or keep the restart flag set.
           m_isRestart = false;
           m_isEnd = false;

       }

       //the game state manager calls this when a game state is exit
       public override void OnExit(GameStates nextState)
       {
           //we dont need texture anymore
           m_pixel = null;
           m_font = null;
           m_titleFont = null;
           m_background = null;
           m_font = null;

           // Pairs with the AddController calls in OnEnter.
           m_menu.ClearControllers();
           m_restartMenu.ClearControllers();
           m_toMenu.ClearControllers();
       }

       public override void Update(GameTime gameTime)
       {
           // Seconds since the last update, passed to whichever handler matches m_state.
           float delta = (float)gameTime.ElapsedGameTime.TotalSeconds;

           switch (m_state) 
           {
               case State.Start:
                   UpdateStart(delta);
                 
                   break;

               case State.Main:
                   UpdateMain(delta);
                 
                   break;

               case State.Restart:
                   UpdateRestart(delta);
                 
                   break;
               case State.ToMenu:
                   UpdateToMenu(delta);
              
                   break;
           }

       }

       //start pause menu
       public void UpdateStart(float delta)
       {
           //move on if start timer finished
           m_timer += delta;
           // For example, with 0.016 s steps the timer passes 0.45 on the 29th update; clamping it
           // lets Draw's >= test hold from then on.
           if (m_timer > _START_TIME) 
           {
               m_timer = _START_TIME;
               m_state = State.Main;
           }
           //add alpha
            m_alpha += 5;
       }

       //update main
       public void UpdateMain(float delta){
            // Menu input is read only in Main, so nothing can be chosen during the fade-in.
            m_menu.Update(delta);
            if (m_menu.HasMoved) 
                SoundManager.PlaySE(SEType.MenuMove);
            //if choose somethin
            if (m_menu.IsSelected)
            {
                SoundManager.PlaySE(SEType.MenuSelect);
                // Indices follow the order the items were added in the constructor: 0 Resume, 1
                // Restart, 2 Back to Menu.
                switch (m_menu.CurrentIndex)
                {
                    case 0:
                        // Both UI cursors are told to skip building this frame before control
                        // returns to the paused state.
                        UIManager.Cursors[0].SkipBuildThisFrame();
                        UIManager.Cursors[1].SkipBuildThisFrame();
                        Manager.ChangeState(m_prevState);
                        break;
                    case 1:
                        // Only swaps the screen; the confirmation menu is read from the next
                        // update on.
                        m_state = State.Restart;
                        break;
                    case 2:
                        m_state = State.ToMenu;
                        break;
                 }
            }
       }



       //update restart
       public void UpdateRestart(float delta){
               m_restartMenu.Update(delta);

               if (m_restartMenu.HasMoved)
                   SoundManager.PlaySE(SEType.MenuMove);

               if (m_restartMenu.IsSelected)
               {
                   SoundManager.PlaySE(SEType.MenuSelect);

                   switch (m_restartMenu.CurrentIndex)
                   {
                       case 0:
                           // Set before the state change so PlayState.OnEnter sees IsRestart and
                           // reactivates the players; m_isEnd makes Draw keep the last frame.
                           m_isRestart = true;
                           m_isEnd = true;
                           // Shutdown runs before Initialize so the paused state is rebuilt from
                           // scratch, then it is entered again.
                           Manager.GetState(m_prevState).Shutdown();
                           Manager.GetState(m_prevState).Initialize();
                           Manager.ChangeState(m_prevState);
                           break;
                       case 1:
                           m_state = State.Main;
                           // Resets the highlight so the prompt opens on Yes next time.
                           m_restartMenu.SelectTop();
                           break;
                   }
               }
       }

       //update to menu
       public void UpdateToMenu(float delta){
           m_toMenu.Update(delta);

           if (m_toMenu.HasMoved)
               SoundManager.PlaySE(SEType.MenuMove);

           if (m_toMenu.IsSelected)
           {
               SoundManager.PlaySE(SEType.MenuSelect);

               switch (m_toMenu.CurrentIndex)
               {
                   case 0:
                       // Music is stopped only if it is playing.
                       if (MediaPlayer.State == MediaState.Playing)
                       {
                           MediaPlayer.Stop();
                       }
                       // The paused state is shut down here; the transition state then initializes
                       // the menu state on a background thread and switches once 0.5 seconds have
                       // passed and loading has finished.
                       Manager.GetState(m_prevState).Shutdown();
                       (Manager.GetState(GameStates.Transition) as TransitionState).SetNextState(GameStates.Menu, 0.5f);
                       Manager.ChangeState(GameStates.Transition);
                       // Freezes drawing on the last frame while the transition takes over.
                       m_isEnd = true;
                       break;
                   case 1:
                       m_state = State.Main;
                       m_toMenu.SelectTop();
                       break;
               }
           }
       }

       public override void Draw(GameTime gameTime)
       {
         
           // Once a restart or quit is confirmed, only m_target is redrawn, in place of the
           // previous state and the menus.
           if (m_isEnd){
               GraphicsDevice.Clear(Color.Black);
               m_spriteBatch.Begin();
               m_spriteBatch.Draw(m_target, Vector2.Zero,Color.White);
               
               m_spriteBatch.End();
               return;
           }
            
            // Drawn first so the overlay and menu appear on top of the paused scene.
            Manager.GetState(m_prevState).Draw(gameTime);
           //we just draw the dark effect
            Rectangle rec = new Rectangle(0,
                                          0,
                                          GraphicsDevice.Viewport.Width,
                                          GraphicsDevice.Viewport.Height);
            
            m_spriteBatch.Begin();
            // A one-pixel texture stretched over the whole viewport and tinted black with m_alpha.
            m_spriteBatch.Draw(m_pixel, rec, new Color(0,0,0,m_alpha));
     
            //fix the x and y
            int x = Game1.ScreenBounds.Width/2 ;
            int y = Game1.ScreenBounds.Height/2 ;
            //draw
           
             m_spriteBatch.Draw(m_background,new Vector2(x,y), null,new Color(255, 255, 255, m_alpha), 
                             0f,new Vector2(m_background.Width/2,m_background.Height/2 )
                             , 1f, SpriteEffects.None, 0);

            // Titles and menus wait until the fade-in has finished.
            if (m_timer >= _START_TIME)
           {
                switch (m_state)
                    {
                        case State.Main:
                           // Titles and menu layout use fixed pixel positions.
                           m_spriteBatch.DrawString(m_titleFont, "Paused", new Vector2(550, 190), Color.White);
                               m_menu.Draw(m_spriteBatch, m_font, false);
                            break;
                        case State.Restart:
                            m_spriteBatch.DrawString(m_titleFont, "Do want to \nrestart?", new Vector2(535, 190), Color.White);
                               m_restartMenu.Draw(m_spriteBatch, m_font, false);
                            break;
                        case State.ToMenu://to menu
                            m_spriteBatch.DrawString(m_titleFont, "Do want to \nreturn to menu?", new Vector2(525, 190), Color.White);
                               m_toMenu.Draw(m_spriteBatch, m_font, false);
                            break;
                    }
           }
                m_spriteBatch.End();
       }
   }
}
