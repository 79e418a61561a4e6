/*
 * A game state that holds a single system-link network session and drives it. Initialize creates
 * the session, Update pumps it each frame, and Shutdown and the SessionEnded handler dispose it.
 * Every use first checks for null and IsDisposed, because the end-of-session event can dispose the
 * session while the state still holds the reference. Apart from SessionEnded, the handlers
 * registered in CreateSesion have empty bodies.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using XnLib;

namespace FarmFury
{
    class NetworkGameState : XnGameState<GameStates>
    {
        /// <summary>
        /// This stays non-null after disposal, so later code relies on IsDisposed.
        /// </summary>
        private NetworkSession m_networkSession;
        

        public NetworkGameState(Game game)
            :base(game, Game1.ScreenBounds)
        {
            
        }

        public override void Initialize()
        {
            this.CreateSesion();
        }

        public override void Shutdown()
        {
            // The IsDisposed check skips a second dispose when SessionEnded has already done it.
            if (m_networkSession != null && !m_networkSession.IsDisposed)
            {
                m_networkSession.Dispose();
            }
        }

        public override void OnEnter(GameStates prevState)
        {
            
        }
        public override void OnExit(GameStates nextState)
        {
            
        }

        /// <summary>
        /// Any earlier session is disposed before a new one is made, so calling this again leaves
        /// only one session open.
        /// </summary>
        protected void CreateSesion()
        {
           //Close the network session if there is one
            if(m_networkSession != null && !m_networkSession.IsDisposed)
            {
                m_networkSession.Dispose();
            }

            //Setup session properties
            NetworkSessionProperties properties = new NetworkSessionProperties();

            // The arguments allow one local gamer and two gamers in total, with one of the two
            // slots private.
            m_networkSession = NetworkSession.Create(NetworkSessionType.SystemLink, 1, 2, 1, properties);
            // A second gamer can join after the game has started.
            m_networkSession.AllowJoinInProgress = true;

            //Setup the session events
            m_networkSession.GameStarted += new EventHandler<GameStartedEventArgs>(NetworkSessionGameStart);
            m_networkSession.GameEnded += new EventHandler<GameEndedEventArgs>(NetworkSessionGameEnd);
            m_networkSession.GamerJoined += new EventHandler<GamerJoinedEventArgs>(NetworkSessionJoined);
            m_networkSession.GamerLeft += new EventHandler<GamerLeftEventArgs>(NetworkSessionLeave);
            m_networkSession.SessionEnded += new EventHandler<NetworkSessionEndedEventArgs>(NetworkSessionEnded);
        }

        /// <summary>
        /// In XNA, the session only sends and receives data and raises the events above during
        /// Update, so without this call none of the handlers would run.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            //Update the session
            if(m_networkSession != null && !m_networkSession.IsDisposed)
            {
                m_networkSession.Update();
            }
        }

        public override void Draw(GameTime gameTime)
        {
            
        }

        private void NetworkSessionGameStart(object sender, GameStartedEventArgs e)
        {
            
        }

        private void NetworkSessionGameEnd(object sender, GameEndedEventArgs e)
        {
            
        }

        private void NetworkSessionJoined(object sender, GamerJoinedEventArgs e)
        {
            //Player joined the game
        }

        private void NetworkSessionLeave(object sender, GamerLeftEventArgs e)
        {
            //Player left the game
        }

        private void NetworkSessionEnded(object sender, NetworkSessionEndedEventArgs e)
        {
            //networkssion has ended
            if(m_networkSession != null && !m_networkSession.IsDisposed)
            {
                // Disposes on the event itself. The reference is kept, and the IsDisposed checks
                // elsewhere cover it.
                m_networkSession.Dispose();
            }
        }
    }
}
