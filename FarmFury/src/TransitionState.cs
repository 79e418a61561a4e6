using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Threading;
using XnLib;
namespace FarmFury
{
    /// <summary>
    /// Loading screen: runs the next state's Initialize on a background thread and changes state
    /// only when loading has ended and the minimum time has passed.
    /// </summary>
    class TransitionState : XnGameState<GameStates>
    {
        //constants
        private const float _TEXT_CHANGE_TIME = 0.25f;
        private const int _MIN_DOT_COUNT = 0;
        private const int _MAX_DOT_COUNT = 3;

        //fields
        private float m_timer;
        private float m_transitionTime;
        private GameStates m_nextState;
        private SpriteFont m_font;
        private int m_dotCount;
        private float m_textTimer;
        private Thread m_loadingThread;

        //constructor
        public TransitionState(Game game, float transitionPeriod, SpriteBatch sp)
            : base(game, Game1.ScreenBounds)
        {
            m_transitionTime = transitionPeriod;
            m_timer = 0f;
            m_textTimer = 0f;
            m_dotCount = 1;
            m_nextState = GameStates.Transition;
            m_spriteBatch = sp;
            m_loadingThread = null;            
        }

        //game state manager calls this when the game is started 
        public override void Initialize()
        {
        }

        //game state manager calls this when the game is terminated 
        public override void Shutdown()
        {
        }

        //game state manager calls this when a game state is entered 
        public override void OnEnter(GameStates prevState)
        {
            m_font = TextureManager.UITexture.FontMainMenu;
            // Initialize runs off the main thread; the change waits for IsAlive to become false,
            // so the state is not entered half built.
            ThreadStart loading = delegate()
            {
                (Manager.GetState(m_nextState)).Initialize();
            };
            m_loadingThread = new Thread(loading);
            // A background thread does not keep the process alive if the game exits during
            // loading.
            m_loadingThread.IsBackground = true;
            m_loadingThread.Start();
        }

        //game state manager calls this when a game state is exited 
        public override void OnExit(GameStates nextState)
        {
            m_textTimer = m_timer = 0f;
            m_dotCount = 1;
            
            // Menu becomes the default target when SetNextState is not called before the next
            // entry.
            m_nextState = GameStates.Menu;
            m_font = null;
            m_loadingThread = null;
        }

        //game num sets the next state to load after transition 
        public void SetNextState(GameStates nextState, float transitionPeriod)
        {
            m_nextState = nextState;
            m_transitionTime = transitionPeriod;
        }

        //game state manager calls this when the game needs to update 
        public override void Update(GameTime gameTime)
        {
            float delta = (float)gameTime.ElapsedGameTime.TotalSeconds;

            m_timer += delta;
            // Both the minimum display time and the end of loading are required before the state
            // changes.
            if (m_timer >= m_transitionTime && m_loadingThread.IsAlive == false)
            {
                m_timer = 0f;
                Manager.ChangeState(m_nextState);
            }

            
            m_textTimer += delta;
            if (m_textTimer >= _TEXT_CHANGE_TIME)
            {
                m_textTimer = 0f;
                m_dotCount++;
                if (m_dotCount > _MAX_DOT_COUNT)
                {
                    // The dots cycle 1, 2, 3, 0, 1, with one step every 0.25 seconds.
                    m_dotCount = _MIN_DOT_COUNT;
                }
            }
        }

        //game state manager calls this when the game needs to draw 
        public override void Draw(GameTime gameTime)
        {
            Begin();
            m_spriteBatch.Begin();
            string text = "Loading";
            for (int i = 0; i < m_dotCount; i++)
            {
                text += ".";
            }
            // Measured on the full "Loading..." text so the position does not move as dots are
            // added; the diagonal moves it further left than the width alone would.
            Vector2 length = m_font.MeasureString("Loading...");
            float diagonal = length.Length();
            Vector2 pos = new Vector2(GameManager.GameBounds.Right - diagonal, GameManager.GameBounds.Bottom - length.Y);
            m_spriteBatch.DrawString(m_font, text, pos, Color.Wheat);
            m_spriteBatch.End();
            End();
        }
    }
}
