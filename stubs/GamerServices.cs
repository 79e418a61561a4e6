// Stand-in for XNA's Microsoft.Xna.Framework.GamerServices (Xbox LIVE sign-in and the Xbox Guide),
// which MonoGame does not have. Xbox LIVE is not rebuilt: the component does nothing and the Guide
// is never visible. Only the members the game calls are here.
using Microsoft.Xna.Framework;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// Stand-in for the sign-in component: a game component that does nothing.
    /// </summary>
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }
    }

    /// <summary>
    /// Stand-in for the Xbox Guide: there is none, so it is never visible.
    /// </summary>
    public static class Guide
    {
        public static bool IsVisible
        {
            get { return false; }
        }
    }
}
