/*
 * Drives the game from its title through the main menu and the credits with one virtual pad,
 * reading the menu state's private fields through Probe to check each step. Each Press runs until
 * the game has read the button down and then up again, so every check sees the state after that
 * whole press.
 */
using System.Collections;
using System.Collections.Generic;
using FarmFury;
using Microsoft.Xna.Framework.Media;
using XnLib;

namespace GameHost
{
    /// <summary>
    /// The title screen and the main menu, as Program starts the game.
    /// </summary>
    public static class MenuScenarios
    {
        /// <summary>
        /// Gives the text of the menu state's private m_state value, which the checks compare by
        /// name, such as Title, MainMenu or Credits.
        /// </summary>
        static string MenuState(Game1 game)
        {
            return Probe.Field(Probe.State<MenuState>(game, GameStates.Menu), "m_state").ToString();
        }

        public static IEnumerable<int> TitleAndCredits(Script s)
        {
            Game1 game = (Game1)s.Game;
            VirtualPad pad = new VirtualPad();
            yield return 30;
            s.Check(Probe.Current(game) == GameStates.Menu && MenuState(game) == "Title", "the game starts on the title");
            s.Check(MediaPlayer.State == MediaState.Playing, "the menu music plays");

            foreach (int f in s.Press(pad, VirtualPad.A)) yield return f;
            s.Check(MenuState(game) == "MainMenu", "A opens the main menu");
            // The main menu object is fetched once and read again after later presses; its
            // CurrentIndex starts at 0, is 1 after one down and 3 after three, where Credits is
            // expected.
            XnMenu menu = (XnMenu)Probe.Field(Probe.State<MenuState>(game, GameStates.Menu), "m_menu");
            foreach (int f in s.Press(pad, VirtualPad.DPadDown)) yield return f;
            s.Check(menu.CurrentIndex == 1, "down moves the choice");
            yield return 20;
            s.Check(((IList)Probe.Field(Probe.State<MenuState>(game, GameStates.Menu), "m_lightning")).Count > 0, "lightning runs along the choice");

            foreach (int f in s.Press(pad, VirtualPad.DPadDown)) yield return f;
            foreach (int f in s.Press(pad, VirtualPad.DPadDown)) yield return f;
            s.Check(menu.GetCurrentItemText() == "Credits", "the fourth item is Credits");
            foreach (int f in s.Press(pad, VirtualPad.A)) yield return f;
            s.Check(MenuState(game) == "Credits", "A on Credits shows the credits");
            yield return 10;
            foreach (int f in s.Press(pad, VirtualPad.B)) yield return f;
            s.Check(MenuState(game) == "MainMenu", "B returns from the credits to the main menu");
            foreach (int f in s.Press(pad, VirtualPad.B)) yield return f;
            s.Check(MenuState(game) == "Title", "B on the main menu returns to the title");

            foreach (int f in s.Press(pad, VirtualPad.Start)) yield return f;
            s.Check(MenuState(game) == "MainMenu", "Start opens the main menu again");
            XnMenu language = (XnMenu)Probe.Field(Probe.State<MenuState>(game, GameStates.Menu), "m_languageMenu");
            // The count is read after the main menu has been opened a second time, so a pad
            // registered again on reopening would show as 2.
            s.Check(((IList)Probe.Field(language, "m_controllers")).Count == 1, "the language menu listens to the pad once");
        }
    }
}
