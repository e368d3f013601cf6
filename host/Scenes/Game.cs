// Scene "Game": a run on a random route (or the tutorial's route) with the chosen train. The route
// and the train come from the Resources prefabs (GamePrefabs.cs); the scene holds the controllers
// and the screen: the start window, the driver's and the conductor's controls, the timetable and
// progress bars, the game menu, the result and accident panels and the tutorial's windows.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Host.Kit;

namespace Host
{
    public static partial class Scenes
    {
        static CanvasGroup Group(GameObject g, float alpha = 1)
        {
            var c = g.AddComponent<CanvasGroup>();
            c.alpha = alpha;
            return c;
        }

        static Button Icon(string name, Transform parent, UnityEngine.Events.UnityAction onClick, string icon)
        {
            var b = Button(name, parent, onClick);
            b.image.sprite = new Sprite { name = icon };
            if (Object.FindObjectOfType<AudioManager>() is AudioManager audio) b.onClick.AddListener(audio.PlayButtonSound);
            return b;
        }

        static void Hold(GameObject g, UnityEngine.Events.UnityAction down, UnityEngine.Events.UnityAction up)
        {
            On(g, EventTriggerType.PointerDown, down);
            On(g, EventTriggerType.PointerUp, up);
        }

        public static void Game()
        {
            Obj("EventSystem").AddComponent<EventSystem>();
            var light = Obj("DirectionalLight").AddComponent<Light>();
            light.type = LightType.Directional;
            Sound("game");
            var cameras = Obj("CameraManager").AddComponent<CameraManager>();
            var values = Obj("GlobalValues").AddComponent<GlobalValues>();
            var game = Obj("GameController").AddComponent<GameController>();
            game.enableRandom = true;
            game.stationsCountForRandom = 3;
            game.wayPartsBetweenStationsCountForRandom = 3;
            game.stationsForRandomStrings = StationCodes;
            game.wayPartsForRandomStrings = WayPartCodes;
            game.crushCheckEnable = true;
            game.route = new List<string>();
            game.myTargetTimes = new float[0];
            var ui = Obj("UIManager").AddComponent<UIManager>();
            var menu = Obj("NGameMenu").AddComponent<NGameMenu>();
            var score = Obj("ScoreController").AddComponent<ScoreController>();
            var stars = Obj("WinStars").AddComponent<WinStars>();
            var konductor = Obj("KonductorController").AddComponent<Konductor_Controller>();
            var tutorial = Obj("Tutorial").AddComponent<TutorialScript>();
            var buttons = Obj("UIButtons").AddComponent<UIButtons>();
            var audio = Object.FindObjectOfType<AudioManager>();

            var canvas = Ui("GameCanvas");
            canvas.AddComponent<Canvas>();
            values.rootCanSC = canvas.AddComponent<CanvasScaler>();
            var c = canvas.T();

            // The driving screen: the game menu shows it in play and hides it in pause.
            var hud = Ui("HUD", c);
            var widget = Ui("ControlWidget", hud.T());
            var control = Ui("ControlUI", widget.T(), false);
            var cabin = Ui("CabinUI", control.T());
            var cab = cabin.T();

            var time = Ui("TimePanel", cab);
            values.nowTimeText = Label("NowTime", time.T());
            values.targetTimeText = Label("TargetTime", time.T());
            values.timeIconImg = Image("TimeIcon", time.T());
            values.deparIcon = new Sprite { name = "departure" };
            values.arrivIcon = new Sprite { name = "arrival" };
            var progress = Ui("ProgressBar", cab);
            var bar = new Sprite { name = "bar" };
            values.needProgressLine = Image("ExpectedProgress", progress.T()).rectTransform;
            values.playerProgressLine = Image("PlayerProgress", progress.T()).rectTransform;
            values.needProgressLine.GetComponent<Image>().sprite = values.playerProgressLine.GetComponent<Image>().sprite = bar;
            values.needProgressLine.localScale = values.playerProgressLine.localScale = new Vector3(0, 1, 1);
            values.iconContainer = Ui("StationIcons", progress.T()).GetComponent<RectTransform>();
            values.iconContainer.sizeDelta = new Vector2(600, 20);
            values.stationIcon = Engine.BuildAsset(() => Image("StationIcon", null).gameObject);
            values.stationIcon.GetComponent<Image>().sprite = new Sprite { name = "station" };
            var speedometer = Ui("Speedometer", cab);
            values.speedMonitor = Label("Speed", speedometer.T());
            values.maxSpeedMonitor = Label("TopSpeed", speedometer.T());
            var counters = Ui("PassengerCounters", cab);
            values.allTrainPassager = Label("TrainPassengers", counters.T());
            values.allStationPassager = Label("StationPassengers", counters.T());

            var way = Ui("WayUI", cab);
            var sliderPanel = Ui("SliderPanel", way.T());
            values.slider = Slider("SpeedSlider", sliderPanel.T(), 0, 1, 0);
            values.brakeNeutral = 0.4f;
            values.neutralGas = 0.6f;
            var doors = Icon("DoorsButton", way.T(), ui.OpenCloseDoors, "open doors").gameObject;
            values.openCloseDoorsButton = ui.cabineOpenDoor = doors;
            ui.hornBtn = Icon("HornButton", way.T(), null, "horn").gameObject;
            Hold(ui.hornBtn, audio.StartHornSound, audio.EndHornSound);
            ui.changeCameraTrain = Icon("CameraButton", way.T(), cameras.SwitchTrainCamera, "camera").gameObject;
            ui.InsideBtn = Icon("ConductorButton", way.T(), ui.GoInside, "conductor").gameObject;
            ui.LightBtn = Icon("LightsButton", way.T(), ui.OnLights, "lights off").gameObject;
            ui.lightImage = ui.LightBtn.GetComponent<Image>();
            ui.enableLightSpr = new Sprite { name = "lights on" };
            ui.disableLightSpr = new Sprite { name = "lights off" };
            var stopBar = Image("StopBar", way.T(), false);
            stopBar.sprite = new Sprite { name = "stop zone" };
            values.stopProgressBar = stopBar.rectTransform;
            values.stopProgressBar.sizeDelta = new Vector2(300, 20);
            values.stopProgressIcon = Image("StopArrow", stopBar.transform).rectTransform;

            var station = Ui("StationUI", cab, false);
            ui.staionCloseDoor = Icon("CloseDoorsButton", station.T(), ui.OpenCloseDoors, "close doors").gameObject;
            ui.changeCameraStation = Icon("StationCameraButton", station.T(), cameras.SwitchStationCameras, "camera").gameObject;
            var grade = Ui("ParkingGrade", cab, false);
            Group(grade, 0);
            ui.rootkoefTextMiniGames = grade;
            ui.koefTextMiniGames = Label("ParkingGradeText", grade.T());

            var inside = Ui("InsideUI", control.T(), false);
            ui.CabineBtn = Icon("DriverButton", inside.T(), ui.GoCabine, "driver").gameObject;
            var walk = Ui("ConductorControls", inside.T());
            Hold(Icon("ForwardButton", walk.T(), null, "forward").gameObject, konductor.MoveForvard, konductor.StopMove);
            Hold(Icon("BackButton", walk.T(), null, "back").gameObject, konductor.MoveBack, konductor.StopMove);
            var tickets = Ui("Tickets", control.T());
            ui.needTickets = Label("NeedTickets", tickets.T());
            ui.checkedTickets = Label("CheckedTickets", tickets.T());
            ui.ticketWarning = Image("TicketWarning", tickets.T(), false).gameObject;
            ui.ticketWarning.GetComponent<Image>().sprite = new Sprite { name = "unchecked tickets" };
            ui.tutorTicketTap = Image("TicketTapHint", control.T(), false).gameObject;
            ui.OnStationUI = station;
            ui.OnWayUI = way;
            ui.OnInsideUI = inside;
            ui.OnCabineUI = cabin;
            values.ControlUIGO = control;

            var start = Ui("StartWindow", hud.T());
            values.startWindowGO = start;
            values.startWindowText = Label("StartInfo", start.T());
            Icon("StartButton", start.T(), buttons.StartLevel, "start");

            // The ticket of the passenger the conductor checks, and its stamp.
            var ticket = Ui("TicketMenu", hud.T(), false);
            values.TrainName = Label("TicketTrain", ticket.T());
            values.stationDepartureNumber = Label("TicketFromStation", ticket.T());
            values.stationArrivalNumber = Label("TicketToStation", ticket.T());
            values.departureTime = Label("TicketDeparture", ticket.T());
            values.arrivalTime = Label("TicketArrival", ticket.T());
            values.travelTime = Label("TicketTravelTime", ticket.T());
            Icon("StampButton", ticket.T(), konductor.ApplyTicket, "stamp");
            konductor.ticketMenu = ticket;
            konductor.ticketAnim = Ui("TicketStamp", ticket.T()).AddComponent<Animator>();
            konductor.ticketController = ticket.AddComponent<TicketUIController>();
            konductor.alphaImg = Image("TicketShade", ticket.T());

            values.debugUI = Ui("DebugPanel", hud.T(), false);
            Icon("ResetButton", values.debugUI.T(), buttons.ResetClick, "reset");
            Icon("ExitButton", values.debugUI.T(), buttons.ExitClick, "exit");
            values.allTrainInfo = Trains;
            values._prefabsPassageres = new List<GameObject>(Passengers);
            values.endStartWinBtnPos = Ui("EndStartWinButtons", c).T();

            // The game menu's buttons, over the screen.
            var gameMenu = Ui("GameMenu", c);
            var m = gameMenu.T();
            menu.CanvasUI = hud;
            menu.controlWidget = widget;
            menu.pauseButton = Icon("PauseButton", m, menu.OnPauseButton_Click, "pause").gameObject;
            menu.menuButton = Icon("MenuButton", m, menu.OnMenuButton_Click, "menu").gameObject;
            menu.restartButton = Icon("RestartButton", m, menu.OnRestartButton_Click, "restart").gameObject;
            menu.playBackButton = Icon("ResumeButton", m, menu.OnPlayBackButton_Click, "resume").gameObject;
            menu.nextLevelButton = Icon("NextLevelButton", m, menu.OnNextLevelButton_Click, "next level").gameObject;
            menu.winLabel = Label("WinLabel", m, "Route complete!").gameObject;
            menu.NoAds = new GameObject[0];

            // The result of a run, block after block, and the accident panel.
            var win = Ui("WinPanel", c, false);
            OnShown(win, audio.PlayWinWindowSound);
            GameObject Block(string name)
            {
                var b = Ui(name, win.T(), false);
                b.T().localScale = new Vector3(0.5f, 0.5f, 1);
                OnShown(b, audio.PlayEndGameInformationSound);
                return b;
            }
            score.winPanel = win;
            score.DepertureTimeGO = Block("DepartureResult");
            score.departureNeedTime_Text = Label("DepartureNeed", score.DepertureTimeGO.T());
            score.departurePlayerTime_Text = Label("DepartureYours", score.DepertureTimeGO.T());
            score.departureShortage_Text = Label("DepartureDifference", score.DepertureTimeGO.T());
            score.ArrivelsTimeGO = Block("ArrivalResult");
            score.arrivalsNeedTime_Text = Label("ArrivalNeed", score.ArrivelsTimeGO.T());
            score.arrivalsPlayerTime_Text = Label("ArrivalYours", score.ArrivelsTimeGO.T());
            score.arrivalsShortage_Text = Label("ArrivalDifference", score.ArrivelsTimeGO.T());
            score.PassagerensGO = Block("PassengersResult");
            score.passangers_Text = Label("PassengersCarried", score.PassagerensGO.T());
            score.needPassangers_Text = Label("PassengersAll", score.PassagerensGO.T());
            score.passangersShortage_Text = Label("PassengersDifference", score.PassagerensGO.T());
            score.TicketGO = Block("TicketsResult");
            score.checkedTicketText = Label("TicketsChecked", score.TicketGO.T());
            score.needTicketText = Label("TicketsNeeded", score.TicketGO.T());
            score.shortageTicketText = Label("TicketsDifference", score.TicketGO.T());
            score.FinesGO = Block("FinesResult");
            score.fines_Text = Label("Fines", score.FinesGO.T());
            score.SilverGO = Block("CoinsResult");
            score.silver_Text = Label("Coins", score.SilverGO.T());
            score.BtnGO = Ui("ResultButtons", win.T(), false);
            score.rewardBtn = new[] { Icon("DoubleRewardButton", score.BtnGO.T(), menu.OnRewardClick, "double reward").gameObject };
            score.IAPBtn = new GameObject[0];
            score.NoIAPBtn = new GameObject[0];
            stars.stars = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                var star = Image("Star" + i, win.T(), false);
                star.sprite = new Sprite { name = "star" };
                stars.stars[i] = star.gameObject;
                OnShown(star.gameObject, audio.PlayStarSound);
            }
            score.accidentPanel = Ui("AccidentPanel", c, false);
            OnShown(score.accidentPanel, audio.PlayFailWindowSound);
            Label("AccidentText", score.accidentPanel.T(), "The train has derailed!");

