using Microsoft.Xna.Framework;

namespace FarmFury
{
    /// <summary>
    /// Angle constants in radians.
    /// </summary>
    static class XnaGame
    {
        public const float HALF_PI = MathHelper.PiOver2;
        public const float TWO_PI = MathHelper.TwoPi;
        public const float QUATER_PI = MathHelper.PiOver4;
    }
}
