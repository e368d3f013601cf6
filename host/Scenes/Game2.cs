// Scene "game_2" (build index 2): the older engine's level. WayController streams pooled tiles
// (Resources OldLevel/Tiles) in front of the train, RouteController steers it along their way
// points, TrainEngineRelease drives it with the throttle slider and grades the stops at three
// stations, StationController runs the doors, cameras and passengers, and the last stop ends the
// run with the scene's own NGameMenu and ScoreController. The other level's singletons that these
// scripts also call (GameController, TrainController, Konductor_Controller, TrainSound...) are the
// ones that the "Game" run before it leaves behind.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Host.Kit;

namespace Host
{
    public static partial class Scenes
    {
        public static void Game2()
        {
            Obj("EventSystem").AddComponent<EventSystem>();

            // The track: a start station at the origin, the tile pools parked in the depot.
            var track = Obj("Track");
            var depot = Obj("Depot");
            var endBuild = Obj("EndBuild");
            TileBlock Place(string path, string name, Vector3 at)
            {
                var g = Object.Instantiate(Resources.Load<GameObject>(path), depot.T());
                g.name = name;
                g.T().localPosition = at;
                return g.GetComponent<TileBlock>();
            }
            var stations = new TileBlock[3];
            for (int i = 0; i < 3; i++) stations[i] = Place(StationTile, "Station" + (i + 1), new Vector3(i == 0 ? 0 : 1000 + 100 * i, 0, 0));
            // The level test's own first and last stations (UserSettings.levelLoad 1).
            var testStation3 = Place(StationTile, "TestStation3", new Vector3(1300, 0, 0));
            var testStation1 = Place(StationTile, "TestStation1", new Vector3(1400, 0, 0));
            var tunnels = new List<TileBlock>();
            for (int i = 0; i < 6; i++) tunnels.Add(Place(TunnelTile, "Tunnel" + i, new Vector3(-1000 - 100 * i, 0, 0)));
            // The curves are bent where they lie (CurveBlenderSpline reads world points), so they lie
            // at the origin; they hold no triggers.
            var turns = new List<TileBlock>();
            for (int i = 0; i < 2; i++) turns.Add(Place(TurnTile, "Turn" + i, Vector3.zero));

            var way = Add<WayController>(Obj("WayController"), "RootTransform", track.T(), "ListTransform", depot.T(),
                "TurnRoute", true, "EndBuild", endBuild.T(), "LenghtTunnel", 9, "StartBlocks", 1, "LenghtLinear", 4, "station3", testStation3, "station1", testStation1);
            way.frontTunnel = tunnels;
            way.turnTunnel = turns;
            way.StationBlock = new List<TileBlock>(stations);

            var routeTarget = Obj("RouteTarget");
            routeTarget.T().position = stations[0]._stopPointTrainForvard.position;
            var route = Add<RouteController>(Obj("RouteController"), "target", routeTarget.T(), "currentPoint", stations[0].WayPoints[0]);

            // The scene's own cameras: one that moves between three views of the start station.
            var overview = Obj("OverviewCamera", null, false);
            overview.AddComponent<Camera>();
            var views = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                views[i] = Obj("OverviewPoint" + i);
                views[i].T().position = new Vector3(10 - 10 * i, 6, 10 + 15 * i);
            }
            overview.T().position = views[0].T().position;
            Add<TweenTransform>(overview, "Curve", AnimationCurve.Linear(0, 0, 1, 1)).enabled = false;
            var cameraMove = Add<CameraMove>(overview, "Points", views);

            // The trains, one per train of the depot; GamePlayController shows the chosen one.
            var fronts = new Transform[Trains.Length];
            var trains = new GameObject[Trains.Length];
            for (int i = 0; i < Trains.Length; i++) trains[i] = OldTrain(i, routeTarget.T(), overview, out fronts[i]);

            var canvas = Ui("Canvas");
            canvas.AddComponent<Canvas>();
            var c = canvas.T();
            var hud = Ui("HUD", c);
            var h = hud.T();

