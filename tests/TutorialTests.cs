// The tutorial, played as a player from the first play on fresh prefs: each step's window tells
// what to do, and the step ends when the player has done it.
using Xunit;
using static Tests.GamePlayer;

namespace Tests
{
    public class TutorialTests
    {
        /// <summary>From the first play through the steps up to the ride back in the cab: look around,
        /// the doors and the passengers, full throttle, the conductor's walk into the next wagon and the
        /// two fare dodgers' tickets. Returns the screen of the station step.</summary>
        static string BackToTheCab(GamePlayer game)
        {
            string screen = game.Play();
            Assert.Null(Value(screen, "StartInfo"));
            Assert.Equal("Welcome, driver! Tap to begin.", Value(screen, "WelcomeWindowText"));
            Assert.Equal("Drag to look around the cab.", Value(game.Do("tap WelcomeNextButton"), "LookAroundWindowText"));
            Assert.Equal("Open the doors.", Value(game.Do("press GameCanvas", "wait 2.5", "release GameCanvas"), "OpenDoorsWindowText"));
            screen = game.Do("tap DoorsButton");
            Assert.NotNull(Value(screen, "PassengersWindowText"));
            Assert.Equal("camera", Value(screen, "StationCameraButton"));
            // The step ends when the platform is empty.
            screen = game.Do("wait 11");
            Assert.Equal("0", Value(screen, "StationPassengers"));
            Assert.Equal("Close the doors.", Value(screen, "CloseDoorsWindowText"));
            Assert.Equal("Push the lever up to speed up.", Value(game.Do("tap CloseDoorsButton", "wait 2"), "SpeedWindowText"));
            Assert.Equal("Become the conductor.", Value(game.Do("slide SpeedSlider 1"), "ConductorWindowText"));
            Assert.Equal("Walk through the wagon.", Value(game.Do("tap ConductorButton"), "WalkWindowText"));
            Assert.Equal("Walk to the door.", Value(game.Do("press ForwardButton", "wait 4.2"), "ToDoorWindowText"));
            screen = game.Do("wait 3.8", "release ForwardButton");
            Assert.Equal("Tap the door to go to the next wagon.", Value(screen, "NextWagonWindowText"));
            Assert.Null(Value(screen, "ForwardButton"));
            Assert.Equal("Walk to the passenger without a ticket.", Value(game.Do("tap Wagon0RearDoor", "wait 0.5"), "ToTicketsWindowText"));
            screen = game.Do("press ForwardButton", "wait 7", "release ForwardButton");
            Assert.Equal("Check the ticket.", Value(screen, "CheckTicketsWindowText"));
            Assert.Equal("2", Value(screen, "NeedTickets"));
            game.Do("tap TicketIcon", "tap StampButton", "wait 1.5");
            screen = game.Do("tap TicketIcon", "tap StampButton", "wait 1.5");
            Assert.Equal("2", Value(screen, "CheckedTickets"));
            Assert.Equal("Go back to the cab.", Value(screen, "DriverAgainWindowText"));
            // Back in the cab the train is taken to the last stretch before the station.
            screen = game.Do("tap DriverButton", "wait 0.2");
            Assert.Equal("Stop at the station on time.", Value(screen, "ArrivalWindowText"));
            return screen;
        }

        /// <summary>Slows down a little, coasts and brakes as soon as the stop zone shows.</summary>
        static string StopAtTheStation(GamePlayer game)
        {
            string screen = game.Do("slide SpeedSlider 0", "wait 1", "slide SpeedSlider 0.5");
            for (int i = 0; i < 200 && Value(screen, "StopBar") == null; i++) screen = game.Do("wait 0.2");
            return game.Do("slide SpeedSlider 0", "wait 6");
        }

        [Fact]
        public void TheFirstPlayIsTheTutorialThroughToItsEnd()
        {
            using (var game = new GamePlayer(false))
            {
                BackToTheCab(game);
                string screen = StopAtTheStation(game);
                Assert.Equal("Open the doors.", Value(screen, "OpenDoorsAgainWindowText"));
                screen = game.Do("tap DoorsButton");
                Assert.Equal("Well done! The tutorial is over.", Value(screen, "WellDoneWindowText"));
                // The next play is an ordinary run.
                screen = game.Do("tap PauseButton", "tap MenuButton", "wait 2");
                Assert.Contains("scene menu", screen);
                screen = game.Play();
                Assert.NotNull(Value(screen, "StartInfo"));
                Assert.Null(Value(screen, "WelcomeWindowText"));
                Assert.Equal("1", game.End()["endTutor"]);
            }
        }

        [Fact]
        public void AStepDoneAsItsArrowStartsOverEnds()
        {
            using (var game = new GamePlayer(false))
            {
                game.Play();
                game.Do("tap WelcomeNextButton");
                // The look's hold runs out, and then the lever reaches the top, in a frame where the
                // step's arrow starts over.
                Assert.Equal("Open the doors.", Value(game.Do("wait 0.02", "press GameCanvas", "wait 3", "release GameCanvas"), "OpenDoorsWindowText"));
                game.Do("tap DoorsButton", "wait 11");
                Assert.Equal("Become the conductor.", Value(game.Do("tap CloseDoorsButton", "wait 4.8", "slide SpeedSlider 1", "wait 1"), "ConductorWindowText"));
                game.End();
            }
        }

        [Fact]
        public void AFailedStopIsTriedAgainFromTheLastStretch()
        {
            using (var game = new GamePlayer(false))
            {
                string start = BackToTheCab(game);
                // At full speed the train runs past the stop zone.
                string screen = game.Do("wait 0.2");
                for (int i = 0; i < 200 && Value(screen, "ArrivalWindowText") != null; i++) screen = game.Do("wait 0.2");
                Assert.Contains(game.Screens, s => Value(s, "StopBar") != null);
                Assert.Null(Value(screen, "NowTime"));
                // The screen darkens and the train is back on the last stretch, the clock at its start.
                Assert.Null(Value(start, "FadeOverlay"));
                int dark = game.Screens.Count;
                for (int i = 0; i < 50 && Value(screen, "ArrivalWindowText") == null; i++) screen = game.Do("wait 0.2");
                Assert.Contains(game.Screens.GetRange(dark, game.Screens.Count - dark), s => Value(s, "FadeOverlay") == "blank #000000");
                Assert.Equal(Value(start, "NowTime"), Value(screen, "NowTime"));
                Assert.Equal(Value(start, "PlayerProgress"), Value(screen, "PlayerProgress"));
                Assert.Equal("Open the doors.", Value(StopAtTheStation(game), "OpenDoorsAgainWindowText"));
                game.End();
            }
        }
    }
}
