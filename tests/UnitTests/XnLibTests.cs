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
            Host.Run("input");
        }

        [Fact]
        public void MenuMovesAndSelects()
        {
            Host.Run("menu");
        }

        [Fact]
        public void KeyLoggerSavesAndLoads()
        {
            Host.Run("keylog");
        }
    }
}
