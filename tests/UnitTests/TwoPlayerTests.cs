using Xunit;

namespace UnitTests
{
    /// <summary>
    /// 2 Player through Game1 with two virtual pads.
    /// </summary>
    public class TwoPlayerTests
    {
        [Fact]
        public void JoinPauseBuildSpecial()
        {
            Host.Run("TwoPlayerScenarios.JoinPauseBuildSpecial");
        }

        [Fact]
        public void GameOver()
        {
            Host.Run("TwoPlayerScenarios.GameOver");
        }
    }
}
