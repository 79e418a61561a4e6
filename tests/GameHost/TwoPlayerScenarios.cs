/*
 * Scripted end-to-end runs of a two-player match driven by two virtual pads, from the title
 * through character select, pause, building, a special and the game over. Each scenario is an
 * iterator: every yielded number goes back to the script runner, and the scenario resumes after
 * that many updates. StartMatch must run first in each scenario, because ToButton and BuildFarm
 * expect the match to be in play. The game's private state is read through Probe, and the game's
 * static managers are read directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using FarmFury;
using GameDataLib;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using XnLib;

namespace GameHost
{
    /// <summary>
    /// 2 Player from the title with two pads: the join, the picks, pause, a farm, a special and the
    /// game over. Player one plays Speed, player two Main.
    /// </summary>
    public static class TwoPlayerScenarios
    {
        /// <summary>
        /// The play state keeps its phase in a private field named "currentState". Reading it is
        /// how the scenarios tell the countdown apart from InGame.
        /// </summary>
        static PlayState.States PlayPhase(Game1 game)
        {
            return (PlayState.States)Probe.Field(Probe.State<PlayState>(game, GameStates.Play), "currentState");
        }

        /// <summary>
        /// Steers player one's hoover left with the stick until it reaches the side bar and turns
        /// into the cursor, then puts the cursor on the button. Updates can run several to one read
        /// of the pad, so steering onto a small target by stick would overshoot.
        /// </summary>
        static IEnumerable<int> ToButton(Script s, VirtualPad one, FarmFury.Button button)
        {
            // Slot 0 of UIManager.Cursors is player one's cursor; it stays inactive while the
            // hoover is in control.
            PlayerCursor cursor = UIManager.Cursors[0];
            // A negative value is full left on the SDL axis, so the hoover drives toward player
            // one's side bar.
            one.Axis(VirtualPad.LeftX, -32767);
            // The hoover is allowed up to 180 updates to reach the bar and hand over to the
            // cursor.
            foreach (int f in s.WaitFor(() => cursor.active, 180)) yield return f;
            // The stick is centred, and the wait below lasts until XnInput also reads zero.
            // Without that wait, a leftover stick reading could move the cursor after it is placed
            // below.
            one.Axis(VirtualPad.LeftX, 0);
            foreach (int f in s.WaitFor(() => XnInput.GetLeftThumbStick(one.Player) == Vector2.Zero, 60)) yield return f;
            s.Check(cursor.active && UIManager.sideBars[0].Space.Intersects(cursor.GetBounds()), "the hoover turns into the cursor on the side bar");
            // This centres the cursor over the button by offsetting it half the size difference on
            // each axis. For example, a 64-wide button and a 16-wide cursor give an offset of (64
            // - 16) / 2 = 24.
            cursor.Position = button.Position + new Vector2(button.Space.Width - cursor.Space.Width, button.Space.Height - cursor.Space.Height) / 2;
        }

        /// <summary>
        /// Title, 2 Player, the join and both picks, up to the end of the countdown.
        /// </summary>
        static IEnumerable<int> StartMatch(Script s, VirtualPad one, VirtualPad two)
        {
            Game1 game = (Game1)s.Game;
            // The menu is given up to 120 updates to become the current state before any pad input
            // is sent.
            foreach (int f in s.WaitFor(() => Probe.Current(game) == GameStates.Menu, 120)) yield return f;
            foreach (int f in s.Press(one, VirtualPad.A)) yield return f;
            XnMenu menu = (XnMenu)Probe.Field(Probe.State<MenuState>(game, GameStates.Menu), "m_menu");
            foreach (int f in s.Press(one, VirtualPad.DPadDown)) yield return f;
            // One DPadDown from the first item is expected to land on "2 Player".
            s.Check(menu.GetCurrentItemText() == "2 Player", "the second item is 2 Player");
            foreach (int f in s.Press(one, VirtualPad.A)) yield return f;
            // The move to character select is given a long timeout of 1200 updates.
            foreach (int f in s.WaitFor(() => Probe.Current(game) == GameStates.CharacterSelect, 1200)) yield return f;
            s.Check(Probe.Current(game) == GameStates.CharacterSelect && GameManager.GameMode == GameMode.Two, "2 Player opens the character select");

            // The character table is the select screen's private m_characterTable; its two cursors
            // are checked below.
            CharacterTable table = (CharacterTable)Probe.Field(Probe.State<CharacterSeleceState>(game, GameStates.CharacterSelect), "m_characterTable");
            // One step right, then Start, is the pick that the final check expects to be Speed for
            // player one.
            foreach (int f in s.Press(one, VirtualPad.DPadRight)) yield return f;
            foreach (int f in s.Press(one, VirtualPad.Start)) yield return f;
            // Pad one's Start must only pick. Controllers.Count staying at 1 shows it did not also
            // join player two.
            s.Check(table.Player1Cursor.HasSelected && !table.Player2Cursor.IsActive && GameManager.Controllers.Count == 1,
                "pad one's Start picks for player one and does not join as player two");
            // Joining adds pad two's index as the second controller.
            foreach (int f in s.Press(two, VirtualPad.Start)) yield return f;
            s.Check(table.Player2Cursor.IsActive && GameManager.Controllers.Count == 2 && GameManager.Controllers[1] == PlayerIndex.Two,
                "Start on pad two joins player two");
            // Pad two picks at its cursor's starting slot, which the last check expects to be
            // Main.
            foreach (int f in s.Press(two, VirtualPad.A)) yield return f;

            // The wait needs both the Play state and the InGame phase. It allows 600 updates so
            // that the countdown can finish.
            foreach (int f in s.WaitFor(() => Probe.Current(game) == GameStates.Play && PlayPhase(game) == PlayState.States.InGame, 600)) yield return f;
            s.Check(PlayPhase(game) == PlayState.States.InGame, "the match starts after the countdown");
            s.Check(GameManager.GetPlayer(0).CharacterType == CharacterType.Speed && GameManager.GetPlayer(1).CharacterType == CharacterType.Main
                && GameManager.GetPlayer(1).Controller == PlayerIndex.Two, "each player has the character picked and player two its pad");
        }

        /// <summary>
        /// Player one builds a farm: A on the side bar button, dragged into the build strip and
        /// let go there.
        /// </summary>
        static IEnumerable<int> BuildFarm(Script s, VirtualPad one, FarmFury.Button button, int cost)
        {
            Player player = GameManager.GetPlayer(0);
            PlayerCursor cursor = UIManager.Cursors[0];
            // Money is read before the build so that the charge can be checked as an exact
            // difference.
            int money = player.Money;
            foreach (int f in ToButton(s, one, button)) yield return f;
            // A is held rather than pressed: the drag lasts while A is down, and releasing it
            // builds.
            one.Set(VirtualPad.A, true);
            foreach (int f in s.WaitFor(() => cursor.HasGhost, 60)) yield return f;
            s.Check(cursor.HasGhost, "A on the side bar button takes a ghost");
            // The cursor is moved straight to a point the scenario treats as inside player one's
            // build strip.
            cursor.Position = new Vector2(380, 200);
            // This guards against a null ghost, so the check cannot throw if the ghost is gone.
            Func<bool> placeable = () => cursor.ghost != null && cursor.ghost.CanDeploy;
            // The ghost gets up to 10 updates to follow the cursor and report that it can deploy.
            foreach (int f in s.WaitFor(placeable, 10)) yield return f;
            s.Check(placeable(), "the ghost can be placed in the build strip");
            one.Set(VirtualPad.A, false);
            foreach (int f in s.WaitFor(() => player.Factories.Count == 1, 60)) yield return f;
            // This expects exactly one factory, so BuildFarm assumes player one has no farm yet.
            s.Check(player.Factories.Count == 1 && player.Money == money - cost && player.hoover.active,
                "letting A go builds the farm, charges it and gives the hoover back");
        }

        public static IEnumerable<int> JoinPauseBuildSpecial(Script s)
        {
            Game1 game = (Game1)s.Game;
            // Pads are numbered in the order they are made, so this pad is PlayerIndex.One and the
            // next is PlayerIndex.Two.
            VirtualPad one = new VirtualPad();
            VirtualPad two = new VirtualPad();
            foreach (int f in StartMatch(s, one, two)) yield return f;

            // A Start on pad two during play opens the pause, and the pause records which pad
            // asked for it.
            foreach (int f in s.Press(two, VirtualPad.Start)) yield return f;
            PauseState pause = Probe.State<PauseState>(game, GameStates.Pause);
            s.Check(Probe.Current(game) == GameStates.Pause && pause.Controller == PlayerIndex.Two, "Start on pad two pauses");
            // A is held back until the pause's private m_state reads "Main", so the press reaches
            // the menu's first item, Resume.
            foreach (int f in s.WaitFor(() => Probe.Field(pause, "m_state").ToString() == "Main", 120)) yield return f;
            foreach (int f in s.Press(two, VirtualPad.A)) yield return f;
            s.Check(Probe.Current(game) == GameStates.Play && PlayPhase(game) == PlayState.States.InGame, "Resume returns to the match");

            SideBar bar = UIManager.sideBars[0];
            // A press toggles the ghost: the first takes it and the second returns it. No factory
            // results, which is why BuildFarm can still expect a count of one.
            foreach (int f in ToButton(s, one, bar.CowFac)) yield return f;
            foreach (int f in s.Press(one, VirtualPad.A)) yield return f;
            s.Check(UIManager.Cursors[0].HasGhost, "A on the button takes its ghost");
            foreach (int f in s.Press(one, VirtualPad.A)) yield return f;
            s.Check(!UIManager.Cursors[0].HasGhost, "A on the button again puts the ghost back");

            GameData data = GameData.GetInstance();
            foreach (int f in BuildFarm(s, one, bar.CowFac, data.CowFacoryCost)) yield return f;

            Player player = GameManager.GetPlayer(0);
            // Player two's hoover is kept so that its movement can be measured after the special.
            Hoover hoover = GameManager.GetPlayer(1).hoover;
            int money = player.Money;
            // Player one plays Speed, so its special is the cursor slowdown, charged at
            // CursorSpeedSpecialCost.
            foreach (int f in ToButton(s, one, bar.Special)) yield return f;
            foreach (int f in s.Press(one, VirtualPad.A)) yield return f;
            s.Check(player.Money == money - data.CursorSpeedSpecialCost, "Speed is charged at its cost");
            // The cursor's speed sits in a private field named "Speed", which is compared with the
            // base CursorSpeed from GameData.
            s.Check((float)Probe.Field(UIManager.Cursors[1], "Speed") < data.CursorSpeed, "Speed slows player two's cursor");

            // Ten updates at full stick move a hoover 50 pixels at its own speed.
            two.Axis(VirtualPad.LeftY, 32767);
            // The SDL "down" value reads as a negative Y in XnInput. Timing starts only after the
            // stick reads past -0.9, so the ramp-up is not counted.
            foreach (int f in s.WaitFor(() => XnInput.GetLeftThumbStick(two.Player).Y < -0.9f, 60)) yield return f;
            float start = hoover.Position.Y;
            yield return 10;
            // Screen Y grows downward, so a positive difference means the hoover moved down.
            float moved = hoover.Position.Y - start;
            two.Axis(VirtualPad.LeftY, 0);
            // The bound is half the distance an unslowed hoover would cover in 10 updates at 60
            // per second. With a HooverSpeed of 300, that is 300 / 60 × 10 / 2 = 25 px.
            s.Check(moved > 0 && moved < data.HooverSpeed / 60f * 10 / 2, "Speed slows player two's hoover (" + moved + " px in 10 updates)");
        }

        public static IEnumerable<int> GameOver(Script s)
        {
            Game1 game = (Game1)s.Game;
            // The old log is deleted so that the later File.Exists wait can only be satisfied by a
            // file this match writes.
            File.Delete("KeyLog.xml");
            // A short match: one mouse from a fast farm ends it.
            GameData data = GameData.GetInstance();
            // These settings are changed before StartMatch, so the match begins with them in
            // effect.
            data.OfficeLife = 1;
            data.MouseSpeed = data.MouseSpeedMax = 400;
            data.MouseSpawnTime[0] = 0.2f;
            VirtualPad one = new VirtualPad();
            VirtualPad two = new VirtualPad();
            foreach (int f in StartMatch(s, one, two)) yield return f;
            // The farm goes on player one's side bar, so its mice attack player two's office.
            foreach (int f in BuildFarm(s, one, UIManager.sideBars[0].MouseFac, data.MouseFactoryCost)) yield return f;

            foreach (int f in s.WaitFor(() => Probe.Current(game) == GameStates.GameOver, 600)) yield return f;
            s.Check(Probe.Current(game) == GameStates.GameOver && GameManager.GetPlayer(1).office.IsDead, "player two's office falls and the game is over");
            // Winner counts players from 1, while GetPlayer counts from 0, so 1 is player one
            // here.
            s.Check(GameManager.Winner == 1, "player one wins");

            // The log is written after the game-over screen appears, so it gets its own wait of up
            // to 300 updates.
            foreach (int f in s.WaitFor(() => File.Exists("KeyLog.xml"), 300)) yield return f;
            XnKeyLogger.LogData log = null;
            // Check returns its result, so the file is only opened when it exists.
            if (s.Check(File.Exists("KeyLog.xml"), "the game over saves KeyLog.xml"))
            {
                using (FileStream stream = File.OpenRead("KeyLog.xml"))
                    log = (XnKeyLogger.LogData)new XmlSerializer(typeof(XnKeyLogger.LogData)).Deserialize(stream);
            }
            // Pad two pressed Start and A during character select, before the match. Finding none
            // of its button presses shows the log covers only the match, while pad one's A from
            // the build is present.
            s.Check(log != null && log.m_padLogs.Any(p => p.Index == PlayerIndex.One && p.Type == XnKeyLogger.LogData.InputType.Button && p.Button == Buttons.A)
                && !log.m_padLogs.Any(p => p.Index == PlayerIndex.Two && p.Type == XnKeyLogger.LogData.InputType.Button),
                "the log holds the match's build press and none of the presses before the match");

            GameOverState over = Probe.State<GameOverState>(game, GameStates.GameOver);
            // The menu is read only once the private "opening" flag is off and "endTimer" has
            // reached 3.1, which means the box has finished appearing.
            foreach (int f in s.WaitFor(() => !(bool)Probe.Field(over, "opening") && (float)Probe.Field(over, "endTimer") >= 3.1f, 300)) yield return f;
            // Replay is expected as the menu's current item when the box appears.
            s.Check(((XnMenu)Probe.Field(over, "menu")).GetCurrentItemText() == "Replay", "the box offers Replay");
        }
    }
}
