// Scene "Game": what a player sees and hears besides the screen's texts (the cameras, the headlight,
// the sounds, the speed effects, the traffic, the oncoming train) is read from the engine's one-line
// records ("Camera CabinCamera: on"); the cab's display and the debug panel from the screen.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static Tests.GamePlayer;

namespace Tests
{
    public class FxTests
    {
        /// <summary>Each pattern matches a whole line of the log, each after the one before.</summary>
        static void InOrder(List<string> log, params string[] patterns)
        {
            int at = 0;
            foreach (string p in patterns)
            {
                int i = log.FindIndex(at, l => Regex.IsMatch(l, "^" + p + "$"));
                Assert.True(i >= 0, "no \"" + p + "\" after line " + at + " of:\n" + string.Join("\n", log));
                at = i + 1;
            }
        }

        static string[] CamerasOn(GamePlayer game) => game.Log.Where(l => l.StartsWith("Camera ") && l.EndsWith(": on")).ToArray();

        [Fact]
        public void TheCameraButtonSwitchesBetweenTheCabAndTheOutsideView()
        {
            using (var game = new GamePlayer())
            {
                game.Play();
                game.Do("tap StartButton");
                game.Depart();
                game.Do("slide SpeedSlider 0.8", "wait 2", "tap CameraButton");
                game.Do("tap CameraButton");
                game.End();
                // The cab at the start, the station's view while the doors are open, the cab again on the way.
                Assert.Equal(new[] { "Camera CabinCamera: on", "Camera StationCamera0: on", "Camera CabinCamera: on", "Camera TrainCamera: on", "Camera CabinCamera: on" },
                    CamerasOn(game));
                // Outside, the train is heard from outside.
                InOrder(game.Log, "Camera TrainCamera: on", "Mixer TrainMixer: InsideVolume -80\\.0 dB", "Mixer TrainMixer: OutsideVolume 0\\.0 dB",
                    "Camera CabinCamera: on", "Mixer TrainMixer: InsideVolume 0\\.0 dB");
            }
        }

        [Fact]
        public void AtAStationTheCameraButtonGoesThroughTheStationsThenTheCarriagesCamerasAndADragOrbits()
        {
            using (var game = new GamePlayer())
            {
                game.Play();
                game.Do("tap StartButton", "tap DoorsButton", "wait 5");
                for (int i = 0; i < 6; i++) game.Do("tap StationCameraButton");
                // A drag orbits the station's camera around the stop point: 5 degrees a pixel sideways, 2.4 up and down.
                string screen = game.Do("drag 10 0", "drag 0 -10");
                game.End();
                Assert.Equal(new[] { "StationCamera0", "StationCamera1", "CarriageCamera", "CarriageCamera", "CarriageCamera", "StationCamera0", "StationCamera1" },
                    CamerasOn(game).Skip(1).Select(l => l.Split(' ', ':')[1]));
                Assert.Equal("yaw 50, pitch -24, at (-2.0, 3.1, 98.4)", Value(screen, "camera StationCamera1"));
            }
        }

        [Fact]
        public void APinchMovesTheStationsOrbitCameraNoFartherThanTenMetresNorNearerThanHalfAMetre()
        {
            using (var game = new GamePlayer())
            {
                game.Play();
                game.Do("tap StartButton", "tap DoorsButton", "wait 1", "tap StationCameraButton");
                // 2.8 m behind the stop point (z 100), 2 m up; twice 2.2 times as far is past the limit.
                Assert.Equal("yaw 0, pitch 0, at (0.0, 2.0, 90.0)", Value(game.Do("pinch -300", "pinch -300"), "camera StationCamera1"));
                Assert.Equal("yaw 0, pitch 0, at (0.0, 2.0, 99.5)", Value(game.Do("pinch 300"), "camera StationCamera1"));
                game.End();
            }
        }

