// Scene "Game", played as a player: the doors at the stations and the passengers, the conductor's
// walk through the wagons and the fare dodgers' tickets. The passengers' seats are random, so the
// conductor walks the whole train and taps the ticket icon (the first one shown) at every step.
using System;
using System.Text.RegularExpressions;
using Xunit;
using static Tests.GamePlayer;

namespace Tests
{
    public class DoorsTests
    {
        /// <summary>Drives to the next station and stops on the mark; returns the screen there.</summary>
        static string NextStation(GamePlayer game) => game.Drive(45, true);

        /// <summary>After the first station's doors have closed: brakes the train to a stand and goes inside as the conductor.</summary>
        static string GoInside(GamePlayer game) => game.Do("slide SpeedSlider 0", "wait 3", "tap ConductorButton");

        /// <summary>The conductor walks the train from the front to the rear and back, through the doors
        /// between the wagons, tapping the ticket icon at every step and stamping each ticket that
        /// opens, until no icon is left. He faces the rear after a rear door and the front after a front door.</summary>
        static string CheckEveryTicket(GamePlayer game)
        {
            string screen = game.Do("wait 0.1");
            bool facingRear = true;
            int wagon = 0;
            for (int pass = 0; pass < 6 && Value(screen, "TicketIcon") != null; pass++)
            {
                bool toRear = pass % 2 == 0;
                string hold = toRear == facingRear ? "ForwardButton" : "BackButton";
                for (int w = 0; w < 3; w++)
                {
                    for (int step = 0; step < 17 && Value(screen, "TicketIcon") != null; step++)
                    {
                        screen = game.Do("tap TicketIcon");
                        if (Value(screen, "TicketTrain") != null) screen = game.Do("tap StampButton", "wait 1.2");
                        else screen = game.Do("press " + hold, "wait 0.5", "release " + hold);
                    }
                    if (Value(screen, "TicketIcon") == null || w == 2) break;
                    screen = game.Do(toRear ? $"tap Wagon{wagon}RearDoor" : $"tap Wagon{wagon}FrontDoor", "wait 0.2");
                    wagon += toRear ? 1 : -1;
                    facingRear = toRear;
                    hold = "ForwardButton";
                }
            }
            return screen;
        }

        /// <summary>The conductor walks from the front of the train to the rear, tapping the ticket icon
        /// at every step, until the ticket of the fare dodger whose icon is shown first opens.</summary>
        static string WalkToADodger(GamePlayer game)
        {
            string screen = game.Do("wait 0.1");
            for (int wagon = 0; wagon < 3 && Value(screen, "TicketTrain") == null; wagon++)
            {
                for (int step = 0; step < 17 && Value(screen, "TicketTrain") == null; step++)
                {
                    screen = game.Do("tap TicketIcon");
                    if (Value(screen, "TicketTrain") == null) game.Do("press ForwardButton", "wait 0.5", "release ForwardButton");
                }
                if (Value(screen, "TicketTrain") == null && wagon < 2) game.Do($"tap Wagon{wagon}RearDoor");
            }
            return screen;
        }

        static int Icons(string screen) => Regex.Matches(screen, "^  TicketIcon: ", RegexOptions.Multiline).Count;

        [Fact]
        public void PassengersBoardAtTheirStationAndLeaveAtTheirs()
        {
            using (var game = new GamePlayer())
            {
                game.Play();
                game.Do("tap StartButton");
                string screen = game.Do("tap DoorsButton");
                Assert.Equal("0", Value(screen, "TrainPassengers"));
                int waiting = Number(screen, "StationPassengers");
                Assert.True(waiting > 0);
                screen = game.Do("wait 40");
                Assert.Equal("0", Value(screen, "StationPassengers"));
                Assert.Equal(waiting, Number(screen, "TrainPassengers"));
                // The doors close and the train departs.
                screen = game.Do("tap CloseDoorsButton", "wait 2", "wait 3");
                Assert.True(Number(screen, "Speed") > 0);
                Assert.Null(Value(screen, "CloseDoorsButton"));
                // At the middle station some ride on, some get off and the waiting ones get on.
                Assert.Equal(waiting, Number(NextStation(game), "TrainPassengers"));
                screen = game.Do("tap DoorsButton");
                int boarding = Number(screen, "StationPassengers");
                screen = game.Do("wait 40");
                Assert.Equal("0", Value(screen, "StationPassengers"));
                int riding = Number(screen, "TrainPassengers");
                Assert.True(riding < waiting + boarding && riding >= boarding, waiting + " + " + boarding + " then " + riding);
                game.Do("tap CloseDoorsButton", "wait 2");
                NextStation(game);
                // Everyone got off at their station: all are carried.
                screen = game.Do("tap DoorsButton", "wait 5");
                Assert.Equal("Route complete!", Value(screen, "WinLabel"));
                Assert.Equal(waiting + boarding, Number(screen, "PassengersAll"));
                Assert.Equal(waiting + boarding, Number(screen, "PassengersCarried"));
                Assert.Equal("0", Value(screen, "PassengersDifference"));
                game.End();
            }
        }

