using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using XnLib;
using GameDataLib;

namespace FarmFury
{
    /// <summary>
    /// Static match state. Assemble must run before SetupPlayers, and both need GameBounds and
    /// TextureManager loaded.
    /// </summary>
    static class GameManager
    {
        // players array.
        static Player[] Players;
        static EffectManager Effects;
        static EffectManager UIEffects;

        private static bool gameOver;

        // debug vs non debug mode:
        public static bool DebugMode;
        public static int Winner;

        //Food related stuff, should probably go to a new GameManager
        public static List<PlayerIndex> Controllers = new List<PlayerIndex>();
        public static CharacterType[] CharacterTypes = new CharacterType[2];
        public static GoreGrid Grid;
        public static SearchGrid Search;
        
        //AI modes
        public static AIHStates HooverMode;
        public static AICStates CursorMode;

        // Game Mode Setting
        public static GameMode GameMode;

        // The absolute gamespace
        public static Rectangle GameBounds;

        // global Spritebatch that all particles rely on
        public static SpriteBatch ParticleBatch;

        public static void InitEffect(Game game, SpriteBatch sp)
        {
            // load global spritebatch
            ParticleBatch = sp;

            // EffectManager will use the game's global spriteBatch for particles.
            Effects = new EffectManager(ParticleBatch, game);
            UIEffects = new EffectManager(ParticleBatch, game);
        }

        public static void AddController(PlayerIndex toAdd)
        {
            Controllers.Add(toAdd);
        }

        public static void ClearControllers()
        {
            Controllers.Clear();
        }

        public static void SetPlayerCharacters(CharacterType player1, CharacterType player2)
        {
            CharacterTypes[0] = player1;
            CharacterTypes[1] = player2;
        }

        public static void SetPlayerCharacter(int index, CharacterType player)
        {
            CharacterTypes[index] = player;
        }

        public static void Assemble(Game game, SpriteBatch sp)
        {
            // load global spritebatch
            ParticleBatch = sp;

            // Debug mode is switched on for every match.
            DebugMode = true;
            Winner = -1;
            gameOver = false;

            // EffectManager will use the game's global spriteBatch for particles.
            // Creates a huge amount of garbage
            Effects = new EffectManager(ParticleBatch, game);
            UIEffects = new EffectManager(ParticleBatch, game);

            // Builds plain players first; SetupPlayers may replace them with AI players. The
            // collision grid spans the bounds minus both sidebars, in 14×14 cells.
            Players = new Player[2];
            Players[0] = new Player(1);
            Players[1] = new Player(2);
            
            //One grid for both players
            CollisionManager.GetInstance().Initialize(GameBounds.Width - (TextureManager.UITexture.SideBar.Width + TextureManager.UITexture.SideBar.Width), 
                                                        GameBounds.Height, 14, GameBounds.X, GameBounds.Y);

            //Get the starting position of an office
            Vector2 pos = new Vector2(GameBounds.X, 360f);

            //Initial Position
            pos.X = GameBounds.X + 70 + TextureManager.GameTextures.Office.Width * 0.5f + 10;

            //Create and add the office to the collision lists
            Office off = new Office(pos, TextureManager.GameTextures.Office, 1);
            // The office is a collidee, so it can be hit but never looks for hits itself. Being in
            // PlayerOne also makes it visible to the position queries.
            Players[0].office = off;
            CollisionManager.GetInstance().PlayerOne.Add(off);            
            CollisionManager.GetInstance().AddColidee(off);

            //Offset x by graphics width
            pos.X = GameBounds.Right - (70f + TextureManager.GameTextures.Office.Width * 0.5f + 10);

            //Create and add the office to the collision lists
            Office off2 = new Office(pos, TextureManager.GameTextures.OfficeFlip, 2);
            Players[1].office = off2;
            CollisionManager.GetInstance().PlayerTwo.Add(off2);
            CollisionManager.GetInstance().AddColidee(off2);

             //Initialize the Search system
            Search = new SearchGrid(Game1.ScreenX, Game1.ScreenY, 12, 0, 0);
            //Add Offices to the fruster system
            off.SearchIndex = Search.SubmitToGrid(off);
            // Offices are also placed in a separate 12-cell search grid over a fixed 1280×720
            // area.
            off2.SearchIndex = Search.SubmitToGrid(off2);

            //Set Max Factories Level to Max
            Players[0].MaxFactories = GameDataLib.GameData.GetInstance().MaxFactoriesCount[0];
            Players[1].MaxFactories = GameDataLib.GameData.GetInstance().MaxFactoriesCount[1];
        }

        /// <summary>
        /// Leaves every entry null, so Assemble must run again before GetPlayer is used.
        /// </summary>
        public static void ClearPlayerData()
        {
            for (int i = 0; i < Players.Length; ++i)
            {
                Players[i].ClearAll();
                Players[i] = null;
            }
        }

