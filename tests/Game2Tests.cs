// Scene "game_2", the older engine's level, played as a player reaches it: a "Game" run driven
// through to its result, then the next level button (the first press gives the reversed line).
// The player drives by what the screen shows: the speed limit, the stop zone's hint, the doors.
using System.Globalization;
using Xunit;
using static Tests.GamePlayer;

namespace Tests
{
    public class Game2Tests
    {
        /// <summary>Waits a step at a time, at most seconds, until the screen shows name (with that value,
        /// when given); returns that screen.</summary>
        static string Until(GamePlayer game, string name, string value = null, int seconds = 60, string step = "0.1")
        {
            bool Shown(string s) => value == null ? Value(s, name) != null : Value(s, name) == value;
            string screen = game.Do();
            for (int i = 0; i < seconds / double.Parse(step, CultureInfo.InvariantCulture) && !Shown(screen); i++) screen = game.Do("wait " + step);
            Assert.True(Shown(screen), name + " not shown:\n" + screen);
            return screen;
        }

        /// <summary>Opens and closes the doors at a station and sets full throttle.</summary>
        static string Leave(GamePlayer game) => game.Do("tap DoorButton", "wait 1", "tap DoorButton", "wait 1", "slide Throttle 1");

        /// <summary>Brakes once the train is a little into the stop zone: it stands in its middle.</summary>
        static string StopInZone(GamePlayer game)
        {
            Until(game, "StopHint");
            return game.Do("wait 0.4", "slide Throttle 0", "wait 6");
        }

        [Fact]
        public void TheTrackStreamsAheadAndTheTrainFollowsItToTheNextStation()
        {
            using (var game = new GamePlayer())
            {
                Assert.StartsWith("scene game_2", game.NextLevel());
                Leave(game);
                // Only one tunnel lies ahead at the start: each tile the train leaves lays the next.
                // Each posts its limit, the train's 22.2 less the tile's own, 4 in a tunnel and 10 in
                // the curve, whose way steers the train on; the seventh tile leads to the next
                // station, whose stop zone shows.
                Until(game, "SpeedLimit", "18.2 km/h", step: "0.5");
                Until(game, "SpeedLimit", "12.2 km/h", step: "0.5");
                Until(game, "SpeedLimit", "18.2 km/h", step: "0.5");
                Until(game, "StopHint", "Stop in the zone", step: "0.2");
                game.End();
            }
        }

        [Fact]
        public void TheThrottleDrivesTheClocksRunAndAStopInTheMiddleOfTheZoneEarnsAQuarter()
        {
            using (var game = new GamePlayer())
            {
                string start = game.NextLevel();
                // The schedule clock, and the departure clock from :55 with the departure a minute on.
                Assert.Equal("0.0 km/h", Value(start, "Speed"));
                Assert.Matches("^(09|1[0-3]):[0-5][0-9]$", Value(start, "NowTime"));
                Assert.Matches("^(09|1[0-3]):55:[0-5][0-9]$", Value(start, "Clock"));
                Assert.Matches("^(09|1[0-3]):56:00$", Value(start, "DepartBy"));
                Assert.Matches("^00:0[12]:[0-9]{2}$", Value(start, "RaceTimer"));
                Assert.StartsWith("bar 0%", Value(start, "PlayerProgress"));

                Leave(game);
                Assert.True(Number(game.Do("wait 3"), "Speed") > 10);
                // Too fast in the curve for three seconds: a fine, the run's first, and its alert.
                Assert.Equal("x 1", Value(Until(game, "SpeedAlertText", seconds: 50, step: "0.5"), "SpeedAlertText"));
                string stop = StopInZone(game);
                Assert.Equal("0.0 km/h", Value(stop, "Speed"));
                Assert.Equal("+0.25x!", Value(stop, "StopGradeText"));
                Assert.Equal("Doors", Value(stop, "DoorButtonText"));
                Assert.Null(Value(stop, "SpeedAlertText"));
                Assert.Matches("^bar [1-9][0-9]% #", Value(stop, "PlayerProgress"));
                game.End();
            }
        }

        [Fact]
        public void TheCabLampsGoRedOnOverspeedAndBackTheProgressLampsChangeTheDisplayShowsSpeedAndProgress()
        {
            using (var game = new GamePlayer())
            {
                Assert.Equal("0", Value(game.NextLevel(), "CabSpeed0"));
                Leave(game);
                // Too fast in the curve: the speed lamp turns red; past it, green again.
                string fast = Until(game, "SpeedAlertText", seconds: 50, step: "0.5");
                Assert.Equal(Number(fast, "Speed"), Number(fast, "CabSpeed0"));
                Assert.Matches("^[1-9][0-9]?%$", Value(fast, "CabProgress0"));
                Until(game, "SpeedLimit", "18.2 km/h", step: "0.5");
                game.Do("wait 1");
                game.End();
                int at = 0;
                foreach (string line in new[] { "Light SpeedGreen0: on", "Light WayGreen0: on", "Light WayGreen0: off", "Light WayYellow0: on",
                    "Light SpeedGreen0: off", "Light SpeedRed0: on", "Light SpeedGreen0: on", "Light SpeedRed0: off" })
                {
                    at = game.Log.IndexOf(line, at) + 1;
                    Assert.True(at > 0, "no \"" + line + "\" in order in:\n" + string.Join("\n", game.Log));
                }
            }
        }