        [Fact]
        public void TheLightsButtonTurnsTheHeadlightOnAndOffAndTheCabShowsSpeedAndProgress()
        {
            using (var game = new GamePlayer())
            {
                game.Play();
                game.Do("tap StartButton");
                game.Depart();
                string screen = game.Do("slide SpeedSlider 0.8", "wait 8", "tap LightsButton");
                Assert.Equal("lights on", Value(screen, "LightsButton"));
                Assert.Equal(Value(screen, "Speed"), Value(screen, "CabSpeed"));
                Assert.NotEqual("0km/h", Value(screen, "CabSpeed"));
                Assert.Equal(Number(screen, "PlayerProgress") + "%", Value(screen, "CabProgress"));
                Assert.NotEqual("0%", Value(screen, "CabProgress"));
                // An ordinary build has no debug panel.
                Assert.Null(Value(screen, "ResetButton"));
                Assert.Equal("lights off", Value(game.Do("tap LightsButton"), "LightsButton"));
                game.End();
                InOrder(game.Log, "Light Headlight: on", "Light Headlight: off");
            }
        }

        [Fact]
        public void MusicEngineButtonsDoorsTootHornWayBrakeAndTheCrashAreHeard()
        {
            using (var game = new GamePlayer())
            {
                game.Play();
                game.Do("tap StartButton");
                game.Depart();
                game.Do("slide SpeedSlider 1", "wait 6", "press HornButton", "wait 1");
                game.Do("release HornButton", "wait 2", "slide SpeedSlider 0", "wait 10");
                // Full throttle again, into a curve's derailment.
                string screen = game.Do("slide SpeedSlider 1", "wait 1");
                for (int i = 0; i < 200 && Value(screen, "AccidentText") == null; i++) screen = game.Do("wait 1");
                game.End();
                InOrder(game.Log, "Audio GameMusic\\d: play, volume 1\\.0", "Audio Crowd: play, volume 1\\.0", "Audio EngineSound: play, volume 1\\.0",
                    "Audio EngineSound: volume 0\\.0", "Audio buttonSound: play, volume 1\\.0", "Audio DoorsOpen: play, volume 1\\.0",
                    "Audio DoorsClose: play, volume 1\\.0", "Audio Toot: play, volume 1\\.0",
                    // The way's noise and the engine grow with the speed, the crowd fades.
                    "Audio Way: play, volume .*", "Audio Way: volume 1\\.0", "Audio Crowd: volume 0\\.8", "Audio EngineSound: volume 0\\.2",
                    // The horn swells while held and fades out when let go.
                    "Audio Horn: play, volume 0\\.0", "Audio Horn: volume 1\\.0", "Audio Horn: volume 0\\.5", "Audio Horn: stop",
                    // The emergency brake squeals down to the stop; the way falls silent.
                    "Audio Brake: play, volume 0\\.0", "Audio Brake: volume 1\\.0", "Audio Brake: stop", "Audio Way: stop",
                    // The accident panel opens with the fail sound.
                    "Audio Crash: play, volume 1\\.0", "Audio failWindowSound: play, volume 1\\.0");
            }
        }

        [Fact]
        public void PauseMutesTheTrainResumeBringsItBackTheResultIsHeardAndSoundOffMutesItAll()
        {
            using (var game = new GamePlayer())
            {
                game.Play();
                game.Do("tap StartButton", "wait 1", "tap PauseButton", "wait 1");
                game.Do("tap ResumeButton", "wait 1");
                game.Depart();
                string result = game.Drive(50, false);
                game.End();
                InOrder(game.Log, "Mixer TrainMixer: GameEffectsVolume -80\\.0 dB", "Audio Crowd: muted", "Audio EngineSound: muted",
                    "Mixer TrainMixer: GameEffectsVolume 0\\.0 dB", "Audio Crowd: unmuted", "Audio EngineSound: unmuted",
                    // The result: its window, its first block and its stars, each with its sound.
                    "Audio winWindowSound: play, volume 1\\.0", "Audio endGameInformationSound: play, volume 1\\.0", "Audio starSound: play, volume 1\\.0");
                Assert.Equal(Regex.Matches(result, "Star\\d: star").Count, game.Log.Count(l => l == "Audio starSound: play, volume 1.0"));
            }
            using (var game = new GamePlayer(("SoundEnabled", 0), ("MusicEnabled", 0)))
            {
                game.Play();
                game.Do("tap StartButton", "wait 1");
                game.End();
                // One train sound: each of its sources is muted once.
                Assert.Equal(new[] { "Audio EngineSound: muted", "Audio Crowd: muted", "Audio OverSpeed: muted", "Audio Fine: muted",
                    "Audio SignalHorn: muted", "Audio Doors: muted", "Audio DriveMusic: muted" },
                    game.Log.Where(l => l.EndsWith(": muted")));
                Assert.DoesNotContain("Audio DriveMusic: play, volume 1.0", game.Log);
            }
        }

