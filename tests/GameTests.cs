// Scene "Game", played as a player: from the menu's play button through the start window, the
// stations and the result. The route is random, so the player drives by what the screen shows:
// the speed, and the stop zone's bar that appears before each stop point.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static Tests.GamePlayer;

namespace Tests
{
    /// <summary>One game run that the test plays a step at a time, looking at the screen after each step.</summary>
    sealed class GamePlayer : IDisposable
    {
        readonly string prefs = Path.Combine(Path.GetTempPath(), "traingame-test-" + Guid.NewGuid().ToString("N") + ".txt");
        readonly Process process;
        /// <summary>Everything the game printed besides the screens.</summary>
        public readonly List<string> Log = new List<string>();
        /// <summary>Every screen seen so far.</summary>
        public readonly List<string> Screens = new List<string>();

        /// <summary>Starts the game on a prefs file that holds the given settings (the tutorial is done).</summary>
        public GamePlayer(params (string key, int value)[] settings) : this(true, 0, settings) { }

        /// <summary>Starts the game on a prefs file that holds the given settings; unless the tutorial is
        /// done, the first play is the tutorial.</summary>
        public GamePlayer(bool tutorialDone, params (string key, int value)[] settings) : this(tutorialDone, 0, settings) { }

        /// <summary>Starts the game with its random numbers from this seed (the tutorial is done).</summary>
        public GamePlayer(int seed, params (string key, int value)[] settings) : this(true, seed, settings) { }

        GamePlayer(bool tutorialDone, int seed, (string key, int value)[] settings)
        {
            File.WriteAllLines(prefs, (tutorialDone ? new[] { ("endTutor", 1) } : new (string, int)[0]).Concat(settings).Select(s => s.Item1 + "\ti\t" + s.Item2));
            var info = new ProcessStartInfo("dotnet", $"\"{Path.Combine(AppContext.BaseDirectory, "Host.dll")}\" --prefs \"{prefs}\" --seed {seed}")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false,
            };
            process = Process.Start(info);
            process.StandardInput.AutoFlush = true;
        }

        /// <summary>Types the commands and returns the screen after them (the `scene` report).</summary>
        public string Do(params string[] commands)
        {
            // `prefs` after `scene` ends the screen: its lines are the first ones not indented.
            foreach (string c in commands.Concat(new[] { "scene", "prefs" })) process.StandardInput.WriteLine(c);
            string line;
            while (!(line = Read()).StartsWith("scene ")) Log.Add(line);
            var screen = new List<string> { line };
            while ((line = Read()).StartsWith("  ")) screen.Add(line);
            Log.Add(line);
            Screens.Add(string.Join("\n", screen));
            return Screens[Screens.Count - 1];
        }

        string Read() => process.StandardOutput.ReadLine() ?? throw new InvalidOperationException("the game ended:\n" + string.Join("\n", Log));