        [Fact]
        public void AtAStationThePassengersBoardAndTheDoorsLetTheTrainGo()
        {
            using (var game = new GamePlayer())
            {
                string arrived = game.NextLevel();
                Assert.Equal("15", Value(arrived, "PassengersOnPlatform"));
                // Those of the platform who board are in; the walkers stay out.
                int boarded = Number(arrived, "PassengersBoarded");
                Assert.InRange(boarded, 1, 14);
                Assert.Equal("Doors", Value(arrived, "DoorButtonText"));
                Assert.Null(Value(arrived, "CameraButtonText"));

                string open = game.Do("tap DoorButton");
                Assert.Equal("Platform camera", Value(open, "CameraButtonText"));
                Assert.Equal("Doors", Value(open, "DoorButtonText"));
                // Closing: the door button goes and the throttle comes back set to 0.4.
                string closed = game.Do("tap DoorButton", "wait 3");
                Assert.Null(Value(closed, "DoorButtonText"));
                Assert.True(Number(closed, "Speed") > 0);

                // At the next station its platform's boarders get in as the train nears.
                game.Do("slide Throttle 1");
                Until(game, "PassengersBoarded", (2 * boarded).ToString(), step: "0.5");
                game.End();
            }
        }

        [Fact]
        public void TheTicketAnOncomingTrainAndTheLastStopEndTheRunWithTheResult()
        {
            // The oncoming train comes on a coin toss at the tunnel's trigger; with seed 3 it comes.
            using (var game = new GamePlayer(3))
            {
                string start = game.NextLevel();
                string ticket = game.Do("tap TicketButton");
                Assert.Equal("1", Value(ticket, "TicketTrain"));
                Assert.Equal(Value(start, "DepartBy").Substring(0, 5), Value(ticket, "TicketDeparture"));
                Assert.Matches("^[0-9]{2}:[0-9]{2}$", Value(ticket, "TicketArrival"));
                game.Do("tap TicketClose");

                game.Do("tap DoorButton", "wait 1");
                string left = game.Do("tap DoorButton");
                game.Do("wait 1", "slide Throttle 1");
                StopInZone(game);
                Leave(game);
                string last = StopInZone(game);
                Assert.Null(Value(last, "WinLabel"));
                // Opening the doors at the last station ends the run; the result's rows show one by one.
                game.Do("tap DoorButton");
                string result = Until(game, "CoinsEarned", seconds: 10);
                Assert.Equal("Route complete", Value(result, "WinLabel"));
                Assert.Equal("Next level", Value(result, "NextLevelButtonText"));
                Assert.Equal(Value(left, "NowTime"), Value(result, "DepartureActual"));
                Assert.Equal(Value(last, "NowTime"), Value(result, "ArrivalActual"));
                Assert.Matches("^[1-9][0-9]*$", Value(result, "CoinsEarned"));
                // Twice too fast in the curves: two fines, none from the run before.
                Assert.Equal("2", Value(result, "Fines"));
                Assert.Equal("star", Value(result, "Star1"));
                // The oncoming train ran past on the other track, the way it faces.
                Assert.Contains("VZHHHHHHHHHHH", game.Log);
                game.End();
            }
        }

        [Fact]
        public void OverrunningAStationCostsHalfAndSkipsItsStopOverrunningTheLastEndsTheRun()
        {
            using (var game = new GamePlayer())
            {
                game.NextLevel();
                Leave(game);
                Assert.Equal("-0.5x!", Value(Until(game, "StopGradeText", step: "0.2"), "StopGradeText"));
                Assert.Null(Value(game.Do("slide Throttle 0", "wait 6"), "DoorButtonText"));

                game.Do("slide Throttle 1");
                Until(game, "StopGradeText", "-0.5x!", step: "0.2");
                // The run ends without a stop, two seconds on.
                string end = Until(game, "ArrivalActual", seconds: 10);
                Assert.Equal("Route complete", Value(end, "WinLabel"));
                Assert.Null(Value(end, "DoorButtonText"));
                game.End();
            }
        }

        [Fact]
        public void TheChosenTrainAndTheSpeedUnitsSetTheTopSpeedAndTheLimits()
        {
            using (var game = new GamePlayer(("currentTrain", 2), ("Premium", 1), ("metric", 0)))
            {
                game.NextLevel(30);
                Leave(game);
                // Premium's 33.3 top speed in mph (2.34 for 3.9), and a tunnel's limit 4 below it.
                Until(game, "Speed", "20.0 mph", step: "0.5");
                Until(game, "SpeedLimit", "16.0 mph", step: "0.5");
                game.End();
            }
        }
    }
}
