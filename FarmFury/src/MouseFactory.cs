/*
 * A factory building that produces mouse units. All three constructors load the same stats from
 * GameData and place a health bar above the texture. SpawnUnit takes a pooled unit from the owning
 * player and sets it up as a mouse beside the factory, on the owner's side. It then adds the mouse
 * to the search grid, the global collider set and that side's collision list. SetColour and
 * SetCosts pick the texture and the costs for the current Level.
 */
using System;
using System.Linq;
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
    class MouseFactory : Factory
    {
        //Constructors
        public MouseFactory()
            : base()
        {
            // The factory starts with the level-1 spawn time, and SetCosts later replaces it by
            // level.
            SpawnTime = GameData.GetInstance().MouseSpawnTime[0];
            Health = GameData.GetInstance().MouseFactoryLife;
            BuildCost = GameData.GetInstance().MouseFactoryCost;
            identity = Identity.MouseFactory;
            IsCreating = true;
            Shield = GameData.GetInstance().MouseFactoryDefence;
            DefaultHealth = GameData.GetInstance().MouseFactoryLife;

            // The bar's left end lines up with Position minus half the texture width, and it sits
            // 15 pixels above Position minus half the texture height.
            Vector2 pos = new Vector2(Position.X - (m_texture.Width * 0.5f), Position.Y - (m_texture.Height * 0.5f) - 15);
            healthB = new HealthBar(pos, TextureManager.UITexture.HealthBar, Owner, Health, m_texture.Width);
        }
        public MouseFactory(int owner, Texture2D tex, Vector2 pos, float radius)
            : base(owner, tex, pos, radius)
        {
            SpawnTime = GameData.GetInstance().MouseSpawnTime[0];
            Health = GameData.GetInstance().MouseFactoryLife;
            BuildCost = GameData.GetInstance().MouseFactoryCost;
            identity = Identity.MouseFactory;
            IsCreating = true;
            Shield = GameData.GetInstance().MouseFactoryDefence;
            DefaultHealth = GameData.GetInstance().MouseFactoryLife;

            // This uses the tex argument's size, where the default constructor uses m_texture.
            Vector2 healthBarPos = new Vector2(Position.X - (tex.Width * 0.5f), Position.Y - (tex.Height * 0.5f) - 15);
            healthB = new HealthBar(healthBarPos, TextureManager.UITexture.HealthBar, Owner, Health, tex.Width);
        }
        public MouseFactory(int owner, Texture2D tex, Vector2 pos, float scale, float radius)
            : base(owner, tex, pos, scale, radius)
        {
            SpawnTime = GameData.GetInstance().MouseSpawnTime[0];
            Health = GameData.GetInstance().MouseFactoryLife;
            BuildCost = GameData.GetInstance().MouseFactoryCost;
            identity = Identity.MouseFactory;
            IsCreating = true;
            Shield = GameData.GetInstance().MouseFactoryDefence;
            DefaultHealth = GameData.GetInstance().MouseFactoryLife;

            Vector2 healthBarPos = new Vector2(Position.X - (tex.Width * 0.5f), Position.Y - (tex.Height * 0.5f) - 15);
            healthB = new HealthBar(healthBarPos, TextureManager.UITexture.HealthBar, Owner, Health, tex.Width);
        }

        /// <summary>
        /// Builds one mouse from a reused unit. Its strength scales with the factory's Level, and
        /// it is registered with every system that has to find it.
        /// </summary>
        public override void SpawnUnit()
        {
            Texture2D tex = TextureManager.GameTextures.Animals;
            Vector2 p = this.Position;
            int yframe = 0;

            //Offset the spawn point based on the owner;
            if (Owner == 1)
            {
                // Owner 1 spawns to the right, one texture width plus 1 away, and owner 2 spawns
                // to the left, the width minus 1 away. Any other owner spawns at the factory
                // itself on sprite row 0.
                p.X += TextureManager.GameTextures.MouseFactories[0].Width + 1;
                // yframe picks the row of the animal sheet: 2 for owner 1 and 3 for owner 2.
                yframe = 2;
            }
            else if (Owner == 2)
            {
                p.X -= TextureManager.GameTextures.MouseFactories[0].Width - 1;
                yframe = 3;
            }

            // Levels 1 and 2 give 30. For Level 3, 0.625 * 2 = 1.25 gives 37.5, and for Level 5,
            // 2.5 gives 75.
            float radius = 30 * Math.Max(1, (0.625f * (Level - 1)));

            Unit mouse = GameManager.GetPlayer((PlayerId)Owner).GetUnitToSpawn();
            // Frames are 100x100 on a 2x1 sheet, and the mouse is drawn 0.5 smaller than the
            // factory's UnitScale.
            mouse.Setup(Owner, tex, p, UnitScale - 0.5f, radius, GameData.GetInstance().UnitSearchRadius, Level, 
                        new Point(100,100), new Point(2,1), yframe, Identity.Mouse);
            // The mouse keeps the index returned by the grid as its SearchIndex.
            mouse.SearchIndex = GameManager.Search.SubmitToGrid(mouse);

            CollisionManager.GetInstance().AddCollider(mouse);
            // The side lists are filled only for owners 1 and 2.
            if (Owner == 1)
                CollisionManager.GetInstance().PlayerOne.Add(mouse);
            else if (Owner == 2)
                CollisionManager.GetInstance().PlayerTwo.Add(mouse);

            base.SpawnUnit();
        }

        protected override void SetColour()
        {
            // Level 1 maps to entry 0. Unlike SetCosts, there is no clamp here, so Level must stay
            // within the length of the texture arrays.
            int index = Level - 1;
            if (Owner == 1)
                m_texture = TextureManager.GameTextures.MouseFactories[index];
            else if (Owner == 2)
                m_texture = TextureManager.GameTextures.MouseFactoriesFlip[index];
        }

        public override void SetCosts()
        {
            int index = Level - 1;
            // Any level above 5 reuses the fifth entry of the repair and spawn tables.
            if (index > 4) index = 4;
            RepareCost = GameData.GetInstance().MouseSpecialCost[index];
            SpawnTime = GameData.GetInstance().MouseSpawnTime[index];
            // If Level reaches the length of the upgrade table, the last entry is used. For
            // example, with 4 entries, Level 5 gives entry 3 instead of index 4.
            if (Level >= GameData.GetInstance().MouseUpCost.Length)
                UpgradeCost = GameData.GetInstance().MouseUpCost[GameData.GetInstance().MouseUpCost.Length - 1];
            else
                UpgradeCost = GameData.GetInstance().MouseUpCost[index];
        }
    }
}
