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
    }
}
