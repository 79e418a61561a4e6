/*
 * Runs the tutorial from the menu with one virtual pad: English plays it through every phase to
 * its last message and back to the title, while Japanese checks only the language choice, the font
 * and the first two lines. Small helpers read the tutorial's private message index, phase and
 * speech box through Probe. The step helpers act through the pad and by setting the cursor's
 * Position directly, and each ends with a check of its result. Phases are compared by their text,
 * and most waits have a frame budget after which the next check fails instead of the scenario
 * hanging.
 */
using System.Collections.Generic;
using System.Linq;
using FarmFury;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using XnLib;

namespace GameHost
{
    /// <summary>
    /// The tutorial from the main menu, in English to its last message and back, and in Japanese
    /// to its first lines.
    /// </summary>
    public static class TutorialScenarios
    {
        static MenuState Menu(Game1 game)
        {
            return Probe.State<MenuState>(game, GameStates.Menu);
        }

        static TutorialState Tutorial(Game1 game)
        {
            return Probe.State<TutorialState>(game, GameStates.Tutorial);
        }

        /// <summary>
        /// Index into the tutorial's message table; PageTo and the checks compare it with fixed
        /// numbers from that table.
        /// </summary>
        static int Message(Game1 game)
        {
            return (int)Probe.Field(Tutorial(game), "m_messageIndex");
        }

        static string Phase(Game1 game)
        {
            return Probe.Field(Tutorial(game), "m_phase").ToString();
        }

        static bool TextShown(Game1 game)
        {
            return ((TutorialSpeachBox)Probe.Field(Tutorial(game), "m_speachBox")).IsEndOfText;
        }

        /// <summary>
        /// Title, main menu, Tutorial: leaves the language menu open.
        /// </summary>
        static IEnumerable<int> OpenLanguages(Script s, VirtualPad pad)
        {
            Game1 game = (Game1)s.Game;
            yield return 30;
            // The first A leaves the title; the two downs then move from item 0 to item 2, which
            // the check expects to be Tutorial.
            foreach (int f in s.Press(pad, VirtualPad.A)) yield return f;
            XnMenu menu = (XnMenu)Probe.Field(Menu(game), "m_menu");
            foreach (int f in s.Press(pad, VirtualPad.DPadDown)) yield return f;
            foreach (int f in s.Press(pad, VirtualPad.DPadDown)) yield return f;
            s.Check(menu.GetCurrentItemText() == "Tutorial", "the third item is Tutorial");
            foreach (int f in s.Press(pad, VirtualPad.A)) yield return f;
            s.Check(Probe.Field(Menu(game), "m_state").ToString() == "Language", "Tutorial opens the language menu");
        }

        /// <summary>
        /// Presses A until the message index reaches the given one.
        /// </summary>
        static IEnumerable<int> PageTo(Script s, VirtualPad pad, int index)
        {
            Game1 game = (Game1)s.Game;
            // Stops after 30 presses or as soon as the index reaches the target, so an index that
            // jumps past it fails the exact check below rather than looping on.
            for (int tries = 0; tries < 30 && Message(game) < index; ++tries)
                foreach (int f in s.Press(pad, VirtualPad.A)) yield return f;
            s.Check(Message(game) == index, "A pages the text to message " + index);
        }

        /// <summary>
        /// Steers the hoover left onto the side bar, which turns it into the cursor, and takes the
        /// button at the given spot with A.
        /// </summary>
        static IEnumerable<int> TakeButton(Script s, VirtualPad pad, Vector2 button)
        {
            PlayerCursor cursor = UIManager.Cursors[0];
            // Full left deflection steers the hoover toward the side bar; the stick is centred
            // again once the cursor is active, before its Position is set directly.
            pad.Axis(VirtualPad.LeftX, -32767);
            foreach (int f in s.WaitFor(() => cursor.active, 300)) yield return f;
            pad.Axis(VirtualPad.LeftX, 0);
            s.Check(cursor.active, "the hoover on the side bar turns into the cursor");
            // The spot lies 20 units right of and below the button's Position, and two frames pass
            // so the game has the cursor there before A.
            cursor.Position = button + new Vector2(20, 20);
            yield return 2;
            foreach (int f in s.Press(pad, VirtualPad.A)) yield return f;
            s.Check(cursor.HasGhost, "A on the button takes it");
        }

        /// <summary>
        /// Moves the cursor with its ghost to the spot and places it with A.
        /// </summary>
        static IEnumerable<int> Place(Script s, VirtualPad pad, Vector2 spot)
        {
            PlayerCursor cursor = UIManager.Cursors[0];
            cursor.Position = spot;
            yield return 2;
            foreach (int f in s.Press(pad, VirtualPad.A)) yield return f;
            s.Check(!cursor.HasGhost, "A places it");
        }

