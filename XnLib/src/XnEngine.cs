using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XnLib;

/// <summary>
/// Game engine implementation using <see cref="XnGameStateManager{T}"/>.
/// </summary>
public class XnEngine : Game
{
	protected GraphicsDeviceManager m_graphics;
	protected SpriteBatch m_spriteBatch;
	protected XnGameStateManager<string> m_stateManager;

	/// <summary>
	/// The window size is fixed here and copied into the back buffer and into XnGameInfo in the
	/// constructor.
	/// </summary>
	protected int m_screenWidth = 1280;
	protected int m_screenHeight = 720;

	/// <summary>
	/// Default constructor, sets up the window and the game info
	/// </summary>
	public XnEngine()
	{
		m_graphics = new GraphicsDeviceManager(this);
		Content.RootDirectory = "Content";

		m_graphics.PreferredBackBufferWidth = m_screenWidth;
		m_graphics.PreferredBackBufferHeight = m_screenHeight;

		// The graphics device has not been created yet at this point, so this first assemble sees
		// the device before it exists.
		XnGameInfo.Assemble(m_screenWidth, m_screenHeight, m_graphics.GraphicsDevice);
	}

	protected override void Initialize()
	{
		XnUtility.Initialize();

		// init resource manager
		XnResource.Initialize(this);

		// base.Initialize creates the graphics device and then calls LoadContent, so the sprite
		// batch and state manager exist after this call.
		base.Initialize();

		// Assembled again once the graphics device exists, replacing the values from the
		// constructor.
		XnGameInfo.Assemble(m_screenWidth, m_screenHeight, m_graphics.GraphicsDevice);
	}


	/// <summary>
	/// Sets up the state manager and loads the states
	/// </summary>
	protected override void LoadContent()
	{
		// Registered under the key "base", so a second engine instance in the same process would
		// throw on the duplicate key.
		m_spriteBatch = XnResource.CreateSpriteBatch(base.GraphicsDevice, "base");

		m_stateManager = new XnGameStateManager<string>(this, m_graphics);
		AddStates();
	}

	/// <summary>
	/// Add your states here. Instantiante and store state keys in a const field. Called at the end of
	/// LoadContent, once the state manager exists.
	/// </summary>
	protected virtual void AddStates()
	{
	}

	/// <summary>
	/// Allows the game to accept input and perform game logic
	/// </summary>
	/// <param name="gameTime">A variable to find current game time</param>
	protected override void Update(GameTime gameTime)
	{
		float delta = (float)gameTime.ElapsedGameTime.TotalSeconds;
		// Input is polled before base.Update so that components updated this frame see the current
		// input state.
		XnInput.Update(delta);

		base.Update(gameTime);
	}

	/// <summary>
	/// Draws the game
	/// </summary>
	/// <param name="gameTime">A variable to find current game time</param>
	protected override void Draw(GameTime gameTime)
	{
		base.Draw(gameTime);
	}
}
