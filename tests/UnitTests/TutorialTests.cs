using Xunit;

namespace UnitTests
{
    /// <summary>
    /// The tutorial through Game1 with a virtual pad, in English and in Japanese.
    /// </summary>
    public class TutorialTests
    {
        [Fact]
        public void EnglishTutorialRunsToItsLastMessageAndBackToTheMenu()
        {
            Host.Run("TutorialScenarios.English", 300);
        }

        [Fact]
        public void JapaneseTutorialStartsInTheJapaneseFont()
        {
            Host.Run("TutorialScenarios.Japanese");
        }
    }
}
