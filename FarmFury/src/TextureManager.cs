/*
 * Loads every texture and font the game draws with into static fields and into the grouped
 * UITexture and GameTextures members, and offers small lookups over them. LoadTextures has to run
 * once before any of these fields or the icon lookups are read; until then they hold their default
 * values. Numbered assets are loaded in loops in which array slot i holds file number i + 1.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace FarmFury
{
    /// <summary>
    /// This is a static TextureManager class because
    /// the contents of it there are unchanging. If you
    /// were to load differnet Textures for whatever reason,
    /// all you need to do is change the definition of the
    /// LoadTextures method.
    /// </summary>
    static class TextureManager
    {
        /// <summary>
        /// Grouped UI and game textures. Their members are assigned one by one inside LoadTextures.
        /// </summary>
        public static UITex UITexture;
        public static GameTex GameTextures;

        /// <summary>
        /// Five gore textures, gore1 to gore5, filled by LoadTextures.
        /// </summary>
        public static Texture2D[] GoreBits;

        public static Texture2D Pixel;
        public static SpriteFont BasicFont;
        public static SpriteFont DebugFont;
        public static Texture2D BottomBar;
        public static Texture2D SideBoarder;
        public static Texture2D LightningSegment;
        public static Texture2D HalfCircle;

        /// <summary>
        /// Indexes the six special-button textures by the character's enum value, so value 0 gives
        /// special1. Values outside 0 to 5 throw IndexOutOfRangeException.
        /// </summary>
        public static Texture2D GetSpecialIcon(CharacterType chara)
        {
            return UITexture.Button_Special[(int)chara];
        }
        /// <summary>
        /// Same indexing as GetSpecialIcon, over the noSpecial textures.
        /// </summary>
        public static Texture2D GetNoSpecialIcon(CharacterType chara)
        {
            return UITexture.NoButton_Special[(int)chara];
        }

        public static Texture2D MenuCursor;

        /// <summary>
        /// This function loads all textures.
        /// </summary>
        /// <param name="game">Current Game object that
        /// contains this as its ContentManager</param>
        public static void LoadTextures(Game1 game)
        {
            // The gore loop below reads this length, so changing it changes how many gore files
            // are loaded.
            GoreBits = new Texture2D[5];

            // Each Load goes through the game's ContentManager, which throws ContentLoadException
            // when an asset name cannot be found.
            Pixel = game.Content.Load<Texture2D>("pixel");
            BasicFont = game.Content.Load<SpriteFont>("UI/Arial");
            BottomBar = game.Content.Load<Texture2D>("bottomLine");
            SideBoarder = game.Content.Load<Texture2D>("UI/leftBoader");
            LightningSegment = game.Content.Load<Texture2D>("Particles/Lightning Segment");
            HalfCircle = game.Content.Load<Texture2D>("Particles/Half Circle");

            UITexture.SideBar = game.Content.Load<Texture2D>("UI/sidebar");
            UITexture.Button_CowFactory = game.Content.Load<Texture2D>("UI/cowb");
            UITexture.Button_MouseFactory = game.Content.Load<Texture2D>("UI/mouseb");
            UITexture.Button_Upgrade = game.Content.Load<Texture2D>("UI/upgrade");

            UITexture.NoButton_CowFactory = game.Content.Load<Texture2D>("UI/noCowb");
            UITexture.NoButton_Upgrade = game.Content.Load<Texture2D>("UI/noUpgrade");
            UITexture.NoButton_MouseFactory = game.Content.Load<Texture2D>("UI/noMouseb");

            // Six characters. Slot i of each array holds file number i + 1, so slot 2 holds
            // special3, noSpecial3 and SideCharaImage3.
            int count = 6;
            UITexture.Button_Special = new Texture2D[count];
            UITexture.NoButton_Special = new Texture2D[count];
            UITexture.SideCharaImage = new Texture2D[count];
            for (int i = 0; i < count; i++)
            {
                string num = (i + 1).ToString();
                UITexture.Button_Special[i] = game.Content.Load<Texture2D>("UI/Buttons/special" + num);
                UITexture.NoButton_Special[i] = game.Content.Load<Texture2D>("UI/Buttons/noSpecial" + num);
                UITexture.SideCharaImage[i] = game.Content.Load<Texture2D>("UI/SideChara/SideCharaImage" + num);
            }

            UITexture.Circle = game.Content.Load<Texture2D>("UI/circle");
            UITexture.Popup = game.Content.Load<Texture2D>("UI/popup");
            UITexture.Cursor = game.Content.Load<Texture2D>("UI/cursor");
            UITexture.DottedLine = game.Content.Load<Texture2D>("UI/dline");
            UITexture.HealthBar = game.Content.Load<Texture2D>("UI/hb");
            UITexture.Bar = game.Content.Load<Texture2D>("UI/bar");
            UITexture.TopBar = game.Content.Load<Texture2D>("UI/TopBar");
            UITexture.Tile = game.Content.Load<Texture2D>("UI/tile");
            UITexture.PauseBackground = game.Content.Load<Texture2D>("Menu/pause");
            // Same asset as BasicFont above.
            UITexture.FontArial = game.Content.Load<SpriteFont>("UI/Arial");
            UITexture.FontBigArial = game.Content.Load<SpriteFont>("UI/BigArial");
            UITexture.FontSmallArial = game.Content.Load<SpriteFont>("UI/ArialSmall");
            UITexture.FontMainMenu = game.Content.Load<SpriteFont>("Menu/menuFont");
            UITexture.FontMenuName = game.Content.Load<SpriteFont>("UI/MenuCharaName");

            // Five levels for each factory kind, with the Right-suffixed versions in the Flip
            // arrays. Slot 0 holds cowf1, and so on.
            GameTextures.CowFactories = new Texture2D[5];
            GameTextures.MouseFactories = new Texture2D[5];
            GameTextures.CowFactoriesFlip = new Texture2D[5];
            GameTextures.MouseFactoriesFlip = new Texture2D[5];

            for (int i = 0; i < 5; i++)
            {
                GameTextures.CowFactories[i] = game.Content.Load<Texture2D>("Game/cowf" + (i + 1));
                GameTextures.MouseFactories[i] = game.Content.Load<Texture2D>("Game/mousef" + (i + 1));
                GameTextures.CowFactoriesFlip[i] = game.Content.Load<Texture2D>("Game/cowfRight" + (i + 1));
                GameTextures.MouseFactoriesFlip[i] = game.Content.Load<Texture2D>("Game/mousefRight" + (i + 1));
            }

            GameTextures.Animals = game.Content.Load<Texture2D>("Game/Animals");
            GameTextures.Mouse = game.Content.Load<Texture2D>("Game/mouse");
            GameTextures.Cow = game.Content.Load<Texture2D>("Game/cow");
            GameTextures.Flag = game.Content.Load<Texture2D>("Game/flag");
            GameTextures.Hoover = game.Content.Load<Texture2D>("Game/hoover");
            GameTextures.Office = game.Content.Load<Texture2D>("Game/foffice");
            GameTextures.White = game.Content.Load<Texture2D>("Game/White");
            GameTextures.Decoy = game.Content.Load<Texture2D>("Game/decoy");
            GameTextures.Ninja = game.Content.Load<Texture2D>("Game/Ninja");
            GameTextures.Shuriken = game.Content.Load<Texture2D>("Game/Shuriken");
            GameTextures.MouseFlip = game.Content.Load<Texture2D>("Game/mouseFlip");
            GameTextures.CowFlip = game.Content.Load<Texture2D>("Game/cowFlip");
            GameTextures.OfficeFlip = game.Content.Load<Texture2D>("Game/fofficeRight");

            for (int i = 0; i < GoreBits.Length; i++)
            {
                GoreBits[i] = game.Content.Load<Texture2D>("Gore/gore" + (i + 1));
            }

            UITexture.Cursor2 = game.Content.Load<Texture2D>("UI/cursorW");
            MenuCursor = game.Content.Load<Texture2D>("Menu/menuCursor");

        }

        /// <summary>
        /// Radius for a texture treated as a circle around its centre. Without containsAll it is
        /// half the longer side; with it, it is half the diagonal, which also encloses the corners.
        /// A 64 by 32 texture gives 32 without containsAll and about 35.78 with it.
        /// </summary>
        public static float GetTexRadius(Texture2D tex, bool containsAll)
        {
            if (!containsAll)
            {
                return Math.Max(tex.Height * 0.5f, tex.Width * 0.5f);
            }
            else
            {
                return (float)Math.Sqrt((tex.Height * 0.5f * (tex.Height * 0.5f)) + (tex.Width * 0.5f * (tex.Width * 0.5f)));
            }
        }
    }
}
