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

        /// <summary>
        /// The grid's first column takes the objects nearest the left edge, a removed one leaves
        /// it, and circles that overlap collide.
        /// </summary>
        [Fact]
        public void CollisionGridKeepsItsCellsAndOverlapsCollide()
        {
            CollisionManager cm = CollisionManager.GetInstance();
            cm.Clear();
            cm.Initialize(888, 614, 14, 96, 54);
            Factory edge = new Factory { Owner = 2, Position = new Vector2(30, 20), Radius = 3, Index = new Point(-1, -1) };
            Factory next = new Factory { Owner = 2, Position = new Vector2(100, 20), Radius = 3, Index = new Point(-1, -1) };
            cm.AddColidee(edge);
            cm.AddColidee(next);
            Assert.Contains(edge, cm.Grid[0, 0]);
            Assert.Contains(next, cm.Grid[0, 1]);
            cm.RemoveColidee(edge);
            Assert.DoesNotContain(edge, cm.Grid[0, 0]);

            Factory mine = new Factory { Owner = 1, Position = new Vector2(106, 20), Radius = 4 };
            Assert.True(CollisionManager.CollisionCheck(mine, next));
            cm.PlayerTwo.Add(next);
            Assert.True(cm.CollisionCheck(4, mine.Position));
        }

        [Fact]
        public void UnitsOnOneSpotPushApart()
        {
            Unit a = new Unit();
            a.Setup(1, null, new Vector2(300, 300), 1f, 30, 30, 1, new Point(100, 100), new Point(2, 1), 2, Identity.Mouse);
            Unit b = new Unit();
            b.Setup(1, null, new Vector2(300, 300), 1f, 30, 30, 1, new Point(100, 100), new Point(2, 1), 2, Identity.Mouse);
            a.OnCollision(b, Identity.Mouse);
            Assert.False(float.IsNaN(a.Position.X) || float.IsNaN(a.Position.Y) || float.IsNaN(b.Velocity.X));
            Assert.NotEqual(a.Position, b.Position);
        }

        /// <summary>
        /// A unit's search reaches an enemy two cells off in a cell that is neither a corner nor
        /// the middle of a side of the ring.
        /// </summary>
        [Fact]
        public void SearchScansTheWholeRing()
        {
            GameManager.Search = new SearchGrid(1280, 720, 12, 0, 0);
            Factory enemy = new Factory { Owner = 2, Position = new Vector2(262, 90), SearchIndex = new Point(-1, -1) };
            enemy.SearchIndex = GameManager.Search.SubmitToGrid(enemy);
            Assert.Equal(new Point(2, 1), enemy.SearchIndex);
            Assert.Equal(enemy.Position, GameManager.Search.Search(new Point(0, 0), new Vector2(50, 30), 1));
        }
    }
}
