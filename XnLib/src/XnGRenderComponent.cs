using Microsoft.Xna.Framework.Graphics;

namespace XnLib
{
    /// <summary>
    /// The base class for rendering components.
    /// </summary>
    public abstract class XnGRenderComponent : XnGameComponent
    {
        /// <summary>
        /// Gets the texture of the component.
        /// </summary>
        /// <returns>The texture of the RenderComponent.</returns>
        public abstract Texture2D GetTex();
        /// <summary>
        /// Renders the component.
        /// </summary>
        /// <param name="sb">A SpriteBatch that is being using to render.</param>
        public abstract void Render(SpriteBatch sb);
        /// <summary>
        /// Gets the ID of the component type.
        /// </summary>
        /// <returns>“RenderComponent”.</returns>
        public override string GetFamilyID()
        {
            // Every render component reports the same family ID, so components are grouped by this
            // string and not by their concrete type.
            return "RenderComponent";
        }
    }
}