            // Driving: the throttle, the speedometer, the clocks and the progress bars.
            var controls = Ui("Controls", h);
            var throttle = Slider("Throttle", controls.T(), 0, 1, 0);
            var driveButtons = Ui("DriveButtons", controls.T());
            var horn = Button("HornButton", driveButtons.T(), null);
            Named(Button("MoveCameraButton", driveButtons.T(), cameraMove.ChangePoints), "Move camera");

            var speed = Label("Speed", h);
            Add<TweenScale>(speed.gameObject, "Curve", AnimationCurve.Linear(0, 0, 1, 1), "From", Vector3.one, "To", Vector3.one * 1.2f, "PlayStyle", TweenScale.Styles.PingPong).enabled = false;
            var alert = Ui("SpeedAlert", h, false);
            Add<TweenScale>(alert, "Curve", AnimationCurve.Linear(0, 0, 1, 1), "From", Vector3.one, "To", Vector3.one * 1.2f);
            var speedometr = Add<Speedometr>(Obj("Speedometr"), "speedLimitText", Label("SpeedLimit", h), "nowSpeedText", new List<Text> { speed },
                "UpArrow", Image("SpeedUpArrow", h).gameObject, "DownArrow", Image("SlowDownArrow", h, false).gameObject,
                "handle", Image("ThrottleHandle", throttle.transform), "alert", alert, "alertText", Label("SpeedAlertText", alert.T()));

            var wayTable = Ui("WayTable", h);
            Add<TimeTable>(Obj("TimeTable"), "wayTable", wayTable, "TimeTextStation", Label("StationArrival", wayTable.T()),
                "EndTextStation", Label("StationDeparture", wayTable.T()), "nowEpicTime", Label("NowTime", h), "targetEpicTime", Label("TargetTime", h),
                "stopTimer", new List<Text> { Label("DepartBy", h) }, "timerNow", new List<Text> { Label("Clock", h) });
            Label("RaceTimer", h).gameObject.AddComponent<Timer>();
            var bars = Ui("ProgressBars", h);
            var bar = new Sprite { name = "bar" };
            Image Bar(string name) { var i = Image(name, bars.T()); i.sprite = bar; return i; }
            var progress = Add<ProgressWay>(Obj("ProgressWay"), "needProgressTransform", Bar("ScheduleProgress").rectTransform,
                "playerProgressTransform", Bar("PlayerProgress").rectTransform, "iconContainer", Ui("StationIcons", bars.T()).GetComponent<RectTransform>());
            // The cab's lamps and display follow the speedometer and the progress.
            foreach (var t in trains)
            {
                var lights = t.GetComponent<LightTrain>();
                lights.spedSC = speedometr;
                lights.progreWay = progress;
            }

            // The stop zone bar, shown near a platform, and the stop grade.
            var stopBar = Image("StopBar", h, false);
            stopBar.rectTransform.pivot = Vector2.zero;
            var trainIcon = Image("StopBarTrain", stopBar.transform);
            Label("StopHint", stopBar.transform, "Stop in the zone");
            var grade = Ui("StopGrade", h, false);
            grade.AddComponent<CanvasGroup>().alpha = 0;
            var gradeText = Label("StopGradeText", grade.T());

            // Station controls: doors, station and train cameras, passenger counters, the ticket.
            var engine = Obj("TrainEngine");
            var station = engine.AddComponent<StationController>();
            var doorButton = Named(Button("DoorButton", h, station.Open_Close_Door, false), "Doors");
            var cameraButton = Named(Button("CameraButton", h, station.Camera_Change, false), "Platform camera");
            var viewButton = Named(Button("ViewButton", c, null), "View");
            var realtime = viewButton.gameObject.AddComponent<RealtimeCamera>();
            viewButton.onClick.AddListener(realtime.ChangeView);
            var walkPoints = new Transform[3];
            for (int i = 0; i < 3; i++)
            {
                walkPoints[i] = Obj("WalkPoint" + i).T();
                walkPoints[i].position = new Vector3(4, 0.5f, 16 + 8 * i);
            }
            station.passangerPrefab = new List<GameObject> { Resources.Load<GameObject>(BoardingPassenger), Resources.Load<GameObject>(WalkingPassenger) };
            station.bttnOpnDr = doorButton;
            station.bttnOpnDrAnim = doorButton.gameObject.AddComponent<Animator>();
            station.horn = horn;
            station.bttnCmr = cameraButton;
            station.bttnViewCam = viewButton;
            station.controllerBtn = driveButtons;
            station.WalkPoints = walkPoints;
            station.countAll = Label("PassengersOnPlatform", h);
            station.countIn = Label("PassengersBoarded", h);

