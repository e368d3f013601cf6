// Scene "Game": what a player sees and hears besides the screen: the cameras of the train and the
// stations, the headlights and the cab's display, the train's and the scene's sounds, the speed
// effects (field of view, particles, wheels, steam and smoke), the traffic beside the first
// station, and the debug panel of a development build.
using UnityEngine;
using static Host.Kit;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>A development build (the host's --debug): the Game scene's debug panel and keys.</summary>
        public static bool DebugBuild;

        static AudioClip Clip(string name, float length = 2) => new AudioClip { name = name, length = length };

        /// <summary>The scene's part: the debug flag, the doors' sounds on their buttons and the train's sound.</summary>
        static void GameViews(GameController game, UIManager ui, AudioManager audio)
        {
            game.debug = DebugBuild;
            ui.cabineOpenDoor.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(audio.PlayOpenDoorsSound);
            ui.staionCloseDoor.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(audio.PlayCloseDoorsSound);
            // The older sound script: its engine loop, crowd and music follow the train's speed;
            // the older level's track and speedometer call it too.
            var sound = Obj("EngineSound");
            var t = sound.T();
            Add<TrainSound>(sound, "clipInside", new[] { Clip("engine inside 0"), Clip("engine inside 1"), Clip("engine inside 2") },
                "clipOutside", new[] { Clip("engine outside 0"), Clip("engine outside 1"), Clip("engine outside 2") },
                "crowd", new[] { Clip("crowd inside"), Clip("crowd outside") }, "horn", new[] { Clip("horn start"), Clip("horn loop") },
                "overSpeed", new[] { Clip("overspeed 0"), Clip("overspeed 1"), Clip("overspeed 2") },
                "music", new[] { Clip("drive music 0", 120), Clip("drive music 1", 100) }, "doors", Clip("doors"), "fine", Clip("fine"),
                "Crowd", Audio(Obj("Crowd", t), "crowd inside"), "Horn", Audio(Obj("SignalHorn", t), "horn start"),
                "Doors", Audio(Obj("Doors", t), "doors"), "OverSpeed", Audio(Obj("OverSpeed", t), "overspeed 0"),
                "Fine", Audio(Obj("Fine", t), "fine"), "Music", Audio(Obj("DriveMusic", t), "drive music 0"),
                "musicFadeSpeed", AnimationCurve.Linear(0, 0.5f, 1, 1));
        }

        /// <summary>The train's part: where each camera is and what it tells the sound, the headlight and
        /// the cab's display, the speed effects, and the Express's steam and smoke.</summary>
        static void TrainViews(GameObject root, TrainInformation info, GameObject cab, GameObject outside, GameObject[] carriageCameras)
        {
            root.tag = "Player";
            Transform lead = root.T().GetChild(0);
            Add<InsideOutsideSwitcher>(cab, "thisCameraIs", InsideOutsideSwitcher.CameraState.Inside);
            cab.AddComponent<FOVSpeed>();
            Add<InsideOutsideSwitcher>(outside, "thisCameraIs", InsideOutsideSwitcher.CameraState.Outside);
            Add<MyCameraController>(outside, "target", Point("TrainCameraPoint", lead, new Vector3(6, 4, 25), 200), "wagons", new Transform[0]);
            foreach (var c in carriageCameras) Add<InsideOutsideSwitcher>(c, "thisCameraIs", InsideOutsideSwitcher.CameraState.Inside);

            var headlight = Obj("Headlight", lead, false);
            headlight.AddComponent<Light>().type = LightType.Spot;
            headlight.T().localPosition = new Vector3(0, 1, WagonLength / 2);
            var display = Obj("CabDisplay", lead);
            display.T().localPosition = new Vector3(0, 1.5f, WagonLength / 2 - 0.5f);
            Add<LightTrain>(root, "spotlight", headlight, "speedText", Obj("CabSpeed", display.T()).AddComponent<TextMesh>(),
                "distanceText", Obj("CabProgress", display.T()).AddComponent<TextMesh>());

            var whoosh = Obj("Whoosh", lead, false);
            whoosh.AddComponent<ParticleSystem>();
            whoosh.AddComponent<ParticleSystemRenderer>();
            Add<ParticleSpeed>(root, "wzhuhGO", whoosh, "speedForBeginWzhuh", 12f);
            var sparks = Obj("BrakeSparks", lead, false);
            sparks.AddComponent<ParticleSystem>();
            sparks.AddComponent<ParticleSystemRenderer>();
            Add<TrainsBrakeSparks>(root, "sparksContainer", sparks, "sparksGOs", new[] { sparks }, "maxSparksStartSpeed", 10f);
            var wheels = Obj("Wheels", lead);
            var roll = Add<WheelRollRoll>(wheels, "wheelAnim", wheels.AddComponent<Animator>(), "diameter", 2f);
            if (info.IdTrainInScene != 1) return;
            var steam = Obj("Steam", lead).AddComponent<ParticleSystem>();
            var smoke = Obj("Smoke", lead).AddComponent<ParticleSystem>();
            smoke.transform.localPosition = new Vector3(0, 4, WagonLength / 2 - 2);
            Add<TrainsSteamAndSmoke>(root, "steamPSs", new[] { steam }, "smokeGO", smoke, "whelRollScript", roll);
        }

        /// <summary>A station's cameras: a fixed view (that a joke spins) and one that orbits the stop
        /// point. The first station has a road with traffic beside it.</summary>
        static void StationViews(WayPart part, string code)
        {
            Transform g = part.transform;
            GameObject fixedView = part.stationCameras[0], orbit = part.stationCameras[1];
            fixedView.T().localPosition = new Vector3(8, 3, StationLength / 2 - 40);
            fixedView.AddComponent<JustKiddingCam>();
            Add<CameraController>(orbit, "target", part.stopPointForward, "cameraStation", true);
            foreach (var c in part.stationCameras) Add<InsideOutsideSwitcher>(c, "thisCameraIs", InsideOutsideSwitcher.CameraState.Outside);
            if (code != StationCodes[0]) return;
            var road = Point("Road", g, new Vector3(25, 0, 0));
            Add<RandomStartCar>(road.gameObject, "car", TrafficCar());
        }

        /// <summary>A car of the traffic: one of three bodies, each painted one of three colours.</summary>
        static GameObject TrafficCar()
        {
            var car = Obj("TrafficCar");
            var bodies = new GameObject[3];
            var paints = new[] { new Material { name = "red" }, new Material { name = "blue" }, new Material { name = "white" } };
            string[] names = { "Sedan", "Van", "Truck" };
            for (int i = 0; i < bodies.Length; i++)
            {
                bodies[i] = Obj(names[i], car.T(), false);
                Add<RandomMat>(bodies[i], "materials", paints, "_renderer", bodies[i].AddComponent<MeshRenderer>());
            }
            car.AddComponent<Rigidbody>().useGravity = false;
            car.AddComponent<LocalMoveCar>();
            Add<RandomCar>(car, "cars", bodies);
            return car;
        }
    }
}
