/*
 * Base class for game states keyed by T. Both constructors fetch the state manager, content
 * manager and graphics manager from the game's service container. Only the bounds constructor
 * creates the sprite batch and the off-screen render target, and Begin and End need both. Each
 * frame, Begin sends drawing to that target and clears it, and End switches back to the screen and
 * stretches the target over the whole viewport.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using System.Xml.Serialization;

namespace XnLib
{
    public abstract class XnGameState<T>
    {
        private XnGameStateManager<T> m_manager;
        private ContentManager m_content;
        private GraphicsDeviceManager m_graphics;
        private Game m_game;

        protected SpriteBatch m_spriteBatch;
        protected RenderTarget2D m_target;
        protected Rectangle m_gameBounds;
        public XnGameState(Game game)
        {
            m_game = game;
            // Because the lookups use "as", a service that is not registered leaves its field null
            // instead of throwing here.
            m_manager = game.Services.GetService(typeof(XnGameStateManager<T>)) as XnGameStateManager<T>;
            m_content = game.Services.GetService(typeof(ContentManager)) as ContentManager;
            m_graphics = game.Services.GetService(typeof(GraphicsDeviceManager)) as GraphicsDeviceManager;
        }
        public XnGameState(Game game, Rectangle gameBounds)
        {
            m_game = game;
            m_gameBounds = gameBounds;
            m_manager = game.Services.GetService(typeof(XnGameStateManager<T>)) as XnGameStateManager<T>;
            m_content = game.Services.GetService(typeof(ContentManager)) as ContentManager;
            m_graphics = game.Services.GetService(typeof(GraphicsDeviceManager)) as GraphicsDeviceManager;
            m_spriteBatch = new SpriteBatch(GraphicsDevice);
            // The target is sized to the bounds and not to the window. For example, 320x240 bounds
            // give a 320x240 target whatever the screen size is.
            m_target = new RenderTarget2D(GraphicsDevice, m_gameBounds.Width, m_gameBounds.Height);
        }
        public Game Game
        {
            get { return m_game; }
        }
        public XnGameStateManager<T> Manager
        {
            get { return m_manager; }
        }
        public GraphicsDeviceManager Graphics
        {
            get { return m_graphics; }
        }
        public GraphicsDevice GraphicsDevice
        {
            // This is read through the graphics manager on every access, so it needs that service
            // to have been found.
            get { return m_graphics.GraphicsDevice; }
        }
        public ContentManager Content
        {
            get { return m_content; }
        }
        public SpriteBatch GetSpriteBatch
        {
            get { return m_spriteBatch; }
        }
        public RenderTarget2D RenderTarget
        {
            get { return m_target; }
        }
        public void Begin()
        {


            GraphicsDevice.SetRenderTarget(m_target);
            GraphicsDevice.Clear(Color.Black);

        }
        public void Begin(Color clearColour)
        {

            GraphicsDevice.SetRenderTarget(m_target);
            GraphicsDevice.Clear(clearColour);

        }
        public void End()
        {
            // This restores the back buffer before the target is drawn, since a render target
            // cannot be drawn onto itself.
            GraphicsDevice.SetRenderTarget(null);

            m_spriteBatch.Begin();
            // A 320x240 target in a 1280x720 viewport is scaled by 4 horizontally and 3
            // vertically.
            m_spriteBatch.Draw(m_target, new Rectangle(0, 0, GraphicsDevice.Viewport.Width, GraphicsDevice.Viewport.Height), Color.White);
            m_spriteBatch.End();
        }
        public abstract void Update(GameTime gameTime);
        public abstract void Draw(GameTime gameTime);
        public abstract void Initialize();
        public abstract void Shutdown();
        /// <summary>
        /// OnEnter receives the key of the state being left, and OnExit receives the key of the
        /// state coming next.
        /// </summary>
        public abstract void OnEnter(T prevState);
        public abstract void OnExit(T nextState);

    }

}