            var ticket = Ui("TicketPanel", c, false);
            Add<TicketMenu>(ticket, "trainName", Label("TicketTrain", ticket.T()), "departureTime", Label("TicketDeparture", ticket.T()),
                "arrivalsTime", new[] { Label("TicketArrival", ticket.T()) });
            Named(Button("TicketClose", ticket.T(), () => ticket.SetActive(false)), "Close");
            Named(Button("TicketButton", h, () => ticket.SetActive(true)), "Ticket");

            var release = engine.AddComponent<TrainEngineRelease>();
            release.follower = route;
            release.Slider = throttle;
            release.progressBar = stopBar.gameObject;
            release.trainIcon = trainIcon.rectTransform;
            release.platformFrontForWagonPoints = fronts;
            release.stopAreaRange = 16;
            release.allTrainInfo = Trains;
            release.koefTextMiniGames = gradeText;
            release.rootkoefTextMiniGames = grade;
            Add<RespawnController>(Obj("RespawnController"), "Train", engine.T());

            Add<GamePlayController>(Obj("GamePlayController"), "onStation", true, "blockStation", stations[0], "timeToStart", 1,
                "ArrayOfTrain", trains, "nextLevel", "", "overSpeedTimeToFine", 3);

            // The template's game menu and the results, as the "Game" scene holds them.
            var menu = Obj("NGameMenu").AddComponent<NGameMenu>();
            menu.CanvasUI = hud;
            menu.controlWidget = controls;
            menu.TutorialUI = Ui("TutorialUI", c, false);
            menu.NoAds = new GameObject[0];
            menu.pauseButton = Named(Button("PauseButton", c, menu.OnPauseButton_Click), "Pause").gameObject;
            menu.menuButton = Named(Button("MenuButton", c, menu.OnMenuButton_Click), "Menu").gameObject;
            menu.restartButton = Named(Button("RestartButton", c, menu.OnRestartButton_Click), "Restart").gameObject;
            menu.playBackButton = Named(Button("ResumeButton", c, menu.OnPlayBackButton_Click), "Resume").gameObject;
            menu.nextLevelButton = Named(Button("NextLevelButton", c, menu.OnNextLevelButton_Click), "Next level").gameObject;
            menu.winLabel = Label("WinLabel", c, "Route complete").gameObject;

            var score = Obj("ScoreController").AddComponent<ScoreController>();
            var win = Ui("WinPanel", c, false);
            GameObject Row(string name, params (string field, string label)[] texts)
            {
                var row = Ui(name, win.T(), false);
                row.T().localScale = Vector3.one * 0.5f;
                foreach (var t in texts) Set(score, t.field, Label(t.label, row.T()));
                return row;
            }
            score.DepertureTimeGO = Row("DepartureRow", ("departureNeedTime_Text", "DepartureScheduled"), ("departurePlayerTime_Text", "DepartureActual"), ("departureShortage_Text", "DepartureDifference"));
            score.ArrivelsTimeGO = Row("ArrivalRow", ("arrivalsNeedTime_Text", "ArrivalScheduled"), ("arrivalsPlayerTime_Text", "ArrivalActual"), ("arrivalsShortage_Text", "ArrivalDifference"));
            score.PassagerensGO = Row("PassengersRow", ("passangers_Text", "PassengersCarried"), ("needPassangers_Text", "PassengersExpected"), ("passangersShortage_Text", "PassengersDifference"));
            score.TicketGO = Row("TicketsRow", ("checkedTicketText", "TicketsChecked"), ("needTicketText", "TicketsExpected"), ("shortageTicketText", "TicketsDifference"));
            score.FinesGO = Row("FinesRow", ("fines_Text", "Fines"));
            score.SilverGO = Row("CoinsRow", ("silver_Text", "CoinsEarned"));
            score.BtnGO = Ui("ResultButtons", win.T(), false);
            score.rewardBtn = new[] { Named(Button("DoubleRewardButton", score.BtnGO.T(), menu.OnRewardClick), "Double the reward").gameObject };
            score.IAPBtn = new GameObject[0];
            score.NoIAPBtn = new GameObject[0];
            score.winPanel = win;
            score.accidentPanel = Ui("AccidentPanel", c, false);
            var stars = new GameObject[3];
            var star = new Sprite { name = "star" };
            for (int i = 0; i < 3; i++)
            {
                stars[i] = Image("Star" + (i + 1), win.T(), false).gameObject;
                stars[i].GetComponent<Image>().sprite = star;
            }
            Add<WinStars>(Obj("WinStars"), "stars", stars);
        }

