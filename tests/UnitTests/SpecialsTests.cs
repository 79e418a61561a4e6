using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using FarmFury;
using GameDataLib;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace UnitTests
{
    /// <summary>
    /// The rules under the specials, without a window. The textures are empty objects (size 0), so
    /// the side bar and the top bar take no room and the build strips lie against the field's
    /// edges. They share the static GameData, TextureManager and GameManager, so they stay in one
    /// class.
    /// </summary>
    public class SpecialsTests
    {
        static readonly Rectangle Bounds = new Rectangle(96, 54, 1088, 614);

        public SpecialsTests()
        {
            Texture2D tex = (Texture2D)RuntimeHelpers.GetUninitializedObject(typeof(Texture2D));
            GC.SuppressFinalize(tex);
            TextureManager.GameTextures.Hoover = TextureManager.UITexture.SideBar = TextureManager.UITexture.Bar = tex;
            GameManager.GameBounds = Bounds;
            GameData data = GameData.GetInstance();
            data.HooverSpeed = 300;
            data.CursorSpeed = 350;
            data.ExplosionCost = 301;
            data.HealCost = 11;
            data.FireWallCost = 751;
            data.DecoyBuildCost = 151;
            data.CursorSpeedSpecialCost = 201;
            data.TowerBuildCost = 401;
        }

        static Player[] Players()
        {
            Player[] players = { new Player(1), new Player(2) };
            typeof(GameManager).GetField("Players", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, players);
            return players;
        }

        static float Speed(Cursor cursor)
        {
            return (float)typeof(Cursor).GetField("Speed", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(cursor);
        }

        [Theory]
        [InlineData(CharacterType.Main, 301)]
        [InlineData(CharacterType.Heal, 11)]
        [InlineData(CharacterType.FireWall, 751)]
        [InlineData(CharacterType.Decoy, 151)]
        [InlineData(CharacterType.Speed, 201)]
        [InlineData(CharacterType.Ninja, 401)]
        public void SpecialIsChargedItsCostAndNotUsedWhenShort(CharacterType character, int cost)
        {
            Player player = new Player(1);
            player.CharacterType = character;
            player.SetAbilityCost(AbilityCostType.Money);

            player.Money = cost - 1;
            Assert.False(player.Ability.IsUseable());
            Assert.False(player.Ability.UseAbility());
            Assert.Equal(cost - 1, player.Money);

            player.Money = cost + 5;
            Assert.True(player.Ability.UseAbility());
            Assert.Equal(5, player.Money);
        }

        /// <summary>
        /// Heal restores the own buildings wherever they stand and the own units inside the own
        /// build strip (250 wide from the own edge), not those outside it.
        /// </summary>
        [Theory]
        [InlineData(1, 200, 500)]
        [InlineData(2, 1100, 700)]
        public void HealRestoresOwnBuildingsAndUnitsInOwnStrip(int id, int inside, int outside)
        {
            Player player = Players()[id - 1];
            GameManager.Search = new SearchGrid(1280, 720, 12, 0, 0);
            Factory farm = new Factory { Owner = id, Position = new Vector2(outside, 300), DefaultHealth = 100, Health = 10 };
            player.Factories.Add(farm);
            Unit near = Wounded(player, inside);
            Unit far = Wounded(player, outside);

            GameManager.Search.Heal((PlayerId)id);

            Assert.Equal(100, farm.Health);
            Assert.Equal(20, near.Health);
            Assert.Equal(5, far.Health);
        }

        static Unit Wounded(Player player, int x)
        {
            Unit unit = player.GetUnitToSpawn();
            unit.Setup(player.ID, null, new Vector2(x, 300), 1f, 30, 30, 1, new Point(100, 100), new Point(2, 1), 2, Identity.Mouse);
            unit.DefaultHealth = 20;
            unit.Health = 5;
            return unit;
        }

        /// <summary>
        /// The slowdown has a floor, and when it ends the hoover and the cursor move at their own
        /// speeds again.
        /// </summary>
        [Fact]
        public void SlowdownEndsAtEachOwnSpeed()
        {
            Cursor cursor = new Cursor(TextureManager.UITexture.Bar, new Vector2(900, 300), 2, PlayerIndex.Two);
            Hoover hoover = new Hoover(new Vector2(900, 300), 2, TextureManager.GameTextures.Hoover);
            MethodInfo update = typeof(Cursor).GetMethod("UpdateSlowdown", BindingFlags.NonPublic | BindingFlags.Instance);

            cursor.ChangeSpeed(0.1f);
            hoover.ChangeSpeed(0.5f);
            Assert.Equal(Cursor._MIN_SPEED, Speed(cursor));
            Assert.Equal(150, Speed(hoover));

            update.Invoke(cursor, new object[] { cursor.m_slowDownPeriod });
            update.Invoke(hoover, new object[] { hoover.m_slowDownPeriod });
            Assert.Equal(350, Speed(cursor));
            Assert.Equal(300, Speed(hoover));
        }
    }
}