        [Fact]
        public void DoorsClosedEarlyLeaveTheRestBehindAndSetTheDepartureTime()
        {
            using (var game = new GamePlayer())
            {
                game.Play();
                game.Do("tap StartButton");
                string screen = game.Do("tap DoorsButton", "wait 1.5");
                int waiting = Number(screen, "StationPassengers") + Number(screen, "TrainPassengers");
                screen = game.Do("tap CloseDoorsButton");
                string closed = Value(screen, "NowTime");
                int aboard = Number(screen, "TrainPassengers");
                Assert.True(aboard < waiting, aboard + " of " + waiting);
                // Those still outside stay on the platform: nobody boards the leaving train.
                screen = game.Do("wait 2", "wait 8");
                Assert.True(Number(screen, "Speed") > 0);
                Assert.Equal(aboard, Number(screen, "TrainPassengers"));
                // The run's departure time is when the doors closed at the first station.
                game.Drive(50, false);
                screen = game.Do("wait 5");
                TimeSpan off = TimeSpan.Parse("00:" + Value(screen, "DepartureYours")) - TimeSpan.Parse("00:" + closed);
                Assert.True(Math.Abs(off.TotalSeconds) <= 1, Value(screen, "DepartureYours") + " after closing at " + closed);
                Assert.True(Number(screen, "PassengersCarried") < Number(screen, "PassengersAll"));
                game.End();
            }
        }

        [Fact]
        public void DoorsClosedEarlyOnAFullTrainLeaveNoOneStandingWithoutASeat()
        {
            // 50 passengers a station for the train's 48 seats: two seconds after the doors open at
            // the middle station more have got on than off (at this seed), so some who get off there are still inside.
            using (var game = new GamePlayer(4, ("Density", 2)))
            {
                game.Play();
                game.Do("tap StartButton", "tap DoorsButton", "wait 40", "tap CloseDoorsButton", "wait 2");
                NextStation(game);
                Assert.True(Number(game.Do("tap DoorsButton", "wait 2", "tap CloseDoorsButton"), "TrainPassengers") > 48);
                // Those carried past their stop with no seat left are gone, and the departure still asks the new fare dodgers for tickets.
                string screen = game.Do("wait 2");
                Assert.Equal("48", Value(screen, "TrainPassengers"));
                Assert.Equal("10", Value(screen, "NeedTickets"));
                game.End();
            }
        }

        [Fact]
        public void TheConductorWalksThroughTheWagonsAndBackToTheCab()
        {
            using (var game = new GamePlayer())
            {
                game.Play();
                game.Do("tap StartButton");
                game.Depart();
                string screen = GoInside(game);
                Assert.Equal("driver", Value(screen, "DriverButton"));
                Assert.Equal("forward", Value(screen, "ForwardButton"));
                Assert.Equal("back", Value(screen, "BackButton"));
                Assert.Null(Value(screen, "Speed"));
                Assert.Null(Value(screen, "ConductorButton"));
                int dodgers = Number(screen, "NeedTickets");
                Assert.True(dodgers > 0);
                // The fare dodgers sit all over the train: reaching every one takes the doors between the wagons.
                screen = CheckEveryTicket(game);
                Assert.Null(Value(screen, "TicketIcon"));
                Assert.Equal(dodgers, Number(screen, "CheckedTickets"));
                screen = game.Do("tap DriverButton");
                Assert.Equal("0km/h", Value(screen, "Speed"));
                Assert.Equal("conductor", Value(screen, "ConductorButton"));
                Assert.Null(Value(screen, "ForwardButton"));
                // With every ticket checked the driver's warning is gone.
                Assert.Null(Value(screen, "TicketWarning"));
                game.End();
            }
        }

        [Fact]
        public void TheConductorChecksAFareDodgersTicket()
        {
            using (var game = new GamePlayer())
            {
                game.Play();
                string screen = game.Do("tap StartButton");
                string departure = Value(screen, "TargetTime");
                game.Depart();
                screen = GoInside(game);
                Assert.Equal("0", Value(screen, "CheckedTickets"));
                Assert.Equal("unchecked tickets", Value(screen, "TicketWarning"));
                int icons = Icons(screen);
                screen = WalkToADodger(game);
                Assert.Equal("Classic", Value(screen, "TicketTrain"));
                Assert.Equal("1", Value(screen, "TicketFromStation"));
                Assert.Matches("^[23]$", Value(screen, "TicketToStation"));
                Assert.Equal(departure, Value(screen, "TicketDeparture"));
                TimeSpan travel = TimeSpan.Parse("00:" + Value(screen, "TicketArrival")) - TimeSpan.Parse("00:" + departure);
                Assert.Equal(travel, TimeSpan.Parse("00:" + Value(screen, "TicketTravelTime")));
                // A second stamp on the same ticket counts nothing more.
                screen = game.Do("tap StampButton", "tap StampButton", "wait 1.2");
                Assert.Null(Value(screen, "TicketTrain"));
                Assert.Equal("1", Value(screen, "CheckedTickets"));
                Assert.Equal(icons - 1, Icons(screen));
                game.End();
            }
        }

        [Fact]
        public void EachFareDodgerCountsOnceAndAStampedTicketStaysChecked()
        {
            using (var game = new GamePlayer())
            {
                game.Play();
                game.Do("tap StartButton", "tap DoorsButton", "wait 40");
                string screen = game.Do("tap CloseDoorsButton", "wait 2");
                Assert.Equal("5", Value(screen, "NeedTickets"));
                GoInside(game);
                Assert.NotNull(Value(WalkToADodger(game), "TicketTrain"));
                game.Do("tap StampButton", "wait 1.2", "tap DriverButton");
                NextStation(game);
                // The next station's five fare dodgers add to the count; those riding on are not counted again.
                game.Do("tap DoorsButton", "wait 40");
                screen = game.Do("tap CloseDoorsButton", "wait 2");
                Assert.Equal("10", Value(screen, "NeedTickets"));
                Assert.Equal("1", Value(screen, "CheckedTickets"));
                Assert.Equal("unchecked tickets", Value(screen, "TicketWarning"));
                game.End();
            }
        }
    }
}
