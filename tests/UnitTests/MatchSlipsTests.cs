using FarmFury;
using GameDataLib;
using Microsoft.Xna.Framework;
using Xunit;

namespace UnitTests
{
    /// <summary>
    /// Slips in a match that show without a window. They share the static GameData, CollisionManager
    /// and GameManager.Search, so they stay in one class and run one after another.
    /// </summary>
    public class MatchSlipsTests
    {
        [Fact]
        public void DeadFireWallNoLongerBlocksBuilding()
        {
            GameData.GetInstance().FireWallTime = 1f;
            CollisionManager cm = CollisionManager.GetInstance();
            cm.Clear();
            cm.Initialize(888, 614, 14, 96, 54);
            GameManager.Search = new SearchGrid(1280, 720, 12, 0, 0);

            Vector2 pos = new Vector2(300, 300);
            FireWall wall = new FireWall(2, pos, 1f, 40);
            cm.PlayerTwo.Add(wall);
            cm.AddColidee(wall);
            wall.Update(2f);
            Assert.True(wall.IsDead);
            wall.OnDeath();

            Assert.False(cm.CollisionCheck(30, pos));
        }

        [Fact]
        public void PooledUnitForgetsItExplodedInItsLastLife()
        {
            Unit unit = new Unit();
            unit.Setup(1, null, new Vector2(300, 300), 1f, 30, 30, 1, new Point(100, 100), new Point(2, 1), 2, Identity.Mouse);
            unit.Explode = true;
            unit.Setup(1, null, new Vector2(300, 300), 1f, 30, 30, 1, new Point(100, 100), new Point(2, 1), 2, Identity.Mouse);
            Assert.False(unit.Explode);
        }
    }
}