        /// <summary>Quits the game, checks that no script threw, and returns the saved prefs.</summary>
        public Dictionary<string, string> End()
        {
            process.StandardInput.WriteLine("quit");
            process.StandardInput.Close();
            Log.AddRange(process.StandardOutput.ReadToEnd().Split('\n').Select(l => l.TrimEnd('\r')));
            Assert.True(process.WaitForExit(60000));
            Assert.DoesNotContain(Log, l => l.Contains("Exception:"));
            return File.ReadAllLines(prefs).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[2]);
        }

        public static string Value(string screen, string name)
        {
            Match m = Regex.Match(screen, "^  " + Regex.Escape(name) + ": (.*)$", RegexOptions.Multiline);
            return m.Success ? m.Groups[1].Value : null;
        }

        public static int Number(string screen, string name) => int.Parse(Regex.Match(Value(screen, name), "-?\\d+").Value);

        /// <summary>From the menu's play button to the start window of a run.</summary>
        public string Play() => Do("tap PlayTrainButton", "wait 1");

        /// <summary>Doors open at the station, passengers board, doors close and the train may go.</summary>
        public void Depart() => Do("tap DoorsButton", "wait 10", "tap CloseDoorsButton", "wait 2");

        /// <summary>Holds the speed at kmh (full throttle below it, coasting above); when stop is set, brakes
        /// hard as soon as the stop zone shows and returns the screen once the train stands. Otherwise
        /// drives on until the run ends.</summary>
        public string Drive(int kmh, bool stop)
        {
            string screen = Do("wait 0.2");
            for (int i = 0; i < 3000; i++)
            {
                if (Value(screen, "WinLabel") != null || Value(screen, "AccidentText") != null) return screen;
                if (stop && Value(screen, "StopBar") != null) return Do("slide SpeedSlider 0", "wait 6");
                string speed = Value(screen, "Speed");
                screen = speed == null ? Do("wait 1") : Do("slide SpeedSlider " + (Number(screen, "Speed") < kmh ? "1" : "0.5"), "wait 0.2");
            }
            throw new TimeoutException("the run did not end");
        }

        /// <summary>A whole run with a stop at every station on the mark; returns the result screen.</summary>
        public string WinRun()
        {
            Play();
            Do("tap StartButton");
            string screen;
            do
            {
                Depart();
                screen = Drive(45, true);
                Assert.Equal("Perfect stop!", Value(screen, "ParkingGradeText"));
                screen = Do("tap DoorsButton", "wait 5");
            }
            while (Value(screen, "WinLabel") == null);
            return screen;
        }

        /// <summary>A run driven through without a stop (at speed in the chosen units), then its next level
        /// button: the screen of "game_2".</summary>
        public string NextLevel(int speed = 50)
        {
            Play();
            Do("tap StartButton");
            Depart();
            Drive(speed, false);
            return Do("tap NextLevelButton", "wait 2");
        }

        public void Dispose()
        {
            if (!process.HasExited) process.Kill();
            process.Dispose();
            File.Delete(prefs);
        }
    }

    public class GameTests
    {
        [Fact]
        public void TheRouteIsBuiltAndTheChosenTrainSpawned()
        {
            using (var game = new GamePlayer(("currentTrain", 1), ("Express", 1)))
            {
                string start = game.Play();
                Assert.Contains("scene Game", start);
                Assert.Matches("Route length: \\d+ m \\| Stations: 3 \\|", Value(start, "StartInfo"));
                string screen = game.Do("tap StartButton");
                Assert.Equal("100km/h", Value(screen, "TopSpeed"));
                // Icons mark the stations between the first and the last on the progress bar.
                Assert.Single(Regex.Matches(screen, "StationIcon\\(Clone\\): station"));
                game.End();
            }
        }

        [Fact]
        public void RoutesGrowWithTheRunsDone()
        {
            // After five finished routes the way count starts again and one station is added.
            using (var game = new GamePlayer(("wayCount", 5), ("stationCount", 1)))
            {
                string screen = game.Play();
                Assert.Contains("Stations: 5", Value(screen, "StartInfo"));
                screen = game.Do("tap StartButton");
                Assert.Equal(3, Regex.Matches(screen, "StationIcon\\(Clone\\): station").Count);
                var prefs = game.End();
                Assert.Equal("0", prefs["wayCount"]);
                Assert.Equal("2", prefs["stationCount"]);
            }
        }

        [Fact]
        public void AStationMoreKeepsTheLegsBeforeIt()
        {
            // On seed 7 the clock starts at 12:00 and three stations are due at the last one at 14:10.
            // Four stations begin the same way, one stretch between each two: their third is due then too.
            string Due(int moreStations)
            {
                using (var game = new GamePlayer(7, ("stationCount", moreStations)))
                {
                    game.Play();
                    string due = Value(game.Do("tap StartButton", "wait 129"), "TargetTime");
                    game.End();
                    return due;
                }
            }
            Assert.Equal(new[] { "14:10", "14:10" }, new[] { Due(0), Due(1) });
        }

        [Fact]
        public void TheStartWindowShowsTheRouteAndStartsTheClock()
        {
            using (var game = new GamePlayer())
            {
                string start = game.Play();
                Assert.Matches("^Route length: \\d+ m \\| Stations: 3 \\| Travel time: \\d\\d:\\d\\d \\| Reward: 5000$", Value(start, "StartInfo"));
                Assert.Null(Value(start, "NowTime"));
                string screen = game.Do("tap StartButton", "wait 0.5");
                Assert.Null(Value(screen, "StartInfo"));
                string clock = Value(screen, "NowTime");
                screen = game.Do("wait 60");
                Assert.Equal(TimeSpan.FromMinutes(1), TimeSpan.Parse("00:" + Value(screen, "NowTime")) - TimeSpan.Parse("00:" + clock));
                game.End();
            }
        }

        [Fact]
        public void TheSliderDrivesTheTrain()
        {
            using (var game = new GamePlayer())
            {
                game.Play();
                string screen = game.Do("tap StartButton");
                Assert.Equal("0km/h", Value(screen, "Speed"));
                Assert.Equal("80km/h", Value(screen, "TopSpeed"));
                game.Depart();
                int slow = Number(game.Do("wait 3"), "Speed");
                int fast = Number(game.Do("slide SpeedSlider 1", "wait 5"), "Speed");
                Assert.True(fast > slow && slow > 0, slow + " then " + fast);
                int braked = Number(game.Do("slide SpeedSlider 0.2", "wait 3"), "Speed");
                Assert.True(braked < fast, fast + " then " + braked);
                Assert.Equal("0km/h", Value(game.Do("slide SpeedSlider 0", "wait 10"), "Speed"));
                game.End();
            }
        }

        [Fact]
        public void SpeedsShowInMilesWhenChosen()
        {
            using (var game = new GamePlayer(("metric", 0)))
            {
                game.Play();
                Assert.Equal("50mil/h", Value(game.Do("tap StartButton"), "TopSpeed"));
                game.End();
            }
        }

        [Fact]
        public void TheTimetableAndTheBarsFollowTheRun()
        {
            using (var game = new GamePlayer())
            {
                game.Play();
                string screen = game.Do("tap StartButton");
                // Waiting at the first station for the departure, 40 s after the start.
                Assert.Equal("departure", Value(screen, "TimeIcon"));
                Assert.Equal(TimeSpan.FromSeconds(40), TimeSpan.Parse("00:" + Value(screen, "TargetTime")) - TimeSpan.Parse("00:" + Value(screen, "NowTime")));
                Assert.Equal("bar 0% #91FF00", Value(screen, "PlayerProgress"));
                Assert.Equal("bar 0%", Value(screen, "ExpectedProgress"));
                // Leaving early at speed: the player's bar runs ahead of the expected one and turns red.
                game.Depart();
                screen = game.Do("slide SpeedSlider 0.9", "wait 20");
                Assert.Matches("^bar \\d+% #FF4B00$", Value(screen, "PlayerProgress"));
                Assert.Equal("bar 0%", Value(screen, "ExpectedProgress"));
                // After the departure time the clock counts to the arrival and the expected bar moves.
                screen = game.Do("slide SpeedSlider 0.5", "wait 20");
                Assert.Equal("arrival", Value(screen, "TimeIcon"));
                Assert.Matches("^bar [1-9]\\d*%$", Value(screen, "ExpectedProgress"));
                game.End();
            }
        }

        [Fact]
        public void AStopOnTheMarkIsPerfect()
        {
            using (var game = new GamePlayer())
            {
                game.Play();
                game.Do("tap StartButton");
                game.Depart();
                string screen = game.Drive(45, true);
                Assert.Equal("Perfect stop!", Value(screen, "ParkingGradeText"));
                Assert.Equal("0km/h", Value(screen, "Speed"));
                Assert.Equal("open doors", Value(screen, "DoorsButton"));
                Assert.Null(Value(screen, "StopBar"));
                game.End();
            }
        }

        [Fact]
        public void RoughAndGoodStopsAndTheirFines()
        {
            using (var game = new GamePlayer())
            {
                game.Play();
                game.Do("tap StartButton");
                game.Depart();
                // Too slow into the zone: the train stands at its very start.
                Assert.Equal("Rough stop! Fine", Value(game.Drive(15, true), "ParkingGradeText"));
                game.Depart();
                Assert.Equal("Good stop", Value(game.Drive(30, true), "ParkingGradeText"));
                string result = game.Do("tap DoorsButton", "wait 5");
                Assert.Equal("1", Value(result, "Fines"));
                game.End();
            }
        }

        [Fact]
        public void MissedStationsCostFiveFinesEachAndTheLastEndsTheRun()
        {
            using (var game = new GamePlayer())
            {
                game.Play();
                game.Do("tap StartButton");
                game.Depart();
                string result = game.Drive(50, false);
                Assert.Contains(game.Screens, screen => Value(screen, "ParkingGradeText") == "Station missed! Fine");
                Assert.Equal("Route complete!", Value(result, "WinLabel"));
                result = game.Do("wait 5");
                Assert.Equal("10", Value(result, "Fines"));
                // A restarted run counts only its own fines.
                game.Do("tap RestartButton", "wait 2", "tap StartButton");
                game.Depart();
                game.Drive(50, false);
                Assert.Equal("10", Value(game.Do("wait 5"), "Fines"));
                game.End();
            }
        }

    }

    /// <summary>The ends of a run: the crash, the result, the reward, the game menu and the next level.</summary>
    public class GameEndTests
    {
        [Fact]
        public void OverspeedOnACurveDerailsAndTheRunIsLost()
        {
            using (var game = new GamePlayer())
            {
                game.Play();
                game.Do("tap StartButton");
                game.Depart();
                string screen = game.Do("slide SpeedSlider 1", "wait 1");
                for (int i = 0; i < 200 && Value(screen, "AccidentText") == null; i++) screen = game.Do("wait 1");
                Assert.Equal("The train has derailed!", Value(screen, "AccidentText"));
                Assert.Equal("restart", Value(screen, "RestartButton"));
                Assert.Equal("menu", Value(screen, "MenuButton"));
                Assert.Null(Value(screen, "WinLabel"));
                Assert.Null(Value(screen, "NextLevelButton"));
                Assert.Null(Value(game.Do("wait 5"), "Coins"));
                // Escape after a lost run goes back to the menu.
                Assert.Contains("scene menu", game.Do("key Escape", "wait 2"));
                var prefs = game.End();
                Assert.False(prefs.ContainsKey("Coins"));
                Assert.False(prefs.ContainsKey("wayCount"));
            }
        }

        [Fact]
        public void TheEndOfTheRunShowsTheResultAndAddsTheCoins()
        {
            using (var game = new GamePlayer(("Coins", 100)))
            {
                string result = game.WinRun();
                Assert.Equal("Route complete!", Value(result, "WinLabel"));
                Assert.Matches("^\\d\\d:\\d\\d$", Value(result, "DepartureYours"));
                Assert.Matches("^\\d\\d:\\d\\d$", Value(result, "ArrivalYours"));
                Assert.True(Number(result, "PassengersCarried") > 0);
                Assert.Equal("0", Value(result, "Fines"));
                int coins = Number(result, "Coins");
                Assert.True(coins > 0);
                Assert.Equal("star", Value(result, "Star0"));
                Assert.Equal("double reward", Value(result, "DoubleRewardButton"));
                var prefs = game.End();
                Assert.Equal((100 + coins).ToString(), prefs["Coins"]);
                Assert.Equal("1", prefs["wayCount"]);
                Assert.True(int.Parse(prefs["passScore"]) > 0);
            }
        }

        [Fact]
        public void ADepartureLaterByWholeFiveSecondsCostsCoins()
        {
            int Coins(int doorsOpen)
            {
                using (var game = new GamePlayer())
                {
                    game.Play();
                    game.Do("tap StartButton", "tap DoorsButton", "wait " + doorsOpen, "tap CloseDoorsButton", "wait 2");
                    game.Drive(50, false);
                    string result = game.Do("wait 5");
                    game.End();
                    return Number(result, "Coins");
                }
            }
            // Leaving 20 s late arrives 1 s late; 25 s later is five more whole 5 s late on each:
            // 10 times timeKoef 2, at the multiplier 0.5 of two missed stations.
            Assert.Equal(Coins(60) - 10, Coins(85));
        }

        [Fact]
        public void TheRewardedVideoDoublesTheReward()
        {
            using (var game = new GamePlayer())
            {
                game.Play();
                game.Do("tap StartButton");
                game.Depart();
                game.Drive(50, false);
                int coins = Number(game.Do("wait 5"), "Coins");
                Assert.Equal((2 * coins).ToString(), Value(game.Do("tap DoubleRewardButton", "wait 0.1"), "Coins"));
                // The button works once.
                Assert.Equal((2 * coins).ToString(), Value(game.Do("tap DoubleRewardButton", "wait 0.1"), "Coins"));
                Assert.Equal((2 * coins).ToString(), game.End()["Coins"]);
            }
        }

        [Fact]
        public void PauseStopsTheClockUntilResume()
        {
            using (var game = new GamePlayer())
            {
                game.Play();
                string clock = Value(game.Do("tap StartButton", "wait 10.5"), "NowTime");
                string paused = game.Do("tap PauseButton", "wait 30");
                Assert.Equal(new[] { "menu", "restart", "resume" }, new[] { "MenuButton", "RestartButton", "ResumeButton" }.Select(b => Value(paused, b)));
                Assert.Null(Value(paused, "NowTime"));
                Assert.Equal(clock, Value(game.Do("tap ResumeButton"), "NowTime"));
                // Escape pauses and resumes too.
                Assert.Equal("resume", Value(game.Do("key Escape", "wait 30"), "ResumeButton"));
                Assert.Equal(clock, Value(game.Do("key Escape"), "NowTime"));
                // The system sending the app to the background pauses it; coming back does not resume.
                Assert.Equal("resume", Value(game.Do("background", "wait 30", "foreground", "wait 1"), "ResumeButton"));
                Assert.Equal(clock, Value(game.Do("tap ResumeButton"), "NowTime"));
                game.End();
            }
        }

        [Fact]
        public void RestartAndMenuLeaveTheRun()
        {
            using (var game = new GamePlayer())
            {
                game.Play();
                game.Do("tap StartButton", "wait 5");
                string screen = game.Do("tap PauseButton", "tap RestartButton", "wait 2");
                Assert.Contains("scene Game", screen);
                Assert.NotNull(Value(screen, "StartInfo"));
                screen = game.Do("tap PauseButton", "tap MenuButton", "wait 2");
                Assert.Contains("scene menu", screen);
                Assert.Equal("Classic", Value(screen, "TrainName"));
                game.End();
            }
        }

        [Fact]
        public void TheNextLevelButtonLoadsTheOlderLevel()
        {
            using (var game = new GamePlayer())
            {
                game.Play();
                game.Do("tap StartButton");
                game.Depart();
                Assert.Equal("next level", Value(game.Drive(50, false), "NextLevelButton"));
                Assert.Contains("scene game_2", game.Do("tap NextLevelButton", "wait 2"));
                game.End();
            }
        }
    }
}
