/*
 * Defines the cow fighting unit: each constructor passes placement and sprite data to Unit, then
 * sets the cow identity and gore count from GameData. SetStats scales the cow's base attack,
 * defence, speed, speed limit and life by the multiplier for its level, then defers to
 * Unit.SetStats, which, for any identity other than Mouse, recomputes the same cow values and
 * picks the level tint.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using GameDataLib;

namespace FarmFury
{
    class Cow : Unit
    {
        public const float _DEF_REPEL = 10f;
        public Cow()
        {
            // SetStats already ran once from Unit's constructor through virtual dispatch; it runs
            // again here.
            SetStats();
            identity = Identity.Cow;
            GoreCount = GameData.GetInstance().CowGoreCount;
        }

        public Cow(int owner, Texture2D tex, Vector2 pos, float radius, int level)
            : base(owner, tex, pos, radius, GameData.GetInstance().UnitSearchRadius, level)
        {
            SetStats();
            identity = Identity.Cow;
            GoreCount = GameData.GetInstance().CowGoreCount;
        }

        public Cow(int owner, Texture2D tex, Vector2 pos, float scale, float radius, int level)
            : base(owner, tex, pos, scale, radius, GameData.GetInstance().UnitSearchRadius, level)
        {
            SetStats();
            SearchRadius = GameData.GetInstance().UnitSearchRadius;
            identity = Identity.Cow;
            GoreCount = GameData.GetInstance().CowGoreCount;
        }

        public Cow(int owner, Texture2D tex, Vector2 pos, float scale, float radius, int level, Point frameSize, Point sheetSize, int yFrameIndex)
            : base(owner, tex, pos, scale, radius, GameData.GetInstance().UnitSearchRadius, level, frameSize, sheetSize, yFrameIndex)
        {
            SetStats();
            identity = Identity.Cow;
            GoreCount = GameData.GetInstance().CowGoreCount;

        }

        public override void SetStats()
        {
            // Level 1 maps to index 0, so Level must lie between 1 and the lengths of
            // CowLevelMultiplyer and CowExplodeDamage.
            int index = Level - 1;
            float multiplyer = GameData.GetInstance().CowLevelMultiplyer[index];
            Colour = Color.White;
            Strength = GameData.GetInstance().CowAttack * multiplyer;
            Shield = GameData.GetInstance().CowDefence * multiplyer;
            Speed = GameData.GetInstance().CowSpeed * multiplyer;
            SpeedLimit = GameData.GetInstance().CowSpeedMax * multiplyer;
            Health = GameData.GetInstance().CowLife * multiplyer;
            ExplodeDmg = GameData.GetInstance().CowExplodeDamage[index];
            DefaultHealth = Health;
            // Owner 2 walks toward negative X, and Unit.Search and SetVelocity rely on this sign.
            if (Owner == 2)
            {
                Speed = -Speed;
            }
            // Runs last, so the level colour replaces the white set above, and because it
            // recomputes Speed from CowSpeed before its own owner check, Speed ends up negated
            // only once.
            base.SetStats();
        }
    }
}
