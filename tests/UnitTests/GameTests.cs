using Xunit;

namespace UnitTests
{
    /// <summary>
    /// The game's jobs, played through Game1 as Program starts it, with virtual pads.
    /// </summary>
    public class GameTests
    {
        [Fact]
        public void TitleMainMenuAndCredits()
        {
            Host.Run("MenuScenarios.TitleAndCredits");
        }
    }
}