            // Screens over everything: the fade-in and the dark screen at the start.
            var fade = Image("FadeOverlay", c);
            fade.sprite = new Sprite { name = "blank" };
            fade.color = Color.black;
            values.alphaGp = Group(fade.gameObject);
            ui.TweenAlphaDarkScreen = Image("DarkScreen", c, false).gameObject;
            Group(ui.TweenAlphaDarkScreen);
            Add<TweenAlpha>(ui.TweenAlphaDarkScreen, "Curve", AnimationCurve.Linear(0, 0, 1, 1), "From", 1f, "To", 0f, "Speed", 0.5f);

            // The tutorial: its windows, and the screen's parts that it hides and shows.
            var tutorialUi = Ui("TutorialUI", hud.T(), false);
            menu.TutorialUI = tutorialUi;
            GameObject Window(string name, string text)
            {
                var w = Ui(name, tutorialUi.T(), false);
                Label(name + "Text", w.T(), text);
                return w;
            }
            tutorial.welcomeUIGO = Window("WelcomeWindow", "Welcome, driver! Tap to begin.");
            Icon("WelcomeNextButton", tutorial.welcomeUIGO.T(), buttons.UserActionInTutorial, "next");
            tutorial.MoveMotormansHeadUIGO = Window("LookAroundWindow", "Drag to look around the cab.");
            tutorial.MakeOpenDoorsUIGO = Window("OpenDoorsWindow", "Open the doors.");
            tutorial.SeePassengersCountUIGO = Window("PassengersWindow", "Watch the passengers board. Switch the camera.");
            tutorial.MakeCloseDoorsUIGO = Window("CloseDoorsWindow", "Close the doors.");
            tutorial.ChangeSpeedUIGO = Window("SpeedWindow", "Push the lever up to speed up.");
            tutorial.BeConductorUIGO = Window("ConductorWindow", "Become the conductor.");
            tutorial.MoveConductorUIGO = Window("WalkWindow", "Walk through the wagon.");
            tutorial.MoveConductorToDoorUIGO = Window("ToDoorWindow", "Walk to the door.");
            tutorial.ClickDoorForNextWagonUIGO = Window("NextWagonWindow", "Tap the door to go to the next wagon.");
            tutorial.GoToCheckTicketsUIGO = Window("ToTicketsWindow", "Walk to the passenger without a ticket.");
            tutorial.CheckTicketsUIGO = Window("CheckTicketsWindow", "Check the ticket.");
            tutorial.BeMotormanAgainUIGO = Window("DriverAgainWindow", "Go back to the cab.");
            tutorial.ArrivalAtStationUIGO = Window("ArrivalWindow", "Stop at the station on time.");
            tutorial.MakeOpenDoorsAgainUIGO = Window("OpenDoorsAgainWindow", "Open the doors.");
            tutorial.MissionPassedUIGO = Window("MissionPassedWindow", "Mission passed!");
            Group(tutorial.MissionPassedUIGO, 0);
            tutorial.WellDoneUIGO = Window("WellDoneWindow", "Well done! The tutorial is over.");
            tutorial.timeUIGO = time;
            tutorial.progressBarUIGO = progress;
            tutorial.changeCameraUIGO = ui.changeCameraStation;
            tutorial.speedometrUIGO = speedometer;
            tutorial.controllerBtnUIGO = ui.InsideBtn;
            tutorial.motormanBtnUIGO = ui.CabineBtn;
            tutorial.passangersUIGO = counters;
            tutorial.openDrsBtnUIGO = doors;
            tutorial.closeDrsBtnUIGO = ui.staionCloseDoor;
            tutorial.realtimeCameraBtnUIGO = ui.changeCameraTrain;
            tutorial.lightsBtnUIGO = ui.LightBtn;
            tutorial.hornBtnUIGO = ui.hornBtn;
            tutorial.speedSliderUIGO = values.slider.gameObject;
            tutorial.ticketDisplayUIGO = tickets;
            tutorial.konduktorControlsUIGO = walk;
            // The hints: arrows and hands that point at what to do.
            GameObject Hint(string name, Transform parent, string picture, bool active = true)
            {
                var hint = Image(name, parent, active);
                hint.sprite = new Sprite { name = picture };
                return hint.gameObject;
            }
            var look = tutorial.MoveMotormansHeadUIGO.T();
            tutorial.arrounLeftMove = Hint("LookLeft", look, "arrow left", false);
            tutorial.arrounRightMove = Hint("LookRight", look, "arrow right", false);
            tutorial.arrounUpMove = Hint("LookUp", look, "arrow up", false);
            tutorial.arrounDownMove = Hint("LookDown", look, "arrow down", false);
            var walkWindow = tutorial.MoveConductorUIGO.T();
            tutorial.CondarrounLeftMove = Hint("WalkLeft", walkWindow, "arrow left", false);
            tutorial.CondarrounRightMove = Hint("WalkRight", walkWindow, "arrow right", false);
            tutorial.CondarrounUpMove = Hint("WalkUp", walkWindow, "arrow up", false);
            tutorial.CondarrounDownMove = Hint("WalkDown", walkWindow, "arrow down", false);
            tutorial.OpenDoors = Group(doors);
            tutorial.HandDoors = Hint("DoorsHand", tutorial.MakeOpenDoorsUIGO.T(), "hand");
            tutorial.PassagerCounterInTrain = Group(counters);
            tutorial.SwitchCamera = Group(ui.changeCameraStation);
            tutorial.handSwitchCamera = Hint("CameraHand", tutorial.SeePassengersCountUIGO.T(), "hand");
            tutorial.CloseDoors = Group(ui.staionCloseDoor);
            tutorial.handCloseDoor = Hint("CloseDoorsHand", tutorial.MakeCloseDoorsUIGO.T(), "hand");
            tutorial.ArrowUpSpeed = Hint("SpeedArrow", tutorial.ChangeSpeedUIGO.T(), "arrow");
            tutorial.HandGoKonduckor = Hint("ConductorHand", tutorial.BeConductorUIGO.T(), "hand");
            tutorial.GoConduktoBtn = Group(ui.InsideBtn);
            tutorial.moveBtns = Group(walk);
            tutorial.ArrowGoCabine = Hint("DriverArrow", tutorial.BeMotormanAgainUIGO.T(), "arrow");
            tutorial.GoCabinr = Group(ui.CabineBtn);
            tutorial.ArrowGoTime = Hint("TimeArrow", tutorial.ArrivalAtStationUIGO.T(), "arrow");
            tutorial.ArrowGoSpeed = Hint("SpeedLeverArrow", tutorial.ArrivalAtStationUIGO.T(), "arrow");
            tutorial.ArrowOpenDoors = Hint("OpenDoorsArrow", tutorial.MakeOpenDoorsAgainUIGO.T(), "arrow");
            GameViews(game, ui, audio);
        }
    }
}
