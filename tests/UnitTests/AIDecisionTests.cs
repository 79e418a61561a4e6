/*
 * Unit tests of the computer player's build-cursor decisions, its hoover's movement and the cursor
 * slowdown, run with no graphics device. Setup rebuilds the static scene before each test: empty
 * textures, a content manager that returns nothing, two side bars and an AIPlayer with two
 * factories. The player is placed in GameManager's private Players array by reflection, and the
 * active cursor state is pulled out of the AICursor's private _states. Decide reports whether the
 * cursor handed control to the hoover, Goal reads the money target the hoover is saving for, and
 * Heads tells which button the cursor is moving toward.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using FarmFury;
using GameDataLib;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace UnitTests
{
    /// <summary>
    /// The build cursor's decision, without a window: the textures are empty objects (size 0), the
    /// effects load nothing, and player 1 is an AIPlayer with a cow factory and then a mouse
    /// factory, whose upgrades cost 200 and 300, while a new factory costs 900 or 1000.
    /// </summary>
    public class AIDecisionTests
    {
        class NoContent : ContentManager
        {
            /// <summary>
            /// Load returns default(T) for every asset, so any effect or texture loaded through
            /// this manager comes back null.
            /// </summary>
            public NoContent() : base(new GameServiceContainer()) { }

            public override T Load<T>(string assetName)
            {
                return default(T);
            }
        }

        static T Empty<T>()
        {
            // The object is created without running its constructor, so no graphics device is
            // needed. SuppressFinalize keeps the garbage collector from running a finalizer on
            // this unconstructed object.
            T item = (T)RuntimeHelpers.GetUninitializedObject(typeof(T));
            GC.SuppressFinalize(item);
            return item;
        }

        AIPlayer player;
        SideBar bar;
        AICSpam state;
        /// <summary>
        /// first is the level-1 cow factory with an upgrade cost of 200; last is the mouse factory
        /// with an upgrade cost of 300 and a level chosen per test.
        /// </summary>
        Factory first;
        Factory last;

        /// <summary>
        /// mode selects the AICursor's build style, money and maxFactories are player one's purse
        /// and factory cap, and lastLevel is the mouse factory's level.
        /// </summary>
        void Setup(AICStates mode, int money, int maxFactories, int lastLevel)
        {
            Texture2D tex = Empty<Texture2D>();
            TextureManager.GameTextures.Hoover = tex;
            TextureManager.UITexture.Cursor = TextureManager.UITexture.SideBar = TextureManager.UITexture.Bar = tex;
            TextureManager.UITexture.Button_CowFactory = TextureManager.UITexture.Button_MouseFactory = TextureManager.UITexture.Button_Upgrade = tex;
            TextureManager.UITexture.Button_Special = Enumerable.Repeat(tex, 6).ToArray();
            GameManager.GameBounds = new Rectangle(0, 0, 1280, 720);
            GameData.GetInstance().MouseFactoryCost = 900;
            GameData.GetInstance().CowFacoryCost = 1000;
            // The Game is also an unconstructed object. Only its Content is set, which is enough
            // for InitEffect to load through NoContent.
            Game game = Empty<Game>();
            game.Content = new NoContent();
            GameManager.InitEffect(game, null);

            UIManager.sideBars = new[] { new SideBar(Vector2.Zero, 1, tex), new SideBar(Vector2.Zero, 2, tex) };
            UIManager.Cursors = new PlayerCursor[] { new PlayerCursor(Vector2.Zero, 1, tex, PlayerIndex.One), null };
            player = new AIPlayer(1, AIHStates.Basic);
            player.Money = money;
            player.MaxFactories = maxFactories;
            first = new Factory { Level = 1, UpgradeCost = 200, identity = Identity.CowFactory };
            last = new Factory { Level = lastLevel, UpgradeCost = 300, identity = Identity.MouseFactory };
            player.Factories.AddRange(new[] { first, last });
            // Players is private and static, so it is replaced by reflection. Only player one
            // exists, and player two's slot is null.
            typeof(GameManager).GetField("Players", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new Player[] { player, null });

            // The AICursor replaces the placeholder PlayerCursor in slot 0, so player one's cursor
            // is the one under test.
            AICursor cursor = new AICursor(new Vector2(400, 360), 1, tex, mode);
            UIManager.Cursors[0] = cursor;
            bar = UIManager.sideBars[0];
            // The tests expect the cursor's active state to be an AICspam, whatever mode it was
            // given.
            state = (AICSpam)((StateManager<AICStates>)typeof(AICursor).GetField("_states", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(cursor)).ActiveState;
        }

        /// <summary>
        /// Decides with the cursor in control and tells whether it handed over to the hoover.
        /// </summary>
        bool Decide()
        {
            // The hoover is first made inactive, so true afterwards can only mean DecideNextAction
            // handed control over.
            player.hoover.active = false;
            state.DecideNextAction();
            return player.hoover.active;
        }

        int Goal
        {
            get { return ((AIHSpam)((AIHoover)player.hoover)._states.ActiveState)._nextMoney; }
        }

        bool Heads(Button button)
        {
            // The cursor counts as heading to a button when its target is exactly the button's
            // Position plus its Origin.
            return state._targetPos == button.Position + button.Origin;
        }

        [Theory]
        [InlineData(AICStates.BalanceRand)]
        [InlineData(AICStates.CowBalanced)]
        [InlineData(AICStates.MouseBalanced)]
        [InlineData(AICStates.CowSingle)]
        [InlineData(AICStates.MouseSingle)]
        public void MoneyShortSavesForAFactoryBelowLevelFive(AICStates mode)
        {
            // With no money and both factories at the cap of 2, the only choice left is to save
            // for an upgrade.
            Setup(mode, 0, 2, 1);
            List<int> goals = new List<int>();
            for (int i = 0; i < 100; ++i)
            {
                Assert.True(Decide());
                goals.Add(Goal);
            }
            // The goals must be one of the two upgrade costs. Across 100 decisions, 300 must show
            // up at least once, so the mouse factory is chosen at times.
            Assert.All(goals, g => Assert.Contains(g, new[] { 200, 300 }));
            Assert.Contains(300, goals);

            // A level-5 factory is no longer a target, so only the cow factory's 200 remains as a
            // goal.
            last.Level = 5;
            Assert.True(Decide());
            Assert.Equal(200, Goal);
        }

        [Theory]
        [InlineData(AICStates.BalanceRand)]
        [InlineData(AICStates.CowBalanced)]
        [InlineData(AICStates.MouseBalanced)]
        [InlineData(AICStates.CowSingle)]
        [InlineData(AICStates.MouseSingle)]
        public void AtTheCapUpgrades(AICStates mode)
        {
            // Plenty of money and a full cap mean the cursor keeps control and heads to Upgrade,
            // even once the mouse factory reaches level five.
            Setup(mode, 10000, 2, 1);
            Assert.False(Decide());
            Assert.True(Heads(bar.Upgrade));

            last.Level = 5;
            Assert.False(Decide());
            Assert.True(Heads(bar.Upgrade));
        }

        [Theory]
        [InlineData(AICStates.BalanceRand)]
        [InlineData(AICStates.CowBalanced)]
        [InlineData(AICStates.MouseBalanced)]
        [InlineData(AICStates.CowSingle)]
        [InlineData(AICStates.MouseSingle)]
        public void AllAtLevelFiveHooversAtTheCapAndBuildsBelowIt(AICStates mode)
        {
            Setup(mode, 10000, 2, 4);
            first.Level = 5;
            // This first decision runs with one factory at level five and the other at four; its
            // result is not checked.
            Decide();

            last.Level = 5;
            bool hoovers = false;
            // With both factories at level five and the cap reached, there is nothing to build or
            // upgrade. The decision must not throw and must hand over to the hoover.
            Assert.Null(Record.Exception(() => hoovers = Decide()));
            Assert.True(hoovers);

            // Raising the cap to 3 leaves room for a new factory, so the cursor heads to one of
            // the factory buttons.
            player.MaxFactories = 3;
            Assert.False(Decide());
            Assert.True(Heads(bar.CowFac) || Heads(bar.MouseFac));
        }

        [Fact]
        public void MouseSingleWithNoFarmToUpgradeSavesForANewFarm()
        {
            Setup(AICStates.MouseSingle, 0, 3, 1);
            Assert.True(Decide());
            // The only mouse factory is dead and the cow factory is maxed, so the saving goal
            // becomes the 900 set as MouseFactoryCost in Setup.
            last.IsDead = true;
            first.Level = 5;
            Assert.True(Decide());
            Assert.Equal(900, Goal);
        }

        /// <summary>
        /// With no free spot in its build strip, the cursor hands over to the hoover instead of
        /// searching for ever.
        /// </summary>
        [Fact]
        public void CrowdedBuildStripHandsOverToTheHoover()
        {
            Setup(AICStates.Basic, 10000, 5, 1);
            TextureManager.GameTextures.CowFactories = new[] { TextureManager.GameTextures.Hoover };
            CollisionManager.GetInstance().Clear();
            // A player-one factory with radius 5000 at the cursor's spot covers the whole 1280 ×
            // 720 area, so no placement can be free.
            CollisionManager.GetInstance().PlayerOne.Add(new Factory { Owner = 1, Position = new Vector2(400, 360), Radius = 5000 });
            PlayerCursor cursor = UIManager.Cursors[0];
            cursor.ghost = new Ghost(cursor.Position, TextureManager.UITexture.Button_MouseFactory, 1, cursor, GhostType.MouseFactory);
            cursor.HasGhost = true;
            player.hoover.active = false;

            // SetToPlace runs on another task with a five-second limit, so an endless search fails
            // the test instead of hanging it.
            Assert.True(System.Threading.Tasks.Task.Run(() => state.SetToPlace()).Wait(5000));
            Assert.True(player.hoover.active);
        }

        /// <summary>
        /// With no gore about, the computer's hoover goes to its half's start point and stays.
        /// </summary>
        [Fact]
        public void HooverStopsAtItsTarget()
        {
            Setup(AICStates.Basic, 0, 5, 1);
            UpdateDrawPump.Assemble();
            AIHSpam hoover = (AIHSpam)((AIHoover)player.hoover)._states.ActiveState;
            // The hoover starts 190 px left of the point where the test expects it to stop.
            player.hoover.Position = new Vector2(200, 360);
            // Sixty updates of 0.1 s each is six simulated seconds. The exact equality below
            // requires the hoover to settle on the point without overshooting.
            for (int i = 0; i < 60; ++i)
                hoover.Update(0.1f);
            Assert.Equal(new Vector2(390, 360), player.hoover.Position);
        }

        [Fact]
        public void CursorSlowdownLastsItsPeriod()
        {
            Setup(AICStates.Basic, 0, 5, 1);
            Cursor cursor = UIManager.Cursors[0];
            cursor.active = true;
            cursor.ChangeSpeed(0.5f);
            // After 60 % of the slowdown period has passed, the cursor must still be slow.
            cursor.Update(cursor.m_slowDownPeriod * 0.6f);
            Assert.True(cursor.m_isSlow);
        }
    }
}
