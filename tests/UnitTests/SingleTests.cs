using Xunit;

namespace UnitTests
{
    /// <summary>
    /// 1 Player through Game1 with a virtual pad: the character select, and a match against the
    /// computer to the game-over screen on each of the six computer characters.
    /// </summary>
    public class SingleTests
    {
        [Fact]
        public void CharacterSelectStartsAMatchTheComputerPlays()
        {
            Host.Run("SingleScenarios.MatchStarts");
        }

        [Theory]
        [InlineData("Heal")]
        [InlineData("Speed")]
        [InlineData("Main")]
        [InlineData("Decoy")]
        [InlineData("FireWall")]
        [InlineData("Ninja")]
        public void MatchAgainstTheComputerEnds(string character)
        {
            Host.Run("SingleScenarios.Match" + character, 240);
        }
    }
}
