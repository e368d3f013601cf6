/*
 * Drives a `Play` session with command scripts and checks what it prints. It reads the scene line
 * and indented texts printed by each `scene` command, and the saved values listed by `prefs`.
 * `Screens` cuts the output into one block per `scene` command. `Saved` writes the prefs file
 * before the first `Run`, so the session starts from that save. Successive `Run` calls on one
 * `Play` keep its saved state, as the run count rising from 1 to 2 shows.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>Level flow: starting a run, the loading scene, the two-train select scene, the profile totals.</summary>
    public class FlowTests
    {
        /// <summary>What each `scene` command printed, in order: its scene line and the texts under it.</summary>
        static string[] Screens(string output) =>
            ("\n" + output).Split("\nscene ").Skip(1).Select(s => "scene " + string.Join("\n", s.Split('\n').TakeWhile((l, i) => i == 0 || l.StartsWith("  ")))).ToArray();

        /// <summary>A save left by earlier sessions, in the prefs file's format.</summary>
        static void Saved(Play play, string key, int value) { File.WriteAllText(play.Prefs, key + "\ti\t" + value + "\n"); }

        [Fact]
        public void FirstPlayIsTheTutorialThenEachPlayGoesThroughLoadingToGameAndCountsARun()
        {
            using (var play = new Play())
            {
                // The `wait 1` between the two `scene` commands lets loading finish, so the first
                // screen is loading and the second is Game.
                string first = play.Run("tap PlayTrainButton", "scene", "wait 1", "scene", "prefs");
                string[] screens = Screens(first);
                Assert.StartsWith("scene loading", screens[0]);
                Assert.StartsWith("scene Game", screens[1]);
                Assert.Contains("endTutor = 1", first);
                Assert.Contains("AllRacer = 1", first);

                // This `Run` reuses the prefs left by the first, so the tutorial flag stays at 1
                // and the run counter goes from 1 to 2.
                string second = play.Run("tap PlayTrainButton", "wait 1", "scene", "prefs");
                Assert.StartsWith("scene Game", Screens(second)[0]);
                Assert.Contains("endTutor = 1", second);
                Assert.Contains("AllRacer = 2", second);
                Assert.DoesNotContain("Exception", first + second);
            }
            // A new `Play` with its own prefs file, written before its first `Run`, so the save
            // already names a second owned train as chosen.
            using (var play = new Play())
            {
                // The first play is the tutorial, on the first train even when another one is chosen.
                File.WriteAllText(play.Prefs, "Express\ti\t1\ncurrentTrain\ti\t1\n");
                Assert.Contains("currentTrain = 0", play.Run("tap PlayTrainButton", "prefs"));
            }
        }

        [Fact]
        public void OfflineAStoreTrainAfterACoinTrainShowsOnlyTheNoConnectionButton()
        {
            using (var play = new Play())
            {
                // The first tap lands on a coin train and the second on a store train, Premium;
                // offline, its screen keeps only the no-connection buy text and no silver price.
                string[] screens = Screens(play.Run("network off", "tap NextTrainButton", "tap NextTrainButton", "scene"));
                Assert.Contains("  TrainName: Premium", screens[0]);
                Assert.Contains("  NoInternetBuyText: Buy", screens[0]);
                Assert.DoesNotContain("SilverPrice", screens[0]);
            }
        }

        [Fact]
        public void LoadingShowsTheNextFactWhileTheBarFillsAndAfterTheSixthStartsAgain()
        {
            using (var play = new Play())
            {
                // With 6 saved, the first loading wraps to the first fact again and the second
                // loading advances once more, so the prefs end at `numFact = 2`.
                Saved(play, "numFact", 6);
                string output = play.Run("wait 0.1", "tap PlayButton", "tap PlayButton", "wait 0.2", "scene", "wait 0.1", "scene", "wait 0.5", "scene",
                    "tap MainScreenButton", "wait 0.3", "scene", "wait 0.5", "scene", "prefs");
                string[] screens = Screens(output);
                Assert.StartsWith("scene loading", screens[0]);
                // A tenth of a second later the bar has moved from 2% to 3%.
                Assert.Contains("  LoadBar: bar 2%", screens[0]);
                Assert.Contains("  LoadBar: bar 3%", screens[1]);
                Assert.Contains("  FactTitle: Did you know?", screens[1]);
                Assert.Contains("  Fact: Line 1 of the Budapest Metro", screens[1]);
                Assert.StartsWith("scene select", screens[2]);
                Assert.Contains("  Fact: The London Underground opened in 1863", screens[3]);
                Assert.StartsWith("scene menu", screens[4]);
                Assert.Contains("numFact = 2", output);
                Assert.DoesNotContain("Exception", output);
            }
        }

        [Fact]
        public void TwoTrainSelectPlaysTheFirstTrainOnlyOnceTheIntroEndsAndNotTheLockedOne()
        {
            using (var play = new Play())
            {
                // The select scene opens on the saved second train, which is locked.
                Saved(play, "currentTrain", 1);
                // The first `PlayGameButton` tap comes before the intro has ended and the button
                // is shown; the tap after the first change lands on the locked train. Only the tap
                // after the second change starts the game.
                string output = play.Run("wait 0.1", "tap PlayButton", "tap PlayButton", "wait 1", "scene", "tap PlayGameButton", "wait 3.5", "tap ChangeTrainButton", "wait 1", "tap PlayGameButton", "scene",
                    "tap ChangeTrainButton", "wait 0.6", "scene", "tap PlayGameButton", "wait 1", "scene", "prefs");
                string[] screens = Screens(output);
                // On entry the play button waits for the intro, and the lock panel is transparent.
                Assert.StartsWith("scene select", screens[0]);
                Assert.Contains("  ChangeTrainButton: change train", screens[0]);
                Assert.Contains("  MainScreenButton: main screen", screens[0]);
                Assert.DoesNotContain("PlayGameButton", screens[0]);
                Assert.DoesNotContain("NeedUnlock", screens[0]);
                // The second train is locked: its lock text stays once faded in, and no play button.
                Assert.Contains("  NeedUnlock: 1000", screens[1]);
                Assert.DoesNotContain("PlayGameButton", screens[1]);
                Assert.Contains("  PlayGameButton: play", screens[2]);
                Assert.DoesNotContain("NeedUnlock", screens[2]);
                Assert.StartsWith("scene Game", screens[3]);
                // Playing the first train saves it as the current one, replacing the saved 1.
                Assert.Contains("currentTrain = 0", output);
                Assert.DoesNotContain("Exception", output);
            }
        }

        [Fact]
        public void CoinsGainedCountInTheProfileTotal()
        {
            using (var play = new Play())
            {
                // The reward adds 100 coins, and the profile total `AllSilver` rises by the same
                // 100.
                string output = play.Run("tap RewardButton", "tap GetRewardButton", "prefs");
                Assert.Contains("Coins = 100", output);
                Assert.Contains("AllSilver = 100", output);
            }
        }
    }
}
