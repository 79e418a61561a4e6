/*
 * Runs four engine-library scenarios, each in its own game process through Host. It also tests
 * XnMenu directly: stopping or looping at the end, stepping off a disabled current item, and Enter
 * selecting only on the frame it is first pressed. Keyboard states are written into XnInput's
 * private static fields, so no window or controller is needed.
 */
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using XnLib;
using Xunit;

namespace UnitTests
{
    /// <summary>
    /// The engine library's input, menu and key logger, on a real game loop with virtual pads.
    /// </summary>
    public class XnLibTests
    {
        [Fact]
        public void InputEdgesAndExcludedPad()
        {
            Host.Run("XnLibScenarios.Input");
        }

        [Fact]
        public void MenuMovesAndSelects()
        {
            Host.Run("XnLibScenarios.Menu");
        }

        [Fact]
        public void KeyLoggerSavesAndLoads()
        {
            Host.Run("XnLibScenarios.KeyLog");
        }

        [Fact]
        public void EngineStatesAndResources()
        {
            Host.Run("XnLibScenarios.Engine");
        }

        /// <summary>
        /// Builds a menu with the given number of items, placed 30 pixels apart down the screen
        /// from y = 100.
        /// </summary>
        static XnMenu Menu(int items)
        {
            XnMenu menu = new XnMenu(null, Color.Red, Color.White);
            for (int i = 0; i < items; ++i)
                menu.AddMenuItem("item" + i, new Vector2(100, 100 + 30 * i));
            return menu;
        }

        [Fact]
        public void MenuStopsOrLoopsAtTheEndAndStepsPastADisabledLastItem()
        {
            XnMenu menu = Menu(5);
            menu.CurrentIndex = 3;
            menu.SelectNext(4, false);
            Assert.Equal(4, menu.CurrentIndex);
            menu.CurrentIndex = 3;
            menu.SelectNext(4, true);
            Assert.Equal(2, menu.CurrentIndex);

            menu.CurrentIndex = 4;
            // The current item is disabled, so the next Update has to move the selection off it,
            // and it wraps from the last item to 0.
            menu.EnableItem(false, 4);
            menu.Update(1 / 60f);
            Assert.Equal(0, menu.CurrentIndex);
        }

        [Fact]
        public void EnterSelectsForOneFrameWithNoControllers()
        {
            FieldInfo prev = typeof(XnInput).GetField("m_prevKeyboard", BindingFlags.NonPublic | BindingFlags.Static);
            FieldInfo curr = typeof(XnInput).GetField("m_currKeyboard", BindingFlags.NonPublic | BindingFlags.Static);
            XnMenu menu = Menu(3);
            // Only the current state holds Enter, so this frame is a fresh press. Setting the
            // previous state to Enter as well makes it a held key, and IsSelected drops back to
            // false.
            curr.SetValue(null, new KeyboardState(Keys.Enter));
            menu.Update(1 / 60f);
            Assert.True(menu.IsSelected);
            prev.SetValue(null, new KeyboardState(Keys.Enter));
            menu.Update(1 / 60f);
            Assert.False(menu.IsSelected);
            // Both fields are static and shared by every test, so they are reset to empty states
            // for whatever runs next.
            prev.SetValue(null, new KeyboardState());
            curr.SetValue(null, new KeyboardState());
        }
    }
}
