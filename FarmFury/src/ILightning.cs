using Microsoft.Xna.Framework.Graphics;

namespace FarmFury
{
    /// <summary>
    /// A lightning effect that fades out by itself.
    /// </summary>
    interface ILightning
    {
        void Update();
        bool IsComplete { get; }
        /// <summary>
        /// Draws inside a SpriteBatch the caller has already begun.
        /// </summary>
        void Draw(SpriteBatch sp);
    }
}
