using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using XnLib;
namespace FarmFury
{
    /// <summary>
    /// Logo splash: the black cover fades away, then fades back, and the game moves to the menu at
    /// 2.5 seconds.
    /// </summary>
    class SplashScreen : XnGameState<GameStates>
    {
        //constants
        public const float _START_DRAW = 1f;
        public const float _START_FADE = 1.75f;
        public const float _TO_MENU_TIME = 2.5f;

        private Texture2D m_logo;// texture
        private float m_Timer;// timer
        private Color m_Colour;// fader


        //constructer
        public SplashScreen(Game game, SpriteBatch sp)
            :base(game, Game1.ScreenBounds)
        {
            
            m_spriteBatch = sp;
            m_Timer = 0f;
            // Starts fully black over the logo; the alpha drops by 2 each frame, which clears it
            // in about 128 frames.
            m_Colour = new Color(0, 0, 0,255);
            m_logo = this.Content.Load<Texture2D>("logo");
            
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
        }

        //the game state manager calls this when a game state is exit
        public override void OnExit(GameStates nextState)
        {
            // The logo is disposed here, so this state cannot be drawn again after it is left.
            m_logo.Dispose();
            m_logo = null;
            m_spriteBatch = null;
          
        }

        //game state manager calls this when game state needs to update
        public override void Update(GameTime gameTime)
        {
            float delta = (float)gameTime.ElapsedGameTime.TotalSeconds;

            //count timer
            m_Timer += delta;

                //fade in and out
                if (m_Timer < _START_FADE)
                {//fade out

                    // Checked in int before it is written to the byte, so the byte value never
                    // wraps below zero.
                    if (m_Colour.A - 2 < 0)
                    {
                        m_Colour.A = 0;
                    }
                    else
                    {
                        m_Colour.A -= 2;
                    }
                }
                else
                {//fade in
                    // The same check is made against 255 so the byte value never wraps when the
                    // alpha is raised by 10.
                    if (m_Colour.A + 10 > 255)
                    {
                        m_Colour.A = 255;
                    }
                    else
                    {
                        m_Colour.A += 10;
                    }
                }
                if (m_Timer >= _TO_MENU_TIME)
                {//move to main menu
                    Manager.ChangeState(GameStates.Menu);
                }
        }

        //game state manager calls this when to draw
        public override void Draw(GameTime gameTime)
        {
            //color
            Begin();
           
            m_spriteBatch.Begin();
            Vector2 logoCentre = new Vector2(m_logo.Width / 2, m_logo.Height / 2);
            Vector2 screenCentre = new Vector2(Game1.ScreenBounds.Width / 2, Game1.ScreenBounds.Height / 2);
            m_spriteBatch.Draw(m_logo, screenCentre, null, 
                        Color.White, 0f, logoCentre, 1f, SpriteEffects.None, 0f);

            // A full-screen pixel tinted with m_Colour lies over the logo and acts as the fade.
            m_spriteBatch.Draw(TextureManager.Pixel, Game1.ScreenBounds, null,m_Colour);
            m_spriteBatch.End();

            End();
        }
    }
}
