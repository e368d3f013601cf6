using System;
using System.IO;
using Host;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Scene "game_2", played in this process: the host's scenes and command runner over the engine
    /// stand-in, on a fresh prefs file. The player reaches it from a finished "Game" run's next level
    /// button; what that run leaves behind is made here (Leftovers).
    /// </summary>
    sealed class Game2 : IDisposable
    {
        readonly string prefs = Path.Combine(Path.GetTempPath(), "traingame-game2-" + Guid.NewGuid().ToString("N") + ".txt");
        readonly StringWriter output = new StringWriter();
        readonly TextWriter console = Console.Out;
        readonly Runner runner;
        readonly int errors;

        public Game2(int levelLoad = 0, int train = 0, params string[] menu)
        {
            Console.SetOut(output);
            errors = Engine.Errors;
            runner = new Runner(output);
            runner.Start(prefs, 0);
            runner.Wait(1);
            foreach (string c in menu) runner.Execute(c);
            Leftovers();
            Scenes.Trains[train].PurchaseTrain = true;   // a train the player owns
            CoreGame.SelectTrains = train;
            UserSettings.levelLoad = levelLoad;
            Engine.LoadNow(2);
            Engine.Step(Runner.Frame);
        }

        /// <summary>The singletons of the "Game" scene, destroyed with it, that game_2's scripts still
        /// reach through their statics: NGameMenu reads GameController.Instance.tutorial, the stop
        /// calls Konductor_Controller.Instance.StopKonductorPlay, Scoring reads TrainController.Instance.</summary>
        static void Leftovers()
        {
            Engine.BuildAsset(() =>
            {
                var root = new GameObject("Game");
                GameController.Instance = root.AddComponent<GameController>();
                GlobalValues.Instance = root.AddComponent<GlobalValues>();
                TrainSoundController.Instance = root.AddComponent<TrainSoundController>();
                TrainSoundController.Instance.mixer = new AudioMixer();
                TrainController.Instance = root.AddComponent<TrainController>();
                var konductor = new GameObject("Konductor");
                konductor.transform.SetParent(root.transform);
                TrainController.Instance._trainKonduktor = konductor.AddComponent<Konductor>();
                TrainController.Instance._trainCamera = new GameObject("TrainCamera");
                TrainController.Instance._trainCamera.transform.SetParent(root.transform);
                Konductor_Controller.Instance = root.AddComponent<Konductor_Controller>();
                CameraManager.instance = root.AddComponent<CameraManager>();
                UIManager.instance = root.AddComponent<UIManager>();
                TrainSound.Instance = root.AddComponent<TrainSound>();
                TrainSound.Instance.Fine = root.AddComponent<AudioSource>();
                UnityEngine.Object.DestroyImmediate(root);
                return root;
            });
        }

        /// <summary>Types the commands and returns what the game printed meanwhile.</summary>
        public string Play(params string[] commands)
        {
            int from = output.GetStringBuilder().Length;
            foreach (string c in commands) runner.Execute(c);
            return output.ToString().Substring(from);
        }

        /// <summary>All that the game has printed.</summary>
        public string Transcript => output.ToString();

        /// <summary>Waits in steps of 0.1 s, at most seconds, until the scene shows text.</summary>
        public bool WaitFor(string text, float seconds)
        {
            for (int i = 0; i < seconds * 10; i++)
            {
                if (Play("scene").Contains(text)) return true;
                Play("wait 0.1");
            }
            return false;
        }

        /// <summary>Exceptions the scripts have thrown since the start.</summary>
        public int NewErrors => Engine.Errors - errors;

        /// <summary>Opens and closes the doors at the start station and sets full throttle.</summary>
        public string Depart() => Play("tap DoorButton", "wait 1", "tap DoorButton", "wait 1", "slide Throttle 1");

        public void Dispose()
        {
            Console.SetOut(console);
            File.Delete(prefs);
        }
    }

    [Collection("game_2 in process")]
    public class Game2Tests
    {
        static GameObject Active(string name) => GameObject.Find(name);

        [Fact]
        public void J43_TheTrackStreamsAheadOfTheTrainAndSteersItThroughTheCurve()
        {
            using (var g = new Game2())
            {
                g.Depart();
                // Each tile's first way point posts its limit: the train's 22.2 less the tile's 4,
                // then less the curve's 10.
                Assert.True(g.WaitFor("SpeedLimit: 18.2 km/h", 20));
                Assert.True(g.WaitFor("SpeedLimit: 12.2 km/h", 30));
                g.Play("wait 8");
                Transform nose = TrainEngineRelease.Instance.platformFrontForCurrentTrain;
                Assert.InRange(nose.forward.x, 0.2f, 0.3f);   // turned by the curve's 15°
                Assert.True(nose.position.x > 3);
                Assert.True(WayController.Instance.RootTransform.childCount >= 7, "tiles laid ahead");
                Assert.Equal(0, g.NewErrors);

                // The curves' rails, bent along them: the ends and the middle of the straight piece
                // land on the arc.
                foreach (var curve in UnityEngine.Object.FindObjectsOfType<CurveBlenderSpline>())
                {
                    Vector3[] v = curve.GetComponentInChildren<MeshFilter>().sharedMesh.vertices;
                    Assert.True(Vector3.Distance((v[0] + v[1]) / 2, Vector3.zero) < 0.01f);
                    Assert.True(Vector3.Distance((v[4] + v[5]) / 2, new Vector3(1.31f, 0, 19.94f)) < 0.1f);
                    Assert.True(Vector3.Distance((v[8] + v[9]) / 2, new Vector3(5.21f, 0, 39.55f)) < 0.05f);
                }
            }
        }

        [Fact]
        public void J44_ClocksSpeedWatchAndAStopInTheMiddleOfTheZoneEarnsAQuarter()
        {
            using (var g = new Game2())
            {
                string start = g.Play("wait 1.5", "scene");
                // The schedule clock (minutes as seconds) and the departure clock, which runs a minute a
                // second from :55 with the departure a minute on.
                Assert.Matches("NowTime: (09|1[0-3]):[0-9]{2}", start);
                Assert.Matches("TargetTime: (09|1[0-3]):[0-9]{2}", start);
                Assert.Matches("Clock: (09|1[0-3]):55:[0-9]{2}", start);
                Assert.Matches("DepartBy: (09|1[0-3]):56:00", start);
                Assert.Contains("RaceTimer: 00:01:", start);

                g.Depart();
                Assert.True(g.WaitFor("SpeedAlertText: x 0", 50));   // 22.2 in the curve's 12.2, 3 s on
                Assert.True(g.WaitFor("StopHint: Stop in the zone", 30));
                string stop = g.Play("wait 0.4", "slide Throttle 0", "wait 6", "scene");
                Assert.Contains("Speed: 0.0 km/h", stop);
                Assert.Contains("StopGradeText: +0.25x!", stop);
                Assert.Contains("DoorButtonText: Doors", stop);
                Assert.DoesNotContain("SpeedAlertText", stop);
                Assert.InRange(ProgressWay.Instance.playerProgressTransform.localScale.x, 0.5f, 0.9f);
                // The cab clock: the time of day and the run's minutes and seconds, once a second.
                string cab = Active("CabClock0").GetComponent<TextMesh>().text;
                Assert.Matches("^[0-9]{2}:[0-9]{2}:[0-9]{2}  [0-9]{2}:[0-9]{2}$", cab);
                string[] race = stop.Split("RaceTimer: ")[1].Split(':');
                Assert.InRange(int.Parse(race[0]) * 60 + int.Parse(race[1]) - (int.Parse(cab.Substring(10, 2)) * 60 + int.Parse(cab.Substring(13, 2))), 0, 1);
                Assert.Equal(0, g.NewErrors);
            }
        }

        [Fact]
        public void J45_AtAStationTheDoorsCamerasAndPassengers()
        {
            using (var g = new Game2())
            {
                string arrived = g.Play("wait 1.5", "scene");
                Assert.Contains("PassengersOnPlatform: 15", arrived);
                int boarded = int.Parse(arrived.Split("PassengersBoarded: ")[1].Split('\n')[0]);
                Assert.InRange(boarded, 1, 14);   // those of the pool who board; the walkers go
                Assert.Contains("DoorButtonText: Doors", arrived);
                Assert.Null(Active("Throttle"));

                string open = g.Play("tap DoorButton", "scene");
                Assert.True(Active("Door0_0").GetComponent<Animator>().GetBool("Open"));
                Assert.NotNull(Active("PlatformCamera0"));
                Assert.Null(Active("DriverCamera0"));
                g.Play("tap CameraButton");
                Assert.NotNull(Active("PlatformCamera1"));
                Assert.Null(Active("PlatformCamera0"));

                string closed = g.Play("tap DoorButton", "wait 1", "scene");
                Assert.True(Active("Door0_1").GetComponent<Animator>().GetBool("Close"));
                Assert.NotNull(Active("DriverCamera0"));
                Assert.Null(Active("PlatformCamera1"));
                Assert.Equal(0.4f, Active("Throttle").GetComponent<UnityEngine.UI.Slider>().value);
                Assert.DoesNotContain("Speed: 0.0", closed);

                // The view button cycles the driver's, the cab and the overview camera; the overview
                // camera moves to its next point.
                g.Play("tap ViewButton");
                Assert.NotNull(Active("CabCamera0"));
                g.Play("tap ViewButton", "tap MoveCameraButton", "wait 1.5");
                Assert.True(Vector3.Distance(Active("OverviewPoint2").transform.position, Active("OverviewCamera").transform.position) < 0.5f);
                g.Play("tap ViewButton");
                Assert.NotNull(Active("DriverCamera0"));

                // At the next station its passengers are placed on its platform as the train nears.
                g.Play("slide Throttle 1");
                Assert.True(g.WaitFor("PassengersBoarded: " + 2 * boarded, 70));
                Assert.Equal(0, g.NewErrors);
            }
        }

        [Fact]
        public void J46_OncomingTrainTicketTimesAndTheEndOfTheLine()
        {
            using (var g = new Game2(levelLoad: 1))
            {
                string ticket = g.Play("wait 1.5", "tap TicketButton", "scene", "tap TicketClose");
                Assert.Contains("TicketTrain: 1", ticket);
                Assert.Contains("TicketDeparture: " + ticket.Split("DepartBy: ")[1].Substring(0, 5), ticket);

                // The first tunnel after a station may send a train down the other track (seeded: it
                // does); it runs at the player, whose pass it sounds.
                g.Depart();
                for (int i = 0; i < 200 && !g.Transcript.Contains("VZHHHHHHHHHHH"); i++) g.Play("wait 0.1");
                var oncoming = Assert.Single(UnityEngine.Object.FindObjectsOfType<TranslateForvard>());
                float z = oncoming.transform.position.z;
                g.Play("wait 0.1");
                Assert.Equal(z - 6, oncoming.transform.position.z, 1);
                Assert.True(oncoming.GetComponent<AudioSource>().isPlaying);

                Assert.True(g.WaitFor("StopHint", 60));
                g.Play("wait 0.4", "slide Throttle 0", "wait 6", "tap DoorButton", "wait 1", "tap DoorButton", "wait 1", "slide Throttle 1");
                Assert.True(g.WaitFor("StopHint", 30));
                string end = g.Play("wait 1.6", "slide Throttle 0", "wait 6", "scene", "tap DoorButton", "wait 2", "scene", "prefs");
                Assert.Contains("StopGradeText: -0.25x!", end);
                Assert.Contains("GOOD FINISH", end);
                Assert.Contains("WinLabel: Route complete", end);
                Assert.Contains("NextLevelButtonText: Next level", end);
                Assert.Matches("ArrivalActual: [0-9]{2}:[0-9]{2}", end);
                Assert.Matches("CoinsEarned: [0-9]+", end);
                Assert.Matches("passScore = [0-9]+", end);
                Assert.NotNull(Active("Star1"));
                Assert.Equal(0, g.NewErrors);
            }
        }

        [Fact]
        public void OverrunningAStationCostsHalfAndSkipsItsStopOverrunningTheLastEndsTheRun()
        {
            using (var g = new Game2())
            {
                g.Depart();
                Assert.True(g.WaitFor("StopHint", 60));
                Assert.True(g.WaitFor("StopGradeText: -0.5x!", 5));
                string past = g.Play("slide Throttle 0", "wait 6", "scene");
                Assert.DoesNotContain("DoorButton", past);

                g.Play("slide Throttle 1");
                Assert.True(g.WaitFor("StopHint", 30));
                Assert.True(g.WaitFor("StopGradeText: -0.5x!", 5));
                Assert.Null(Active("Throttle"));   // taken away at once
                string end = g.Play("wait 3", "scene");
                Assert.Contains("BAD FINISH", end);
                Assert.Contains("WinLabel: Route complete", end);
                Assert.Matches("ArrivalActual: [0-9]{2}:[0-9]{2}", end);
                Assert.Equal(0, g.NewErrors);
            }
        }

        [Fact]
        public void TheChosenTrainAndTheSpeedUnitsSetTheTopSpeedAndTheLimits()
        {
            using (var g = new Game2(train: 2, menu: new[] { "tap SelectSettingsButton", "tap SpeedUnitsButton" }))
            {
                Assert.Null(Active("Train0"));
                Assert.NotNull(Active("Train2"));
                g.Depart();
                // Premium's 33.3 top speed in mph (2.34 for 3.9), and the tunnel's limit 4 below it.
                Assert.True(g.WaitFor("Speed: 20.0 mph", 20));
                Assert.True(g.WaitFor("SpeedLimit: 16.0 mph", 20));
                Assert.Equal(0, g.NewErrors);
            }
        }
    }
}
