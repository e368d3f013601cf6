// The older level's Resources: its track tiles (a straight tunnel, a curve, a station), the rail
// piece that the curve bends, and the two kinds of station passengers. Local +z runs along the
// track; each tile starts at its origin and ends at its EndPos.
using UnityEngine;
using UnityEngine.AI;
using static Host.Kit;

namespace Host
{
    public static partial class Scenes
    {
        public const string TunnelTile = "OldLevel/Tiles/Tunnel";
        public const string TurnTile = "OldLevel/Tiles/Turn";
        public const string StationTile = "OldLevel/Tiles/Station";
        public const string RailPiece = "OldLevel/Tiles/Rail";
        public const string BoardingPassenger = "OldLevel/Passengers/Boarding";
        public const string WalkingPassenger = "OldLevel/Passengers/Walker";

        static partial void Game2Assets()
        {
            Resources.Register(TunnelTile, Tunnel);
            Resources.Register(TurnTile, Turn);
            Resources.Register(StationTile, Station);
            Resources.Register(RailPiece, Rail);
            Resources.Register(BoardingPassenger, () => Passenger("Boarding", typeof(PassangerTarget)));
            Resources.Register(WalkingPassenger, () => Passenger("Walker", typeof(PassangerWalk)));
        }

        /// <summary>A tile: its ends, its (hidden until placed) model and its way points, flagged as the
        /// inspector leaves them.</summary>
        static TileBlock Tile(string name, TileBlock.TypeBlock type, float wayLength, float speedReduction, Vector3 end, float endYaw, Vector3[] points)
        {
            var g = Obj(name);
            var tile = g.AddComponent<TileBlock>();
            tile.ItemType = type;
            tile.lenghtWay = wayLength;
            tile.speedLimit = speedReduction;
            tile.useCustomInspector = true;
            tile.StartPos = Obj("StartPos", g.T()).T();
            tile.EndPos = Obj("EndPos", g.T()).T();
            tile.EndPos.localPosition = end;
            tile.EndPos.localRotation = Quaternion.Euler(0, endYaw, 0);
            tile.Model = Obj("Model", g.T());
            tile.WayObj = Obj("Way", g.T());
            for (int i = 0; i < points.Length; i++)
            {
                var p = Obj("Point" + i, tile.WayObj.T());
                p.T().localPosition = points[i];
                var item = p.AddComponent<itemWay>();
                item.tb = tile;
                item.last = i == points.Length - 1;
                tile.WayPoints.Add(p.T());
            }
            return tile;
        }

        static GameObject Tunnel()
        {
            var tile = Tile("Tunnel", TileBlock.TypeBlock.Linear, 30, 4, new Vector3(0, 0, 30), 0,
                new[] { new Vector3(0, 0, 10), new Vector3(0, 0, 20), new Vector3(0, 0, 30) });
            tile.WayPoints[0].GetComponent<itemWay>().first = true;
            var g = tile.gameObject;

            // The oncoming train on the other track, facing the way it runs (back along the tile),
            // and the trigger that may send it.
            var oncoming = Obj("OncomingTrain", g.T(), false);
            oncoming.T().localPosition = new Vector3(4, 0, 60);
            oncoming.T().localRotation = Quaternion.Euler(0, 180, 0);
            Obj("OncomingModel", oncoming.T());
            var run = oncoming.AddComponent<TranslateForvard>();
            var whoosh = oncoming.AddComponent<BoxCollider>();
            whoosh.isTrigger = true;
            whoosh.size = new Vector3(12, 6, 12);
            Audio(oncoming, "oncoming", 2);
            oncoming.AddComponent<TriggerSoundVstrechka>();

            var trigger = Obj("OncomingTrigger", g.T());
            trigger.T().localPosition = new Vector3(0, 2, 4);
            var box = trigger.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = new Vector3(6, 6, 2);
            Add<TriggerVstrechka>(trigger, "RZHD", oncoming, "thisBlock", tile, "tshFov", run);
            return g;
        }

