using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using XnLib;

namespace GameHost
{
    /// <summary>
    /// A plain game loop for the engine library's scenarios: input is read first each frame, as
    /// the game does, then OnUpdate, then the components.
    /// </summary>
    public class BareGame : Game
    {
        public Action OnUpdate;

        public BareGame()
        {
            new GraphicsDeviceManager(this);
        }

        protected override void Update(GameTime gameTime)
        {
            XnInput.Update((float)gameTime.ElapsedGameTime.TotalSeconds);
            OnUpdate?.Invoke();
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            base.Draw(gameTime);
        }
    }

    /// <summary>
    /// A game on the engine library's own XnEngine, whose states are the two that AddStates adds.
    /// </summary>
    public class EngineGame : XnEngine
    {
        public XnGameStateManager<string> States
        {
            get { return m_stateManager; }
        }

        protected override void AddStates()
        {
            m_stateManager.AddState("first", new XnLibScenarios.NoteState(this, "first"));
            m_stateManager.AddState("second", new XnLibScenarios.NoteState(this, "second"));
        }
    }
}