        /// <summary>
        /// Hoovers with the sticks alone while the tutorial waits for the gore cash: the right
        /// stick points the nozzle at the nearest gore on player one's half, the left stick moves
        /// the nozzle onto it.
        /// </summary>
        static IEnumerable<int> HooverGore(Script s, VirtualPad pad, int frames)
        {
            Game1 game = (Game1)s.Game;
            Hoover hoover = GameManager.GetPlayer(PlayerId.One).hoover;
            // The nozzle is taken to sit half the hoover texture's height from the hoover's
            // Position, along the aim direction.
            float nozzle = TextureManager.GameTextures.Hoover.Height * 0.5f;
            for (int i = 0; i < frames && Phase(game) == "WaitCollectGore"; ++i)
            {
                // Each frame picks the nearest live gore with X between 220 and 640, the span
                // treated as player one's half, so the target changes as gore is taken or dies.
                Gore gore = UpdateDrawPump.GorePool.ActiveNodes.Select(n => n.Item)
                    .Where(g => !g.IsDead && g.Position.X > 220 && g.Position.X < 640)
                    .OrderBy(g => Vector2.Distance(g.Position, hoover.Position)).FirstOrDefault();
                Vector2 aim = Vector2.Zero, move = Vector2.Zero;
                // The equality test keeps Normalize away from a zero vector. Example: hoover at
                // (300, 300), gore at (400, 300) and a nozzle of 20 give aim (1, 0), nozzle point
                // (320, 300), and move (80, 0), normalized to (1, 0).
                if (gore != null && gore.Position != hoover.Position)
                {
                    aim = Vector2.Normalize(gore.Position - hoover.Position);
                    move = gore.Position - (hoover.Position + aim * nozzle);
                    if (move != Vector2.Zero)
                        move.Normalize();
                }
                // Unit components scaled by 32767 give full stick deflection; with no gore found,
                // both sticks are centred for that frame.
                pad.Axis(VirtualPad.LeftX, (short)(move.X * 32767));
                pad.Axis(VirtualPad.LeftY, (short)(move.Y * 32767));
                pad.Axis(VirtualPad.RightX, (short)(aim.X * 32767));
                pad.Axis(VirtualPad.RightY, (short)(aim.Y * 32767));
                yield return 1;
            }
            // Centres every axis once the phase changes or the budget runs out, so nothing keeps
            // steering afterwards.
            foreach (int axis in new[] { VirtualPad.LeftX, VirtualPad.LeftY, VirtualPad.RightX, VirtualPad.RightY })
                pad.Axis(axis, 0);
        }