        /// <summary>A button's caption, a text child named after it.</summary>
        static Button Named(Button b, string caption)
        {
            Label(b.name + "Text", b.transform, caption);
            return b;
        }

        /// <summary>One train of the older level: two cars that follow the route target, a door each,
        /// the driver's view, a cab camera, the cab clock and the cab's lamps. front is its nose.</summary>
        static GameObject OldTrain(int id, Transform routeTarget, GameObject overview, out Transform front)
        {
            var g = Obj("Train" + id);
            var cars = new Transform[2];
            var doors = new Transform[2];
            for (int i = 0; i < 2; i++)
            {
                var car = Obj("Car" + id + "_" + i, g.T());
                car.tag = "Train";
                car.T().position = new Vector3(0, 0, 19 - 11 * i);
                car.AddComponent<Rigidbody>().isKinematic = true;
                car.AddComponent<BoxCollider>().size = new Vector3(3, 4, 10);
                var door = Obj("Door" + id + "_" + i, car.T());
                door.T().localPosition = new Vector3(1.5f, 0, 0);
                door.AddComponent<Animator>();
                cars[i] = car.T();
                doors[i] = door.T();
            }
            front = Obj("Nose" + id, cars[0]).T();
            front.localPosition = new Vector3(0, 0, 5);
            var view = Obj("DriverCamera" + id, cars[0]);
            view.AddComponent<Camera>();
            var cab = Obj("CabCamera" + id, cars[0], false);
            cab.AddComponent<Camera>();
            var clock = Obj("CabClock" + id, cars[0]);
            clock.AddComponent<TextMesh>();
            clock.AddComponent<TimerItem>();
            // The cab's panel: the speed and progress lamps, dark until lit, and the speed and % display.
            var panel = Obj("CabPanel" + id, cars[0]);
            Light[] Lamp(string name)
            {
                var lamp = Obj(name + id, panel.T()).AddComponent<Light>();
                Set(lamp, "isEnabled", false);
                return new[] { lamp };
            }
            var headlight = Obj("Headlight" + id, cars[0], false);
            headlight.AddComponent<Light>().type = LightType.Spot;
            var lights = Add<LightTrain>(g, "spotlight", headlight, "speedText", Obj("CabSpeed" + id, panel.T()).AddComponent<TextMesh>(),
                "distanceText", Obj("CabProgress" + id, panel.T()).AddComponent<TextMesh>(), "redSpeed", Lamp("SpeedRed"), "yellowSpeed", Lamp("SpeedYellow"),
                "greenSpeed", Lamp("SpeedGreen"), "redWay", Lamp("WayRed"), "yellowWay", Lamp("WayYellow"), "greenWay", Lamp("WayGreen"));
            // Saved switched off: here the speedometer and the progress feed its display; its own Update
            // would write the other level's train's speed and progress over them.
            lights.enabled = false;
            Add<AutoInstateVar>(g, "allInter", new List<Interior_Controller>(), "Doors", doors,
                "carriages", cars, "carriageTargets", new[] { routeTarget, cars[0] }, "maincamera", view,
                "trainCameras", new[] { cab, overview }, "pivot", front, "currentTrainLights", lights);
            return g;
        }
    }
}
