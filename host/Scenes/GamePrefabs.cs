// The Resources prefabs of scene "Game": a train for each train of the carousel, the way parts
// that the route strings name, the oncoming train and the passengers. Blank art: the parts are
// their points, the wagons their locks, doors, seats and cameras.
using UnityEngine;
using UnityEngine.AI;
using static Host.Kit;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The codes of the way parts: stations (first, middle, last) and the parts between them.</summary>
        public static readonly string[] StationCodes = { "1a", "1b", "1c" };
        public static readonly string[] WayPartCodes = { "Aa", "Ab", "Ba" };

        const float WagonLength = 20, TrackGap = 4, StationLength = 200, StraightLength = 150, CurveRadius = 150, CurveAngle = 30;

        static GameObject[] passengers;

        /// <summary>The passenger prefabs that GlobalValues spawns at the stations.</summary>
        static GameObject[] Passengers => passengers ?? (passengers = Engine.BuildAsset(() => new[] { Passenger("Passenger0"), Passenger("Passenger1") }));

        static partial void GameAssets()
        {
            for (int i = 0; i < Trains.Length; i++)
            {
                TrainInformation info = Trains[i];
                Resources.Register("NewEngine/Trains/Train" + i, () => Train(info));
            }
            Resources.Register("NewEngine/Trains/OncomingTrain0", Oncoming);
            foreach (string code in StationCodes) Resources.Register("NewEngine/WayParts/" + code, () => Station(code));
            Resources.Register("NewEngine/WayParts/Aa", () => Straight("Aa"));
            Resources.Register("NewEngine/WayParts/Ab", () => Curve("Ab", -1));
            Resources.Register("NewEngine/WayParts/Ba", () => Curve("Ba", 1));
        }

        static Transform Point(string name, Transform parent, Vector3 at, float yaw = 0)
        {
            Transform t = Obj(name, parent).T();
            t.localPosition = at;
            t.localRotation = Quaternion.Euler(0, yaw, 0);
            return t;
        }

        /// <summary>A wagon: its locks, a rigidbody the crash hands to physics, the doors on the platform side
        /// with the passengers' door zone, the interior with its tambur points and seats, a carriage camera.</summary>
        static GameObject Wagon(string name, Transform parent, int index, bool passengerWagon)
        {
            var w = Obj(name, parent);
            w.T().localPosition = new Vector3(0, 0, -index * WagonLength);
            var wc = Add<WagonController>(w, "frontLock", Point("FrontLock", w.T(), new Vector3(0, 0, WagonLength / 2)),
                "rearLock", Point("RearLock", w.T(), new Vector3(0, 0, -WagonLength / 2)));
            var rb = w.AddComponent<Rigidbody>();
            rb.isKinematic = true;
            rb.useGravity = false;
            if (!passengerWagon) return w;
            var door = Obj("DoorZone", w.T());
            door.tag = "Door";
            var zone = door.AddComponent<BoxCollider>();
            zone.isTrigger = true;
            zone.center = new Vector3(1.5f, 1, 0);
            zone.size = new Vector3(1.2f, 3, WagonLength);
            var interior = Obj("Interior", w.T());
            var seats = Obj("Seats", interior.T());
            // Two rows of seats, clear of the door zone so that a seated passenger never touches it.
            for (int s = 0; s < 16; s++)
                Obj("Seat" + s, seats.T()).AddComponent<SitPoints>().transform.localPosition = new Vector3(s % 2 == 0 ? -0.5f : 0.5f, 0.5f, -7.5f + s / 2 * 2);
            Add<Interior_Controller>(interior, "tamburPoints", new[] { Point("TamburFront", interior.T(), new Vector3(0.5f, 0, 5)), Point("TamburRear", interior.T(), new Vector3(0.5f, 0, -5)) });
            // The conductor walks the interior between its ends, from the front to the rear.
            Point("KonductorFront", interior.T(), new Vector3(0, 0, WagonLength / 2 - 2));
            Point("KonductorRear", interior.T(), new Vector3(0, 0, -WagonLength / 2 + 2));
            for (int d = 0; d < 2; d++)
                Point("RightDoor" + d, w.T(), new Vector3(1.4f, 0, d == 0 ? 5 : -5)).gameObject.AddComponent<Animator>();
            Obj("CarriageCamera", w.T(), false).AddComponent<Camera>();
            return w;
        }

        /// <summary>A door at one end (side 1 front, -1 rear) of a wagon's interior that the conductor taps,
        /// standing near it, to walk into the neighbouring wagon.</summary>
        static void WagonDoor(string name, GameObject wagon, int side, GameObject to, KonductorDoorHelper.Direction direction)
        {
            Transform target = to.T().Find("Interior");
            var door = Button(name, wagon.T().Find("Interior"), null);
            door.transform.localPosition = new Vector3(0, 1, side * (WagonLength / 2 - 0.5f));
            var helper = Add<KonductorDoorHelper>(door.gameObject, "targetInterior", target, "direction", direction,
                "nextPosisiton", target.Find("KonductorFront"), "EndPosisiton", target.Find("KonductorRear"), "anim", door.gameObject.AddComponent<Animator>());
            door.onClick.AddListener(helper.GoNextCariiage);
        }

        static GameObject Train(TrainInformation info)
        {
            var root = Obj("Train" + info.IdTrainInScene);
            var r = root.T();
            var wagons = new GameObject[3];
            for (int i = 0; i < wagons.Length; i++) wagons[i] = Wagon("Wagon" + i, r, i, true);
            for (int i = 1; i < wagons.Length; i++) wagons[i].GetComponent<WagonController>().prevWagon = wagons[i - 1].T();
            var lead = wagons[0].T();
            var cab = Obj("CabinCamera", lead, false);
            cab.AddComponent<Camera>();
            cab.T().localPosition = new Vector3(0, 2, WagonLength / 2 - 1);
            Add<HandspikeControll>(Point("Handspike", lead, new Vector3(0.4f, 1, WagonLength / 2 - 1)).gameObject,
                "_handspikeBrake", Point("BrakeHandle", lead, new Vector3(-0.4f, 1, WagonLength / 2 - 1)).gameObject);

            // The conductor starts at the front of the lead wagon's interior; his head is his camera.
            Transform inside = lead.Find("Interior");
            var konductor = Obj("Konductor", inside, false);
            var head = Obj("KonductorHead", konductor.T());
            head.T().localPosition = new Vector3(0, 1.7f, 0);
            // Drawn over the cab's camera, which stays on while he walks.
            head.AddComponent<Camera>().depth = 1;
            var k = Add<Konductor>(konductor, "point1", inside.Find("KonductorFront"),
                "point2", inside.Find("KonductorRear"), "head", head.T(),
                "headFPS", head.AddComponent<FPSController>(), "konduktorCamera", head);
            for (int i = 0; i < wagons.Length; i++)
            {
                if (i + 1 < wagons.Length) WagonDoor("Wagon" + i + "RearDoor", wagons[i], -1, wagons[i + 1], KonductorDoorHelper.Direction.next);
                if (i > 0) WagonDoor("Wagon" + i + "FrontDoor", wagons[i], 1, wagons[i - 1], KonductorDoorHelper.Direction.previos);
            }

            var interiors = new System.Collections.Generic.List<Interior_Controller>();
            var doors = new System.Collections.Generic.List<GameObject>();
            var carriageCameras = new GameObject[wagons.Length];
            for (int i = 0; i < wagons.Length; i++)
            {
                interiors.Add(wagons[i].GetComponentInChildren<Interior_Controller>(true));
                doors.Add(wagons[i].T().Find("RightDoor0").gameObject);
                doors.Add(wagons[i].T().Find("RightDoor1").gameObject);
                carriageCameras[i] = wagons[i].T().Find("CarriageCamera").gameObject;
            }
            var outside = Obj("TrainCamera", r, false);
            outside.AddComponent<Camera>();
            outside.T().localPosition = new Vector3(6, 4, 25);
            var flare = Obj("HeadlightFlare", lead, false);
            flare.AddComponent<LensFlare>();
            Transform seatsForTutorial = wagons[1].T().Find("Interior/Seats");
            Add<TrainController>(root, "wagons", wagons, "rightDoors", doors.ToArray(), "allInterior", interiors,
                "maxSpeed", info.MaxSpeed, "trainSpeedAcceleration", info.Power / 400f, "trainBrakeAcceleration", 1.5f,
                "passangerSeetsForTutorial", new[] { seatsForTutorial.GetChild(0).GetComponent<SitPoints>(), seatsForTutorial.GetChild(1).GetComponent<SitPoints>() },
                "flaresGO", new[] { flare }, "_cabineCamera", cab, "_trainCamera", outside, "_trainKonduktor", k,
                "carriageTrainCameras", carriageCameras, "trainRigidBodys", new Rigidbody[0], "goEnterTrain", new GameObject[0],
                "disableCollider", new BoxCollider[0], "tutorArrow", Obj("TutorArrow", inside, false),
                "tutorArrowTicket", Obj("TutorArrowTicket", wagons[1].T(), false), "particlesContainer", Obj("Particles", r).T());

            var sounds = Obj("TrainSounds", r);
            AudioSource[] One(string clip, float length, bool loop = false)
            {
                var a = Audio(Obj(clip, sounds.T()), clip, length);
                a.loop = loop;
                return new[] { a };
            }
            Add<TrainSoundController>(root, "mixer", new UnityEngine.Audio.AudioMixer { name = "TrainMixer" }, "waySounds", One("Way", 2, true),
                "EngineSounds", new AudioSource[0], "TransformatorSounds", new AudioSource[0], "KompressorSounds", new AudioSource[0],
                "BreakSounds", One("Brake", 2, true), "ChuhChuhSounds", new AudioSource[0], "SteamSounds", new AudioSource[0],
                "HornSounds", One("Horn", 2, true), "TootSounds", One("Toot", 1), "DoorsOpenSounds", One("DoorsOpen", 2),
                "DoorsCloseSounds", One("DoorsClose", 2), "CrashSound", One("Crash", 3)[0]);
            TrainViews(root, info, cab, outside, carriageCameras);
            return root;
        }

        static GameObject Oncoming()
        {
            var root = Obj("OncomingTrain0");
            var wagons = new GameObject[3];
            for (int i = 0; i < wagons.Length; i++) wagons[i] = Wagon("OncomingWagon" + i, root.T(), i, false);
            for (int i = 1; i < wagons.Length; i++) wagons[i].GetComponent<WagonController>().prevWagon = wagons[i - 1].T();
            var cube = Obj("FlareCube", wagons[0].T());
            cube.AddComponent<MeshRenderer>();
            Add<OncomingTrainController>(root, "wagons", wagons, "flaresCubesGO", new[] { cube });
            return root;
        }

        static GameObject Passenger(string name)
        {
            var p = Obj(name);
            var capsule = p.AddComponent<CapsuleCollider>();
            capsule.radius = 0.3f;
            capsule.height = 1.8f;
            capsule.center = new Vector3(0, 0.9f, 0);
            p.AddComponent<NavMeshAgent>();
            p.AddComponent<Animator>();
            // A body of its own, so that its collider meets the wagons' door zones from inside the wagon too.
            p.AddComponent<Rigidbody>().isKinematic = true;
            // The ticket icon over a fare dodger's head: the conductor taps it to check the ticket.
            var icon = Button("TicketIcon", p.T(), null, false);
            icon.image.sprite = new Sprite { name = "check ticket" };
            icon.transform.localPosition = new Vector3(0, 2.2f, 0);
            icon.gameObject.AddComponent<Canvas>();
            icon.gameObject.AddComponent<PassangerCanvasLook>();
            var passenger = Add<PassangerController>(p, "redMarker", Obj("RedMarker", p.T(), false), "greenMarker", Obj("GreenMarker", p.T(), false),
                "checkTicketIcon", icon.gameObject, "tutorArrow", Obj("TutorArrow", p.T(), false), "mesh", Obj("Mesh", p.T()));
            icon.onClick.AddListener(passenger.CheckTicketStart);
            return p;
        }

        /// <summary>The parts of the route. Each has the forward track along local +z and the backward
        /// (oncoming) track beside it on the left, the same shape shifted aside, so both are as long.</summary>
        static WayPart Part(string code, int blockType, Transform[] forward)
        {
            var g = Obj("WayPart" + code);
            Obj("Model", g.T());
            var backward = new Transform[forward.Length];
            for (int i = 0; i < forward.Length; i++)
            {
                Transform f = forward[forward.Length - 1 - i];
                backward[i] = Point("Back" + i, g.T(), f.localPosition + new Vector3(-TrackGap, 0, 0), f.localEulerAngles.y + 180);
            }
            foreach (var t in forward) t.SetParent(g.T(), false);
            return Add<WayPart>(g, "blockType", blockType, "model", g.T().Find("Model").gameObject,
                "firstPointForward", forward[0], "middlePointForward", forward[forward.Length / 2], "lastPointForward", forward[forward.Length - 1],
                "firstPointBackward", backward[0], "middlePointBackward", backward[backward.Length / 2], "lastPointBackward", backward[backward.Length - 1],
                "wayPartPointsForward", forward, "wayPartPointsBackward", backward, "center", Point("Center", g.T(), Vector3.zero),
                "spawnPassageres", new Collider[0], "stationCameras", new GameObject[0]);
        }

        static Transform[] Line(float length) => new[] { Point("Start", null, Vector3.zero), Point("Middle", null, new Vector3(0, 0, length / 2)), Point("End", null, new Vector3(0, 0, length)) };

        static GameObject Straight(string code) => Part(code, 0, Line(StraightLength)).gameObject;

        /// <summary>A curve by points (side -1 left, 1 right); trains derail on it above its speed limits.</summary>
        static GameObject Curve(string code, int side)
        {
            var points = new Transform[7];
            for (int i = 0; i < points.Length; i++)
            {
                float a = CurveAngle * i / (points.Length - 1);
                float rad = a * Mathf.Deg2Rad;
                points[i] = Point("Point" + i, null, new Vector3(side * (CurveRadius - CurveRadius * Mathf.Cos(rad)), 0, CurveRadius * Mathf.Sin(rad)), side * a);
            }
            WayPart part = Part(code, 3, points);
            part.customRoll = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0));
            part.customRollAngle = 5 * side;
            part.maxVelocityMin = 16;
            part.maxVelocityMax = 20;
            return part.gameObject;
        }

        /// <summary>A station: a straight with the stop point in its middle, the platform on the right
        /// where passengers wait, and two station cameras.</summary>
        static GameObject Station(string code)
        {
            WayPart part = Part(code, 0, Line(StationLength));
            var g = part.transform;
            part.stopPointForward = Point("StopPoint", g, new Vector3(0, 0, StationLength / 2));
            part.stopPointBackward = Point("StopPointBack", g, new Vector3(-TrackGap, 0, StationLength / 2));
            var platform = Point("Platform", g, new Vector3(5, 0, StationLength / 2 - 30)).gameObject.AddComponent<BoxCollider>();
            platform.size = new Vector3(3, 0.2f, 50);
            part.spawnPassageres = new Collider[] { platform };
            part.stationCameras = new[] { Obj("StationCamera0", g, false), Obj("StationCamera1", g, false) };
            foreach (var c in part.stationCameras) c.AddComponent<Camera>();
            StationViews(part, code);
            return part.gameObject;
        }
    }
}