        /// <summary>
        /// Arcade uses the single-player setup. Character types are applied afterwards because the
        /// AI setups replace the Player objects, and values set earlier would be lost.
        /// </summary>
        public static void SetupPlayers(GameMode mode)
        {
            switch (mode)
            {
                case GameMode.Arcade:
                case GameMode.Single:
                    InitializeSingle();
                    break;
                case GameMode.Two:
                    InitializeTwo();
                    break;
                case GameMode.AIs:
                    InitializeAIvAI();
                    break;
            }

            Players[0].CharacterType = CharacterTypes[0];
            Players[1].CharacterType = CharacterTypes[1];

            Players[0].SetAbilityCost(GetAbilityCostType(CharacterTypes[0]));
            Players[1].SetAbilityCost(GetAbilityCostType(CharacterTypes[1]));
        }

        /// <summary>
        /// Player1 vs AI setup
        /// </summary>
        public static void InitializeSingle()
        {
            // Needs at least one entry in Controllers; two-player mode needs two.
            Players[0].SetController(Controllers[0]);
            UIManager.Cursors[0].m_isControllerable = true;
            Players[0].hoover.m_isControllerable = true;

            //We want to keep the office object here.
            Office off = Players[1].office;
            // The AI player takes over the office built in Assemble, which is already on the
            // collision and search grids. The new object also needs MaxFactories set again.
            Players[1] = new AIPlayer(2, HooverMode);
            Players[1].office = off;

            //Set Max Factories Level to Max
            Players[1].MaxFactories = GameDataLib.GameData.GetInstance().MaxFactoriesCount[1];

            //Add Players to the list for drawing and updating
            UpdateDrawPump.Submit(Players[0]);
            UpdateDrawPump.Submit(Players[1]);

            //Enable the 'ai' of the hoove gores
            Gore.IsAI = true;
            // A new GoreGrid is only made in modes that have AI. Two-player mode leaves Grid as it
            // was.
            Grid = new GoreGrid(Game1.ScreenX, Game1.ScreenY, 18, 0, 0);
        }

        /// <summary>
        /// Player1 vs Player2 setup
        /// </summary>
        public static void InitializeTwo()
        {
            Players[0].SetController(Controllers[0]);
            Players[1].SetController(Controllers[1]);

            //Add Players to the list for drawing and updating
            UpdateDrawPump.Submit(Players[0]);
            UpdateDrawPump.Submit(Players[1]);

            UIManager.Cursors[0].m_isControllerable = true;
            Players[0].hoover.m_isControllerable = true;
            UIManager.Cursors[1].m_isControllerable = true;
            Players[1].hoover.m_isControllerable = true;

            //Disable the 'ai' of the hoove gores
            Gore.IsAI = false;
        }

        public static void InitializeAIvAI()
        {
            Office ofc1 = Players[0].office;
            Office ofc2 = Players[1].office;

            Players[0] = new AIPlayer(1, HooverMode);
            Players[0].office = ofc1;

            Players[1] = new AIPlayer(2, HooverMode);
            Players[1].office = ofc2;

            //Set Max Factories Level to Max
            Players[0].MaxFactories = GameDataLib.GameData.GetInstance().MaxFactoriesCount[0];
            Players[1].MaxFactories = GameDataLib.GameData.GetInstance().MaxFactoriesCount[1];

            //Add Players to the list for drawing and updating
            UpdateDrawPump.Submit(Players[0]);
            UpdateDrawPump.Submit(Players[1]);

            //Enable the 'ai' of the hoove gores
            Gore.IsAI = true;
            Grid = new GoreGrid(Game1.ScreenX, Game1.ScreenY, 18, 0, 0);
        }

        //Gets player using player Id (ID-1 for index). Could be dangerous!
        public static Player GetPlayer(PlayerId id)
        {
            // PlayerId 1 maps to array index 0.
            return Players[(int)id - 1];
        }

        //Gets player using initialized player index
        public static Player GetPlayer(int index)
        {
            return Players[index];
        }

        /// <summary>
        /// Get global EffectManager.
        /// </summary>
        public static EffectManager GetEffects()
        {
            return Effects;
        }

        public static EffectManager GetUIEffect()
        {
            return UIEffects;
        }

        #region utility

        public static bool GameOver
        {
            get
            {
                return gameOver;
            }
            set
            {
                gameOver = value;
            }
        }

        /// <summary>
        /// Chooses the cursor AI state for a character. Types not listed give Error.
        /// </summary>
        public static AICStates GetAIType(CharacterType character)
        {
            switch (character)
            {
                case CharacterType.Main:
                    return AICStates.BalanceRand;
                case CharacterType.Heal:
                    return AICStates.Basic;
                case CharacterType.Speed:
                    return AICStates.MouseSingle;
                case CharacterType.Decoy:
                    return AICStates.CowSingle;
                case CharacterType.FireWall:
                    return AICStates.MouseBalanced;
                case CharacterType.Ninja:
                    return AICStates.CowBalanced;
                default:
                    return AICStates.Error;
            }
        }

        private static AbilityCostType GetAbilityCostType(CharacterType type)
        {
            return AbilityCostType.Money;
        }
        #endregion

        #region Convenience

        /// <summary>
        /// Indexed by the selection cursor, so it needs one name per icon, six in all.
        /// </summary>
        public static string[] CharacterNames = { "Usami", "Chief", "Kaeru-n", "Leon", "Catz@I", "Afro" };
        #endregion

    }
}
