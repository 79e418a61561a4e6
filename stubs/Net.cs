// Stand-in for XNA's Microsoft.Xna.Framework.Net (Xbox LIVE and System Link network sessions),
// which MonoGame does not have. Networking is not rebuilt: a session is created, updated and
// disposed, and nobody ever joins, so none of its events is raised. Only the members the game
// calls are here.
using System;

namespace Microsoft.Xna.Framework.Net
{
    public enum NetworkSessionType
    {
        Local,
        SystemLink,
        PlayerMatch,
        Ranked
    }

    public class NetworkSessionProperties
    {
    }

    public class GameStartedEventArgs : EventArgs
    {
    }

    public class GameEndedEventArgs : EventArgs
    {
    }

    public class GamerJoinedEventArgs : EventArgs
    {
    }

    public class GamerLeftEventArgs : EventArgs
    {
    }

    public class NetworkSessionEndedEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Stand-in for a network session that nobody joins.
    /// </summary>
    public class NetworkSession : IDisposable
    {
        public bool AllowJoinInProgress;
        public bool IsDisposed { get; private set; }

        public event EventHandler<GameStartedEventArgs> GameStarted;
        public event EventHandler<GameEndedEventArgs> GameEnded;
        public event EventHandler<GamerJoinedEventArgs> GamerJoined;
        public event EventHandler<GamerLeftEventArgs> GamerLeft;
        public event EventHandler<NetworkSessionEndedEventArgs> SessionEnded;

        public static NetworkSession Create(NetworkSessionType sessionType, int maxLocalGamers, int maxGamers, int privateGamerSlots, NetworkSessionProperties sessionProperties)
        {
            return new NetworkSession();
        }

        /// <summary>
        /// Nobody is on the network, so there is nothing to send or receive.
        /// </summary>
        public void Update()
        {
        }

        public void Dispose()
        {
            IsDisposed = true;
        }
    }
}
