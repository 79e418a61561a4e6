/*
 * Plays one-player matches against the computer from the title with a single virtual pad.
 * StartMatch goes through the menu and the character select to the end of the countdown,
 * MatchStarts checks that the computer starts building, and Match plays to the game-over screen
 * while sampling the computer's money and farms every frame. Match changes the shared GameData
 * singleton before the match is set up, so its values hold for that whole game run, and each
 * scenario runs in a game of its own.
 */
using System.Collections.Generic;
using System.Linq;
using FarmFury;
using GameDataLib;
using Microsoft.Xna.Framework;

namespace GameHost
{
    /// <summary>
    /// 1 Player: the character select and a match against the computer, from the title.
    /// </summary>
    public static class SingleScenarios
    {
        /// <summary>
        /// Title, 1 Player, then both picks on the 3x2 grid with the d-pad: player one's cursor
        /// starts at the first cell, the computer's at the third. Ends when the countdown is over.
        /// </summary>
        static IEnumerable<int> StartMatch(Script s, VirtualPad pad, CharacterType player, CharacterType computer)
        {
            Game1 game = (Game1)s.Game;
            foreach (int f in s.WaitFor(() => Probe.Current(game) == GameStates.Menu, 600)) yield return f;
            // The first A leaves the title and the second takes the main menu's first item, which
            // the next check expects to be 1 Player mode.
            foreach (int f in s.Press(pad, VirtualPad.A)) yield return f;
            foreach (int f in s.Press(pad, VirtualPad.A)) yield return f;
            foreach (int f in s.WaitFor(() => Probe.Current(game) == GameStates.CharacterSelect, 600)) yield return f;
            s.Check(Probe.Current(game) == GameStates.CharacterSelect && GameManager.GameMode == GameMode.Single, "1 Player opens the character select");

            // The same pad makes both picks, player one's from column 0 and then the computer's
            // from column 2.
            foreach (int f in Pick(s, pad, (int)player, 0)) yield return f;
            foreach (int f in Pick(s, pad, (int)computer, 2)) yield return f;
            foreach (int f in s.WaitFor(() => Probe.Current(game) == GameStates.Play, 600)) yield return f;
            s.Check(GameManager.CharacterTypes[0] == player && GameManager.CharacterTypes[1] == computer, "the fade passes both picks on to the match");
            // The match state's private currentState is compared by its text, with up to 400
            // frames allowed for the countdown.
            foreach (int f in s.WaitFor(() => Probe.Field(Probe.State<PlayState>(game, GameStates.Play), "currentState").ToString() == "InGame", 400)) yield return f;
            s.Check(Probe.Field(Probe.State<PlayState>(game, GameStates.Play), "currentState").ToString() == "InGame", "the countdown ends in the match");
        }

        static IEnumerable<int> Pick(Script s, VirtualPad pad, int index, int column)
        {
            // Counts right presses from the cursor's column to index % 3 and relies on the cursor
            // wrapping from the third column to the first: index 4 from column 2 gives (1 - 2 + 3)
            // % 3 = 2 presses, 2 to 0 to 1, then one down because 4 is on the second row.
            for (int i = (index % 3 - column + 3) % 3; i > 0; --i)
                foreach (int f in s.Press(pad, VirtualPad.DPadRight)) yield return f;
            if (index >= 3)
                foreach (int f in s.Press(pad, VirtualPad.DPadDown)) yield return f;
            foreach (int f in s.Press(pad, VirtualPad.A)) yield return f;
        }

        public static IEnumerable<int> MatchStarts(Script s)
        {
            VirtualPad pad = new VirtualPad();
            foreach (int f in StartMatch(s, pad, CharacterType.Decoy, CharacterType.Ninja)) yield return f;
            // Without a started match there is nothing to watch, so the remaining checks would
            // only repeat that failure.
            if (s.Failures > 0)
                yield break;

            Player computer = GameManager.GetPlayer(1);
            s.Check(computer is AIPlayer && UIManager.Cursors[1] is AICursor, "the computer plays player two with an AICursor");
            foreach (int f in s.WaitFor(() => computer.Factories.Count > 0, 600)) yield return f;
            s.Check(computer.Factories.Count > 0, "the computer builds a farm");
            foreach (int f in s.WaitFor(() => computer.UnitCount > 0, 600)) yield return f;
            s.Check(computer.UnitCount > 0, "the farm's animals appear");
        }

