/*
 * Holds the match's sprites in one value type; copying a GameTex copies only the references, so
 * every copy shares the same loaded textures and factory arrays.
 */
using Microsoft.Xna.Framework.Graphics;

namespace FarmFury
{
    /// <summary>
    /// The match's textures, filled by TextureManager.LoadTextures. The factory arrays hold
    /// levels 1 to 5.
    /// </summary>
    public struct GameTex
    {
        public Texture2D[] CowFactories;
        public Texture2D[] MouseFactories;
        public Texture2D[] CowFactoriesFlip;
        public Texture2D[] MouseFactoriesFlip;

        /// <summary>
        /// Any field left unassigned stays null, since a struct's default zeroes every reference.
        /// </summary>
        public Texture2D Animals;
        public Texture2D Mouse;
        public Texture2D Cow;
        public Texture2D Flag;
        public Texture2D Hoover;
        public Texture2D Office;
        public Texture2D White;
        public Texture2D Decoy;
        public Texture2D Ninja;
        public Texture2D Shuriken;
        public Texture2D MouseFlip;
        public Texture2D CowFlip;
        public Texture2D OfficeFlip;
    }
}
