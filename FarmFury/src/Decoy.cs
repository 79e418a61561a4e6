/*
 * Defines a building that enemy units attack on contact but that produces nothing: it keeps the
 * Factory spawn loop, but SpawnTime stays 0 and the inherited SpawnUnit only resets the timer. Its
 * stats come from the decoy entries in GameData, and its health bar is also submitted to
 * UIManager.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using GameDataLib;

namespace FarmFury
{
    class Decoy : Factory
    {
        public Decoy(int owner, Texture2D tex, Vector2 pos, float scale, float radius)
            : base(owner, tex, pos, scale, radius)
        {

            GameData gd = GameData.GetInstance();
            Health = gd.DecoyLife;
            BuildCost = gd.DecoyBuildCost;
            Shield = gd.DecoyDefence;
            DefaultHealth = gd.DecoyLife;
            identity = Identity.Decoy;
            IsCreating = true;
            Vector2 healthBarPos = new Vector2(Position.X - tex.Width * 0.5f, Position.Y - tex.Height * 0.5f - 15);
            healthB = new HealthBar(healthBarPos, TextureManager.UITexture.HealthBar, Owner, Health, tex.Width);//UI DEPENDINCA
            UIManager.Submit(healthB);
        }
    }
}