        /// <summary>
        /// A short match to the game-over screen: player one builds one mouse farm through the pad
        /// so the animals fight and leave gore, the computer plays, and small offices end it.
        /// </summary>
        static IEnumerable<int> Match(Script s, CharacterType character)
        {
            Game1 game = (Game1)s.Game;
            VirtualPad pad = new VirtualPad();
            // OfficeLife 10 and GoreCash 100 are set before StartMatch so the match is created
            // with them; the check message below expects these small offices to end it.
            GameData.GetInstance().OfficeLife = 10;
            GameData.GetInstance().GoreCash = 100;
            // Every mode but the Basic one upgrades; with a limit of one farm it has to upgrade
            // at the limit.
            bool upgrades = character != CharacterType.Heal;
            if (upgrades)
                GameData.GetInstance().MaxFactoriesCount[1] = 1;
            foreach (int f in StartMatch(s, pad, CharacterType.Heal, character)) yield return f;
            if (s.Failures > 0)
                yield break;

            Player player = GameManager.GetPlayer(0), computer = GameManager.GetPlayer(1);
            PlayerCursor cursor = UIManager.Cursors[0];
            // The hoover is placed at (120, 280) and the cursor awaited; A is then held rather
            // than pressed, so the ghost stays on the cursor while its Position is set, and
            // letting go once CanDeploy is true places the farm.
            player.hoover.Position = new Vector2(120, 280);
            foreach (int f in s.WaitFor(() => cursor.active, 60)) yield return f;
            pad.Set(VirtualPad.A, true);
            foreach (int f in s.WaitFor(() => cursor.HasGhost, 60)) yield return f;
            cursor.Position = new Vector2(350, 200);
            foreach (int f in s.WaitFor(() => cursor.ghost.CanDeploy, 60)) yield return f;
            pad.Set(VirtualPad.A, false);
            foreach (int f in s.WaitFor(() => player.Factories.Count > 0, 60)) yield return f;
            s.Check(player.Factories.Count > 0, "player one builds a mouse farm");

            int money = computer.Money;
            bool collected = false, upgraded = false, built = false;
            // Runs for up to 10800 frames, three minutes at 60 frames a second; any rise of the
            // computer's money between two frames counts as collecting, and any farm above Level 2
            // counts as two upgrades.
            foreach (int f in s.WaitFor(() => Probe.Current(game) == GameStates.GameOver, 3 * 60 * 60))
            {
                collected |= computer.Money > money;
                money = computer.Money;
                built |= computer.Factories.Count > 0;
                upgraded |= computer.Factories.Any(x => ((Factory)x).Level > 2);
                yield return f;
            }
            s.Check(Probe.Current(game) == GameStates.GameOver, "the match ends on the game-over screen");
            // Winner must be 2 when player one's office has died and 1 otherwise, and exactly one
            // of the two offices may be dead.
            s.Check(GameManager.Winner == (player.office.IsDead ? 2 : 1) && player.office.IsDead != computer.office.IsDead, "the side whose office stands wins");
            s.Check(built, "the computer builds");
            s.Check(collected, "the computer collects gore");
            if (upgrades)
                s.Check(upgraded, "the computer upgrades twice");
        }

        /// <summary>
        /// One entry per computer character; player one always plays Heal, and only the Heal
        /// opponent skips the upgrade check.
        /// </summary>
        public static IEnumerable<int> MatchHeal(Script s) { return Match(s, CharacterType.Heal); }
        public static IEnumerable<int> MatchSpeed(Script s) { return Match(s, CharacterType.Speed); }
        public static IEnumerable<int> MatchMain(Script s) { return Match(s, CharacterType.Main); }
        public static IEnumerable<int> MatchDecoy(Script s) { return Match(s, CharacterType.Decoy); }
        public static IEnumerable<int> MatchFireWall(Script s) { return Match(s, CharacterType.FireWall); }
        public static IEnumerable<int> MatchNinja(Script s) { return Match(s, CharacterType.Ninja); }
    }
}
