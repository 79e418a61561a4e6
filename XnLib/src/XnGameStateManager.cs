using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace XnLib
{
	/// <summary>
	/// Master class that manages gamestates.
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public class XnGameStateManager<T>
	{
		// private data members
        bool m_isChangeStateThisFrame;
        // whether the pending change calls OnExit on the state it leaves
        bool m_isCallExitThisFrame;
        // dictionary that holds all game states
        private Dictionary<T, XnGameState<T>> m_gameStates = new Dictionary<T, XnGameState<T>>();

        T m_currentState = default(T);
        T m_nextState = default(T);

        // constructor

		public XnGameStateManager(Game game, GraphicsDeviceManager graphics)
        {
			// AddService throws if the type is already registered. A game can therefore hold only
			// one manager per T, and ContentManager and GraphicsDeviceManager must not already be
			// registered.
			game.Services.AddService(typeof(ContentManager), game.Content);
			game.Services.AddService(typeof(GraphicsDeviceManager), graphics);

			// register game state manager as a service

			game.Services.AddService(typeof(XnGameStateManager<T>), this);
		}

		// public properties
		public Dictionary<T, XnGameState<T>> GameStates
        {
            get { return m_gameStates; }
            set { m_gameStates = value; }
        }

        public T CurrentState
        {
            get { return m_currentState; }
            set { m_currentState = value; }
        }

        public XnGameState<T> CurrentGameState
        {
            // Throws KeyNotFoundException if no state is stored under the current key.
            get { return m_gameStates[m_currentState]; }
            set { m_gameStates[m_currentState] = value; }
        }

		// public methods
		public XnGameState<T> GetState(T type)
		{
			return m_gameStates[type];
		}

        //Add a new game state
        public void AddState(T key, XnGameState<T> toAdd)
        {
            m_gameStates.Add(key, toAdd);

            // if this is the first added state, then it becomes the current state also!
            if (m_currentState == null)
            {
                m_currentState = key;
                toAdd.OnEnter(key);
            }
        }

        // Remove a game state
        public bool RemoveState(T key)
        {
            return m_gameStates.Remove(key);
        }

        public void Update(GameTime gameTime)
        {
            // get current game state
            XnGameState<T> current = null;

            // we have a collection then proceeed
            if (m_gameStates.TryGetValue(m_currentState, out current))
            {
                // A current key without a state is skipped silently, for example after Clear.
                current.Update(gameTime);
            }
        }

        // Draw the current game state and change states
        public void Draw(GameTime gameTime)
        {
            // get current game state
            XnGameState<T> current = null;

            // we have a collection then proceeed
            if (m_gameStates.TryGetValue(m_currentState, out current))
            {
                current.Draw(gameTime);
            }

            // if were changing states
            if (m_isChangeStateThisFrame)
            {
                // The switch waits until the old state has drawn, so a frame never mixes states.
                // The new state first updates on the next frame.
                m_isChangeStateThisFrame = false;

                // The old key is saved because OnExit receives the next key and OnEnter the
                // previous one, after m_currentState is overwritten. This throws if the next key
                // was never added.
                T previousState = m_currentState;
                if (m_isCallExitThisFrame)
                    CurrentGameState.OnExit(m_nextState);
                m_currentState = m_nextState;
                CurrentGameState.OnEnter(previousState);
            }

        }

        // Change state
        public void ChangeState(T newState)
        {
            m_isChangeStateThisFrame = true;
            m_isCallExitThisFrame = true;
            m_nextState = newState;
        }

        // change state with the ability to not call exit on current state
        public void ChangeState(T newState, bool doCallExit)
        {
            m_isChangeStateThisFrame = true;
            m_isCallExitThisFrame = doCallExit;
            m_nextState = newState;
        }

        // destroy every game state
        public void Clear()
        {
            // shut down every game state
            foreach (KeyValuePair<T, XnGameState<T>> kvp in m_gameStates)
            {
                // The current key survives Clear, so Update and Draw do nothing until a state
                // under that key is added again.
                kvp.Value.Shutdown();
            }

            // dump them all!
            m_gameStates.Clear();
        }
	}
}
