/*
 * Groups the interface's textures and fonts in one value type that UIManager reads through
 * TextureManager.UITexture; copies share the same texture, array and font objects.
 */
using Microsoft.Xna.Framework.Graphics;

namespace FarmFury
{
    /// <summary>
    /// The interface's textures and fonts, filled by TextureManager.LoadTextures.
    /// </summary>
    public struct UITex
    {
        /// <summary>
        /// UIManager uses this width to start the cursors half way between the side bar and the
        /// centre line.
        /// </summary>
        public Texture2D SideBar;
        public Texture2D Button_CowFactory;
        public Texture2D Button_MouseFactory;
        public Texture2D Button_Upgrade;
        public Texture2D NoButton_CowFactory;
        public Texture2D NoButton_Upgrade;
        public Texture2D NoButton_MouseFactory;
        public Texture2D[] Button_Special;
        public Texture2D[] NoButton_Special;
        public Texture2D[] SideCharaImage;
        public Texture2D Circle;
        public Texture2D Popup;
        public Texture2D Cursor;
        public Texture2D Cursor2;
        public Texture2D DottedLine;
        public Texture2D HealthBar;
        public Texture2D Bar;
        /// <summary>
        /// UIManager places the second top bar this width in from the field's right edge.
        /// </summary>
        public Texture2D TopBar;
        public Texture2D Tile;
        public Texture2D PauseBackground;

        public SpriteFont FontArial;
        public SpriteFont FontBigArial;
        public SpriteFont FontSmallArial;
        public SpriteFont FontMainMenu;
        public SpriteFont FontMenuName;
    }
}
