/*
 * Defines the building that produces cows for its owner. The constructors set the cow-factory
 * identity, life, defence, build cost and first spawn time from GameData, and place a health bar
 * 15 pixels above the sprite's top edge. Factory.Update calls SpawnUnit whenever the timer reaches
 * SpawnTime. SpawnUnit takes a unit from the owner's Player, sets it up as a cow sized by the
 * factory level, and registers it with the search grid and collision lists. SetColour and SetCosts
 * pick the texture, repair cost, spawn time and upgrade cost for the current level.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using GameDataLib;

namespace FarmFury
{
    class CowFactory : Factory
    {
        public CowFactory()
            : base()
        {
            identity = Identity.CowFactory;
            SpawnTime = GameData.GetInstance().CowSpawnTime[0];
            Health = GameData.GetInstance().CowFactoryLife;
            BuildCost = GameData.GetInstance().CowFacoryCost;
            IsCreating = true;
            Shield = GameData.GetInstance().CowFactoryDefence;
            DefaultHealth = GameData.GetInstance().CowFactoryLife;
            // Centres the bar horizontally on the sprite: a 100 by 80 texture at (400, 300) puts
            // the bar at (350, 245).
            Vector2 pos = new Vector2(Position.X - m_texture.Width * 0.5f, Position.Y - m_texture.Height * 0.5f - 15);
            healthB = new HealthBar(pos, TextureManager.UITexture.HealthBar, Owner, Health,m_texture.Width);//UI DEPENDINCA
        }

        public CowFactory(int owner, Texture2D tex, Vector2 pos, float radius)
            :base(owner, tex, pos, radius)
        {
            SpawnTime = GameData.GetInstance().CowSpawnTime[0];
            identity = Identity.CowFactory;
            Health = GameData.GetInstance().CowFactoryLife;
            BuildCost = GameData.GetInstance().CowFacoryCost;
            IsCreating = true;
            Shield = GameData.GetInstance().CowFactoryDefence;
            DefaultHealth = GameData.GetInstance().CowFactoryLife;
            Vector2 healthBarPos = new Vector2(Position.X - tex.Width * 0.5f, Position.Y - tex.Height * 0.5f - 15);
            healthB = new HealthBar(healthBarPos, TextureManager.UITexture.HealthBar, Owner, Health, tex.Width);//UI DEPENDINCA
           
        }

        public CowFactory(int owner, Texture2D tex, Vector2 pos, float scale, float radius)
            : base(owner, tex, pos, scale, radius)
        {
            SpawnTime = GameData.GetInstance().CowSpawnTime[0];
            identity = Identity.CowFactory;
            Health = GameData.GetInstance().CowFactoryLife;
            BuildCost = GameData.GetInstance().CowFacoryCost;
            IsCreating = true;
            Shield = GameData.GetInstance().CowFactoryDefence;
            DefaultHealth = GameData.GetInstance().CowFactoryLife;
            Vector2 healthBarPos = new Vector2(Position.X - tex.Width * 0.5f, Position.Y - tex.Height * 0.5f - 15);
            healthB = new HealthBar(healthBarPos, TextureManager.UITexture.HealthBar, Owner, Health, tex.Width);//UI DEPENDINCA
        }

        public override void SpawnUnit()
        {
            Texture2D tex = TextureManager.GameTextures.Animals;
            Vector2 p = Position;
            int yframe = 0;
            // Player one's units appear right of the factory by the level-1 texture's width plus
            // one pixel, player two's appear left by that width minus one, and any other owner's
            // appear at the factory position.
            if (Owner == (int)PlayerId.PlayerOne)//spawn point
            {
                p.X += TextureManager.GameTextures.CowFactories[0].Width + 1;
                yframe = 0;
            }
            else if( Owner == (int)PlayerId.PlayerTwo)//spawn point
            {
                p.X -= TextureManager.GameTextures.CowFactories[0].Width - 1;
                yframe = 0;
            }
            // The collision radius grows with level but never drops below 30: levels 1 and 2 give
            // 30, because 0.625 is under 1, level 3 gives 37.5 and level 5 gives 75.
            float radius = 30 * Math.Max(1.0f,((0.50f + 0.125f) * (Level - 1)));
            Unit unit = GameManager.GetPlayer((PlayerId)Owner).GetUnitToSpawn();
            // Scale is UnitScale minus 0.5, which gives 0.5 at level 1 and 1.0 at level 5; the
            // sheet holds two 100 by 100 frames in one row.
            unit.Setup(Owner, tex, p, (UnitScale - 0.5f), radius, GameData.GetInstance().UnitSearchRadius, Level,
                new Point(100, 100), new Point(2, 1), yframe, Identity.Cow); 
            // Setup leaves SearchIndex at (-1, -1), so the unit is put on the search grid here
            // before it joins the collision lists.
            unit.SearchIndex = GameManager.Search.SubmitToGrid(unit);
            CollisionManager.GetInstance().AddCollider(unit);
            if (Owner == (int) PlayerId.PlayerOne)
            {
                CollisionManager.GetInstance().PlayerOne.Add(unit);
            }
            else if (Owner == (int) PlayerId.PlayerTwo)
            {
                CollisionManager.GetInstance().PlayerTwo.Add(unit);
            }
            base.SpawnUnit();
        }

        protected override void SetColour()
        {
            int index = Level - 1;
            if (Owner == (int)PlayerId.PlayerOne)
            {
                m_texture = TextureManager.GameTextures.CowFactories[index];
            }
            else if (Owner == (int)PlayerId.PlayerTwo)
            {
                m_texture = TextureManager.GameTextures.CowFactoriesFlip[index];
            }
        }

        public override void SetCosts()
        {
            int index = Level - 1;
            // RepareCost and SpawnTime are indexed by Level - 1 without clamping, so these tables
            // need an entry for every level.
            RepareCost = GameData.GetInstance().CowSpecialCost[index];
            SpawnTime = GameData.GetInstance().CowSpawnTime[index];
            // Clamps to the last upgrade cost once Level reaches the table length: with four
            // entries, level 5 reads index 3 instead of 4.
            if (Level >= GameData.GetInstance().CowUpCost.Length)
            {
                UpgradeCost = GameData.GetInstance().CowUpCost[GameData.GetInstance().CowUpCost.Length - 1];
            }
            else
            {
                UpgradeCost = GameData.GetInstance().CowUpCost[index];
            }
        }
    }
}
