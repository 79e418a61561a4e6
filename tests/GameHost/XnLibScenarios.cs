/*
 * Engine-library scenarios run on a live update loop and drive XnInput, XnMenu, the game state
 * manager, resource loading and the key logger. Virtual pads supply the input. Each scenario
 * yields update counts back to the runner, waits on conditions with timeouts, and records results
 * through the Script's Check. The Menu scenario hooks the menu into the host game's per-update
 * callback, and the Engine scenario reads the host game's state manager, whose states log their
 * entries into a shared static list.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using XnLib;

namespace GameHost
{
    /// <summary>
    /// Scenarios of the engine library's input, menu and key logger on a real loop.
    /// </summary>
    public static class XnLibScenarios
    {
        /// <summary>
        /// Both the A and Start buttons count as an answer in the WaitForButtonPress checks below.
        /// </summary>
        static readonly Buttons[] JoinButtons = { Buttons.A, Buttons.Start };

        public static IEnumerable<int> Input(Script s)
        {
            VirtualPad one = new VirtualPad();
            VirtualPad two = new VirtualPad();
            // Ten updates pass before any input so that both new pads are read as connected.
            yield return 10;

            one.Set(VirtualPad.A, true);
            // WaitFor stops on the first update where A is down, so the IsPressed check runs on
            // that same update.
            foreach (int f in s.WaitFor(() => XnInput.IsDown(PlayerIndex.One, Buttons.A), 30)) yield return f;
            s.Check(XnInput.IsPressed(PlayerIndex.One, Buttons.A), "A is pressed on the frame it goes down");
            s.Check(!XnInput.IsPressed(PlayerIndex.Two, Buttons.A), "the other pad did not press A");
            yield return 1;
            // One update later A is still down, but IsPressed must be false, because pressed marks
            // only the down edge.
            s.Check(!XnInput.IsPressed(PlayerIndex.One, Buttons.A) && XnInput.IsDown(PlayerIndex.One, Buttons.A), "held A is down but not pressed again");
            one.Set(VirtualPad.A, false);
            foreach (int f in s.WaitFor(() => !XnInput.IsDown(PlayerIndex.One, Buttons.A), 30)) yield return f;
            s.Check(XnInput.IsReleased(PlayerIndex.One, Buttons.A), "A is released on the frame it comes up");
            yield return 1;
            s.Check(!XnInput.IsReleased(PlayerIndex.One, Buttons.A), "A is released only once");

            one.Set(VirtualPad.Start, true);
            foreach (int f in s.WaitFor(() => XnInput.IsDown(PlayerIndex.One, Buttons.Start), 30)) yield return f;
            // who starts at Four, so that seeing Two later proves the ref call wrote it.
            PlayerIndex who = PlayerIndex.Four;
            // Only pad one is holding a join button, and it is excluded, so no pad answers.
            s.Check(!XnInput.WaitForButtonPress(JoinButtons, new[] { PlayerIndex.One }, ref who), "the excluded pad cannot answer");
            PlayerIndex first;
            s.Check(XnInput.WaitForButtonPress(JoinButtons, out first) && first == PlayerIndex.One, "without exclusion pad one answers");
            // Pad one still holds Start while pad two presses A. With pad one excluded, only pad
            // two can answer.
            two.Set(VirtualPad.A, true);
            foreach (int f in s.WaitFor(() => XnInput.IsDown(PlayerIndex.Two, Buttons.A), 30)) yield return f;
            s.Check(XnInput.WaitForButtonPress(JoinButtons, new[] { PlayerIndex.One }, ref who) && who == PlayerIndex.Two, "pad two answers while pad one is excluded");

            // Detaching removes the virtual device. WasDisconnected must report it on one update
            // only.
            two.Detach();
            foreach (int f in s.WaitFor(() => XnInput.WasDisconnected(PlayerIndex.Two), 30)) yield return f;
            s.Check(XnInput.WasDisconnected(PlayerIndex.Two), "a dropped pad is seen as disconnected");
            yield return 1;
            s.Check(!XnInput.WasDisconnected(PlayerIndex.Two), "disconnection is seen only once");
        }

        public static IEnumerable<int> Menu(Script s)
        {
            // The menu stands alone, outside any game state, so it is only updated through the
            // OnUpdate hook below.
            XnMenu menu = new XnMenu(null, Color.Red, Color.White);
            menu.AddMenuItem("first", new Vector2(100, 100));
            menu.AddMenuItem("second", new Vector2(100, 130));
            menu.AddMenuItem("third", new Vector2(100, 160));
            menu.AddController(PlayerIndex.One);
            ((BareGame)s.Game).OnUpdate = () => menu.Update(1 / 60f);
            VirtualPad pad = new VirtualPad();
            yield return 10;

            pad.Set(VirtualPad.DPadDown, true);
            foreach (int f in s.WaitFor(() => menu.CurrentIndex != 0, 30)) yield return f;
            // Five more updates with the d-pad still held must leave the index at 1, so holding
            // does not repeat the move.
            yield return 5;
            s.Check(menu.CurrentIndex == 1, "d-pad down moves one item while held");
            pad.Set(VirtualPad.DPadDown, false);
            // The d-pad is released and given time to settle before the stick is used, so the two
            // inputs do not overlap.
            yield return 5;
            // short.MaxValue is full down on the SDL axis.
            pad.Axis(VirtualPad.LeftY, short.MaxValue);
            foreach (int f in s.WaitFor(() => menu.CurrentIndex != 1, 30)) yield return f;
            s.Check(menu.CurrentIndex == 2, "left stick down moves to the next item");
            pad.Axis(VirtualPad.LeftY, 0);
            // The stick is centred before A, so the selection is made on the third item.
            yield return 5;
            pad.Set(VirtualPad.A, true);
            foreach (int f in s.WaitFor(() => menu.IsSelected, 30)) yield return f;
            s.Check(menu.IsSelected && menu.GetCurrentItemText() == "third", "A selects the current item");
            yield return 1;
            // IsSelected clears on the next update even though A is still held.
            s.Check(!menu.IsSelected, "the selection lasts one frame");
        }

        /// <summary>
        /// A screen that only notes its entries and exits.
        /// </summary>
        public class NoteState : XnGameState<string>
        {
            /// <summary>
            /// The list is static, so every NoteState instance appends to it in call order. The
            /// Engine check depends on it holding only the engine's own entries.
            /// </summary>
            public static List<string> Notes = new List<string>();
            string m_key;
            public NoteState(Game game, string key) : base(game) { m_key = key; }
            public override void OnEnter(string prevState) { Notes.Add("enter " + m_key); }
            public override void OnExit(string nextState) { Notes.Add("exit " + m_key); }
            public override void Update(GameTime gameTime) { }
            public override void Draw(GameTime gameTime) { }
            public override void Initialize() { }
            public override void Shutdown() { }
        }

        public static IEnumerable<int> Engine(Script s)
        {
            XnGameStateManager<string> states = ((EngineGame)s.Game).States;
            s.Check(states.GameStates.Count == 2 && states.CurrentState == "first", "the engine registers the states of AddStates");
            // The false argument is what the check's message calls a change without exit. The
            // expected notes therefore contain no "exit first".
            states.ChangeState("second", false);
            // The state is checked after a Draw of the manager has run.
            states.Draw(new GameTime());
            s.Check(states.CurrentState == "second" && string.Join(",", NoteState.Notes) == "enter first,enter second", "a change without exit enters the next state");

            XnResource.LoadTexture("UI/boxRect", "box", true);
            XnResource.Clear();
            // The texture is loaded with the same name and key after Clear, and the object
            // returned must not be disposed.
            s.Check(!XnResource.LoadTexture("UI/boxRect", "box", true).IsDisposed, "a texture loaded again after Clear is not disposed");
            // This single yield makes the method an iterator like the others. All of its checks
            // run before the first update it waits for.
            yield return 1;
        }

        public static IEnumerable<int> KeyLog(Script s)
        {
            VirtualPad pad = new VirtualPad();
            yield return 10;
            // Recording starts only after the pad has been connected for 10 updates.
            XnInput.KeyLogger.Start();
            pad.Set(VirtualPad.X, true);
            foreach (int f in s.WaitFor(() => XnInput.IsDown(PlayerIndex.One, Buttons.X), 30)) yield return f;
            pad.Set(VirtualPad.X, false);
            yield return 3;
            // Recording stops after X was pressed and released, and before Y goes down. Y's press
            // therefore falls outside what was recorded.
            XnInput.KeyLogger.Stop();
            pad.Set(VirtualPad.Y, true);
            yield return 5;
            XnInput.KeyLogger.SaveLog();

            // A new logger reads the saved file, so the counts come from the file and not from the
            // live logger's memory.
            XnKeyLogger loaded = new XnKeyLogger();
            loaded.LoadLog();
            int x = 0, y = 0;
            // This scans frames 0 to 199 and counts the frames where each button is logged for pad
            // one. X must appear on exactly one frame.
            for (uint frame = 0; frame < 200; ++frame)
            {
                if (loaded.GetLog(frame, Buttons.X, PlayerIndex.One))
                    x++;
                if (loaded.GetLog(frame, Buttons.Y, PlayerIndex.One))
                    y++;
            }
            s.Check(x == 1, "the recorded press of X is loaded back once");
            s.Check(y == 0, "a press after Stop is not recorded");
        }
    }
}
