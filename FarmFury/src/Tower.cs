/*
 * A tower building that fires shurikens instead of spawning walking units. The constructor loads
 * its stats from GameData and registers the health bar with UIManager. SpawnUnit aims at the
 * target found by GameManager.Search, creates a shuriken with a fixed spin, and hands it to the
 * owning player and the collision manager. Draw flips the sprite for owner 2 and draws the health
 * bar.
 */
using System;
using System.Collections.Generic;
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
    class Tower : Factory
    {
        public Tower(int owner, Texture2D tex, Vector2 pos, float scale, float radius)
            : base(owner, tex, pos, scale, radius)
        {
            GameData data = GameData.GetInstance();

            SpawnTime = data.ShurikenSpawnTime;
            Health = data.TowerLife;
            BuildCost = data.TowerBuildCost;
            Shield = data.TowerDefence;
            DefaultHealth = data.TowerLife;
            // In collisions the tower reports itself as Identity.Decoy.
            identity = Identity.Decoy;
            IsCreating = true;
            Vector2 healthBarPos = new Vector2(Position.X - (tex.Width * 0.5f), Position.Y - (tex.Height * 0.5f) - 15);
            healthB = new HealthBar(healthBarPos, TextureManager.UITexture.HealthBar, Owner, Health, tex.Width);
            // The bar is also drawn by Draw through healthB.
            UIManager.Submit(healthB);
        }

        public override void SpawnUnit()
        {
            Texture2D tex = TextureManager.GameTextures.Shuriken;
            Vector2 target = Vector2.Zero;
            Vector2 dir = Vector2.Zero;
            // Timer is zeroed before any early return, so a call that fires nothing still restarts
            // it.
            Timer = 0.0f;

            List<CollisionObject> enemyPieces;
            if (Owner == 1)
                enemyPieces = CollisionManager.GetInstance().PlayerTwo;
            else
                enemyPieces = CollisionManager.GetInstance().PlayerOne;

            // If the enemy list holds one piece or none, no shot is fired.
            if (enemyPieces.Count <= 1) return;

            target = GameManager.Search.Search(SearchIndex, Position, Owner);
            
            // The search returns Vector2.Zero when it finds nothing. A target at the tower's own
            // position would make Normalize divide a zero vector and give NaN.
            if (target == Vector2.Zero || target == Position) return;

            dir = target - Position;
            dir.Normalize();
            
            // The shuriken spins at 16 radians per unit of update time and uses a radius taken
            // from its texture.
            Shuriken shuriken = new Shuriken(Owner, tex, Position, dir, 16, TextureManager.GetTexRadius(tex, true));
            // The owning player keeps the shuriken, while the collision manager is told about it
            // separately.
            GameManager.GetPlayer((PlayerId)Owner).SubmitShuriken(shuriken);
            CollisionManager.GetInstance().AddCollider(shuriken);
            if (Owner == 1)
                CollisionManager.GetInstance().PlayerOne.Add(shuriken);
            else if (Owner == 2)
                CollisionManager.GetInstance().PlayerTwo.Add(shuriken);
        }

        public override void Draw(SpriteBatch sp)
        {
            // Owner 1 is drawn as is and every other owner mirrored. Both are drawn at layer depth
            // 0.
            if (Owner == 1)
                sp.Draw(m_texture, Position, null, Colour, Rotation, Origin, Scale, SpriteEffects.None, 0.0f);
            else
                sp.Draw(m_texture, Position, null, Colour, Rotation, Origin, Scale, SpriteEffects.FlipHorizontally, 0.0f);


            if (healthB != null)
                healthB.Draw(sp); 
        }

    }
}