        /// <summary>A 15° right curve of 40 along a circle; its rails are bent by CurveBlenderSpline
        /// through four control points of one cubic segment.</summary>
        static GameObject Turn()
        {
            const float angle = 15, length = 40;
            float radius = length / (angle * Mathf.Deg2Rad);
            Vector3 Arc(float deg) => new Vector3(radius * (1 - Mathf.Cos(deg * Mathf.Deg2Rad)), 0, radius * Mathf.Sin(deg * Mathf.Deg2Rad));
            Vector3 end = Arc(angle);
            var tile = Tile("Turn", TileBlock.TypeBlock.Turn, length, 10, end, angle,
                new[] { Arc(angle / 4), Arc(angle / 2), Arc(angle * 3 / 4), end });
            tile.WayPoints[0].GetComponent<itemWay>().first = true;
            var rails = Obj("Rails", tile.transform);
            float handle = 4f / 3 * (float)System.Math.Tan(angle / 4 * Mathf.Deg2Rad) * radius;
            Vector3 endDir = Quaternion.Euler(0, angle, 0) * Vector3.forward;
            Vector3[] control = { Vector3.zero, Vector3.forward * handle, end - endDir * handle, end };
            for (int i = 0; i < control.Length; i++) Obj("Control" + i, rails.T()).T().localPosition = control[i];
            Add<CurveBlenderSpline>(rails, "Rail", Resources.Load<GameObject>(RailPiece).transform, "Count", 1, "Size", length);
            return tile.gameObject;
        }

        /// <summary>A straight pair of rails, 40 long, that CurveBlenderSpline copies and bends.</summary>
        static GameObject Rail()
        {
            var g = Obj("Rail");
            var mesh = new Mesh { name = "rail" };
            var v = new Vector3[10];
            for (int i = 0; i < 5; i++)
            {
                v[2 * i] = new Vector3(-0.75f, 0, i * 10);
                v[2 * i + 1] = new Vector3(0.75f, 0, i * 10);
            }
            mesh.vertices = v;
            g.AddComponent<MeshFilter>().sharedMesh = mesh;
            g.AddComponent<MeshRenderer>();
            return g;
        }

        /// <summary>A station, 60 long: the train's front stops at StopPoint (z 24); passengers appear
        /// in the Passengers box beside the track; two platform cameras and the approach camera.</summary>
        static GameObject Station()
        {
            var tile = Tile("Station", TileBlock.TypeBlock.Station, 60, 2, new Vector3(0, 0, 60), 0,
                new[] { new Vector3(0, 0, 8), new Vector3(0, 0, 36), new Vector3(0, 0, 60) });
            var g = tile.gameObject;
            tile.WayPoints[0].GetComponent<itemWay>().respawn = true;
            tile.WayPoints[2].GetComponent<itemWay>().startProgress = true;
            Obj("Platform", tile.Model.T()).T().localPosition = new Vector3(4, 0, 30);
            var stop = Obj("StopPoint", g.T()).T();
            stop.localPosition = new Vector3(0, 0, 24);
            tile._stopPointTrainForvard = stop;
            tile.Stop_Resp_Point = stop;
            var people = Obj("Passengers", g.T());
            people.T().localPosition = new Vector3(4, 0.5f, 24);
            people.AddComponent<BoxCollider>().size = new Vector3(3, 1, 20);
            tile.RespPoint = people.T();
            tile.localNavMesh = Obj("NavMesh", g.T()).AddComponent<LocalNavMeshBuilder>();
            tile.stationCameras = new GameObject[2];
            for (int i = 0; i < 2; i++)
            {
                tile.stationCameras[i] = Obj("PlatformCamera" + i, g.T(), false);
                tile.stationCameras[i].T().localPosition = new Vector3(6, 3, 10 + 30 * i);
                tile.stationCameras[i].AddComponent<Camera>();
            }
            tile.wayCamera = Obj("ApproachCamera", g.T(), false);
            tile.wayCamera.AddComponent<Camera>();
            var trigger = Obj("CameraTrigger", g.T());
            trigger.T().localPosition = new Vector3(0, 2, 2);
            var box = trigger.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = new Vector3(6, 6, 2);
            Add<StationCameraTrigger>(trigger, "camera", tile.wayCamera);
            return g;
        }

        /// <summary>A passenger of the station pool, saved inactive: StationController shows it when it
        /// places it. Its PassangerController (the other level's passenger) is switched off.</summary>
        static GameObject Passenger(string name, System.Type walker)
        {
            var g = Obj(name, null, false);
            g.AddComponent<PassangerController>().enabled = false;
            var agent = g.AddComponent<NavMeshAgent>();
            agent.enabled = false;
            var anim = g.AddComponent<Animator>();
            var script = g.AddComponent(walker);
            Set(script, "worker", agent);
            Set(script, "animControl", anim);
            Obj("Mesh", g.T());
            return g;
        }
    }
}
