using Xunit;

namespace Tests
{
    public class MenuTests
    {
        [Fact]
        public void J1_StartShowsTheMenuAndASecondStartHasTheFirstOnesValues()
        {
            using (var play = new Play())
            {
                string first = play.Run("scene", "prefs");
                Assert.Contains("scene menu", first);
                Assert.Contains("  Coins: 0", first);
                Assert.Contains("  TrainName: Classic", first);
                Assert.Contains("SessionCounter = 1", first);
                Assert.Contains("currentTrain = 0", first);

                string second = play.Run("prefs");
                Assert.Contains("SessionCounter = 2", second);
            }
        }
    }
}
