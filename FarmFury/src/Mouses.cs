/*
 * A mouse unit whose combat stats all come from GameData, scaled by a per-level multiplier. Every
 * constructor, and Setup, runs SetStats, sets the Mouse identity and sets the gore count. SetStats
 * flips the sign of Speed for owner 2.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using GameDataLib;

namespace FarmFury
{
    class Mouses : Unit
    {
        //Constructor
        public Mouses()
            : base()
        {
            SetStats();
            // Only this constructor sets SearchRadius itself, because the others pass it to the
            // base.
            SearchRadius = GameData.GetInstance().UnitSearchRadius;
            identity = Identity.Mouse;
            GoreCount = GameData.GetInstance().MouseGoreCount;
        }
        public Mouses(int owner, Texture2D tex, Vector2 pos, float radius, int level)
            : base(owner, tex, pos, radius, GameData.GetInstance().UnitSearchRadius, level)
        {
            SetStats();
            identity = Identity.Mouse;
            GoreCount = GameData.GetInstance().MouseGoreCount;
        }
        public Mouses(int owner, Texture2D tex, Vector2 pos, float scale, float radius, int level)
            : base(owner, tex, pos, scale, radius, GameData.GetInstance().UnitSearchRadius, level)
        {
            SetStats();
            identity = Identity.Mouse;
            GoreCount = GameData.GetInstance().MouseGoreCount;
        }
        public Mouses(int owner, Texture2D tex, Vector2 pos, float scale, float radius, int level, Point frameSize, Point sheetSize, int yFrameIndex)
            : base(owner, tex, pos, scale, radius, GameData.GetInstance().UnitSearchRadius, level, frameSize, sheetSize, yFrameIndex)
        {
            SetStats();
            identity = Identity.Mouse;
            GoreCount = GameData.GetInstance().MouseGoreCount;
        }

        /// <summary>
        /// This recomputes the stats from the Level and Owner fields the unit already holds.
        /// </summary>
        public void Setup(int owner, Texture2D tex, Vector2 pos, float scale, float radius, int level, Point frameSize, Point sheetSize, int yFrameIndex)
        {
            SetStats();
            identity = Identity.Mouse;
            GoreCount = GameData.GetInstance().MouseGoreCount;
        }

        //Sets the Base Stats
        public override void SetStats()
        {
            // Level 1 maps to entry 0 of both the multiplier table and the explosion table, so
            // Level must be at least 1.
            int index = Level - 1;
            // For example, with a multiplier of 1.5 and MouseLife 10, Health becomes 15. Attack,
            // defence, speed and the speed cap scale the same way.
            float multiplyer = GameData.GetInstance().MouseLevelMultiplyer[index];
            Colour = Color.White;
            Strength = GameData.GetInstance().MouseAttack * multiplyer;
            Shield = GameData.GetInstance().MouseDefence * multiplyer;
            Speed = GameData.GetInstance().MouseSpeed * multiplyer;
            SpeedLimit = GameData.GetInstance().MouseSpeedMax * multiplyer;
            Health = GameData.GetInstance().MouseLife * multiplyer;
            // Explosion damage comes straight from the level table and is not multiplied.
            ExplodeDmg = GameData.GetInstance().MouseExplodeDamage[index];
            // This is captured after scaling, so DefaultHealth is the scaled full health.
            DefaultHealth = Health;

            // Only Speed is negated, so SpeedLimit stays positive for owner 2.
            if (Owner == 2)
                Speed = -Speed;
            
            // The base runs last, after every mouse field is in place.
            base.SetStats();
        }
    }
}