        [Fact]
        public void SpeedWidensTheViewAndBringsWindSteamAndSmokeAndTheEmergencyBrakeSparks()
        {
            // The Express is the steam train.
            using (var game = new GamePlayer(("currentTrain", 1), ("Express", 1)))
            {
                game.Play();
                game.Do("tap StartButton");
                game.Depart();
                game.Drive(50, true);
                game.End();
                InOrder(game.Log, "ParticleSystem Smoke: rate 100", "ParticleSystem Steam: rate [1-9]0", "ParticleSystem Steam: rate 0",
                    "Camera CabinCamera: field of view 60\\.3", "ParticleSystem Whoosh: on", "ParticleSystem Smoke: rate [4-9]00",
                    "ParticleSystem BrakeSparks: on", "ParticleSystem Whoosh: off", "ParticleSystem BrakeSparks: off", "Camera CabinCamera: field of view 60\\.0");
                // Cars of random bodies and colours drive beside the first station.
                Assert.Contains(game.Log, l => Regex.IsMatch(l, "^MeshRenderer (Sedan|Van|Truck): on \\((red|blue|white)\\)$"));
            }
        }

        [Fact]
        public void TheOncomingTrainsLightsShowWhenItComesNearAndHideWhenItHasPassed()
        {
            using (var game = new GamePlayer())
            {
                // It comes on most runs, not on all: restart until it does.
                game.Play();
                for (int i = 0; i < 10 && !game.Log.Contains("встречка запущена"); i++) game.Do("tap PauseButton", "tap RestartButton", "wait 2");
                game.Do("tap StartButton");
                for (int i = 0; i < 5 && !game.Log.Contains("MeshRenderer FlareCube: on"); i++)
                {
                    game.Depart();
                    game.Drive(45, true);
                }
                game.End();
                InOrder(game.Log, "встречка запущена", "MeshRenderer FlareCube: off", "MeshRenderer FlareCube: on");
            }
        }

        [Fact]
        public void TheDebugPanelResetsTheTrainToTheFirstStationAndExitsTheGame()
        {
            using (var play = new Play { Options = "--debug" })
            {
                File.WriteAllText(play.Prefs, "endTutor\ti\t1\n");
                string output = play.Run("tap PlayTrainButton", "wait 1", "tap StartButton", "tap DoorsButton", "wait 10", "tap CloseDoorsButton", "wait 2",
                    "slide SpeedSlider 0.8", "wait 10", "scene", "tap ResetButton", "scene", "tap ExitButton", "scene");
                string[] screens = ("\n" + output).Split("\nscene ").Skip(1).Select(s => "scene " + string.Join("\n", s.Split('\n').TakeWhile((l, i) => i == 0 || l.StartsWith("  ")))).ToArray();
                Assert.NotEqual("0m/s", Value(screens[0], "Speed"));
                Assert.NotEqual(0, Number(screens[0], "PlayerProgress"));
                Assert.Equal("0m/s", Value(screens[1], "Speed"));
                Assert.Equal(0, Number(screens[1], "PlayerProgress"));
                Assert.Equal("0%", Value(screens[1], "CabProgress"));
                // Exit ends the game: the last `scene` is never answered.
                Assert.Equal(2, screens.Length);
                Assert.DoesNotContain("Exception", output);
            }
        }
    }
}