        public static IEnumerable<int> English(Script s)
        {
            Game1 game = (Game1)s.Game;
            VirtualPad pad = new VirtualPad();
            foreach (int f in OpenLanguages(s, pad)) yield return f;
            XnMenu languages = (XnMenu)Probe.Field(Menu(game), "m_languageMenu");
            // Item texts are read by index, English at 0 and Japanese at 1, which the Japanese
            // scenario relies on when it presses down once.
            s.Check(languages.GetItemText(0) == "English" && languages.GetItemText(1) == "Japanese", "English is first, Japanese second");
            foreach (int f in s.Press(pad, VirtualPad.B)) yield return f;
            s.Check(Probe.Field(Menu(game), "m_state").ToString() == "MainMenu", "B goes back to the main menu");
            // Tutorial is still the choice: A opens the languages again, A on English starts it.
            foreach (int f in s.Press(pad, VirtualPad.A)) yield return f;
            foreach (int f in s.Press(pad, VirtualPad.A)) yield return f;
            foreach (int f in s.WaitFor(() => Probe.Current(game) == GameStates.Tutorial, 120)) yield return f;
            s.Check(Probe.Current(game) == GameStates.Tutorial && Message(game) == 0 && Phase(game) == "Start", "English starts the tutorial");
            // Field returns object, so == here compares references: the tutorial must hold the
            // very array TutorialMessageTableEg.Messages.
            s.Check(Probe.Field(Tutorial(game), "m_messages") == TutorialMessageTableEg.Messages, "in English");

            Player p1 = GameManager.GetPlayer(PlayerId.One);
            // Paging stops where the tutorial waits for an action, the action moves the phase on,
            // and some phases advance the index by themselves, such as message 7 after the cow
            // farm.
            foreach (int f in PageTo(s, pad, 4)) yield return f;
            s.Check(Phase(game) == "WaitSelectMouse", "then it waits for the mouse farm button");
            foreach (int f in TakeButton(s, pad, UIManager.sideBars[0].MouseFac.Position)) yield return f;
            s.Check(Phase(game) == "BuildMouseMessage", "taking it moves to the next step");
            foreach (int f in PageTo(s, pad, 5)) yield return f;
            foreach (int f in Place(s, pad, new Vector2(340, 200))) yield return f;
            s.Check(p1.Factories.Count == 1, "placing it builds the mouse farm");
            // Waits up to 180 frames for the phase that the check message places two seconds after
            // building.
            foreach (int f in s.WaitFor(() => Phase(game) == "BuildCowMessage", 180)) yield return f;
            s.Check(Phase(game) == "BuildCowMessage", "two seconds later the next message shows");

            foreach (int f in PageTo(s, pad, 6)) yield return f;
            foreach (int f in TakeButton(s, pad, UIManager.sideBars[0].CowFac.Position)) yield return f;
            foreach (int f in Place(s, pad, new Vector2(340, 520))) yield return f;
            foreach (int f in s.WaitFor(() => Phase(game) == "P2BuildCowMessage", 120)) yield return f;
            s.Check(p1.Factories.Count == 2 && Message(game) == 7, "the cow farm brings player two's line");
            foreach (int f in PageTo(s, pad, 8)) yield return f;
            foreach (int f in s.WaitFor(() => Phase(game) == "WaitAnimalDeathMessage", 240)) yield return f;
            s.Check(GameManager.GetPlayer(PlayerId.Two).Factories.Count == 1, "player two builds a farm");
            foreach (int f in PageTo(s, pad, 9)) yield return f;
            // Gives the animals up to 1800 frames, thirty seconds at 60 frames a second, to fight
            // until the collect-gore message.
            foreach (int f in s.WaitFor(() => Phase(game) == "CollectGoreMessage", 1800)) yield return f;
            s.Check(UpdateDrawPump.GoreCount > 0, "the animals fight until gore falls");
            foreach (int f in PageTo(s, pad, 11)) yield return f;

            // Hoovers for at most 10800 frames or until the phase leaves WaitCollectGore; the
            // checks then expect the upgrade phase and player two's farm still standing.
            foreach (int f in HooverGore(s, pad, 3 * 60 * 60)) yield return f;
            s.Check(Phase(game) == "UpgradeMessage", "hoovering gore on player one's half to 350 within three minutes brings the upgrade");
            s.Check(GameManager.GetPlayer(PlayerId.Two).Factories.Count == 1, "player two's farm still stands");
            foreach (int f in PageTo(s, pad, 13)) yield return f;
            foreach (int f in TakeButton(s, pad, UIManager.sideBars[0].Upgrade.Position)) yield return f;
            // The upgrade is placed on the first farm's own Position, and Level 2 is what one
            // upgrade is expected to give.
            foreach (int f in Place(s, pad, p1.Factories[0].Position)) yield return f;
            s.Check(((Factory)p1.Factories[0]).Level == 2, "the upgrade raises the farm");
            foreach (int f in s.WaitFor(() => Phase(game) == "SpecialMessage", 180)) yield return f;
            // The index is still 13 when the specials phase arrives, so the phase change by itself
            // does not page.
            s.Check(Phase(game) == "SpecialMessage" && Message(game) == 13, "two seconds later the specials are shown");
            // Paging to 18 reaches the last message; the check expects one more A to close the
            // tutorial and return to the menu's title.
            foreach (int f in PageTo(s, pad, 18)) yield return f;
            foreach (int f in s.Press(pad, VirtualPad.A)) yield return f;
            foreach (int f in s.WaitFor(() => Probe.Current(game) == GameStates.Menu, 120)) yield return f;
            s.Check(Probe.Current(game) == GameStates.Menu && Probe.Field(Menu(game), "m_state").ToString() == "Title", "the last message goes back to the menu");
        }

        public static IEnumerable<int> Japanese(Script s)
        {
            Game1 game = (Game1)s.Game;
            VirtualPad pad = new VirtualPad();
            foreach (int f in OpenLanguages(s, pad)) yield return f;
            // One down moves from English at 0 to Japanese at 1 in the language menu that
            // OpenLanguages left open.
            foreach (int f in s.Press(pad, VirtualPad.DPadDown)) yield return f;
            foreach (int f in s.Press(pad, VirtualPad.A)) yield return f;
            foreach (int f in s.WaitFor(() => Probe.Current(game) == GameStates.Tutorial, 120)) yield return f;
            s.Check(Probe.Current(game) == GameStates.Tutorial && Message(game) == 0, "Japanese starts the tutorial");
            s.Check(Probe.Field(Tutorial(game), "m_messages") == TutorialMessageTableJp.Messages, "in Japanese");
            SpriteFont font = (SpriteFont)Probe.Field(Tutorial(game), "m_messageFont");
            // Newlines are left out because they break lines rather than needing a glyph in the
            // font's Characters list.
            s.Check(TutorialMessageTableJp.Messages[0].All(c => c == '\n' || font.Characters.Contains(c)), "the message font has every letter of the first line");

            // The first A while the line is typing is expected to finish it without changing the
            // message index; only the second A moves on to message 1.
            s.Check(!TextShown(game), "the first line is typing");
            foreach (int f in s.Press(pad, VirtualPad.A)) yield return f;
            s.Check(Message(game) == 0 && TextShown(game), "A completes the line");
            yield return 10;
            foreach (int f in s.Press(pad, VirtualPad.A)) yield return f;
            s.Check(Message(game) == 1, "another A shows the next line");
            // Lets a few frames run after the last press before the scenario ends and the game
            // exits.
            yield return 10;
        }
    }
}
