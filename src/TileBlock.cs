/*
 * A recyclable track segment. Start measures its length along world z and, 3 s later, turns
 * speedLimit from a deduction into an absolute limit. While ActiveBlock is set, each physics step
 * compares the train pivot's distance against that length; once the train is farther away, the
 * block deactivates, returns itself to WayController and asks for more track. ChangePosition moves
 * it to WayController.EndBuild, passes its new end to BuildWay and appends its way points to the
 * route. Station blocks hand their spawn and stop points to RespawnController, TrainEngineRelease
 * and StationController, and FillWay and FillReverse rebuild WayPoints from WayObj's children.
 */
using System.Collections.Generic;
using UnityEngine;

public class TileBlock : MonoBehaviour {

    [Header("Тип блока:")]
    public TypeBlock ItemType;

    public enum TypeBlock { Linear, Turn, Station, TrafficLight };
    [Header("Длинна блока в Юниметрах. Заполняется сама")]
    public float lenghtTile;
    [Header("Длинна пути по рельсам")]
    public float lenghtWay;
    [Header("Обрабатывать дистанцию с поездом:")]
    public bool ActiveBlock = false;
    [Header("Позиция поезда игрока:")]
    public Transform player;
    [Header("Стартовая точка блока:")]
    public Transform StartPos;
    [Header("Конечная точка блока:")]
    public Transform EndPos;
    [Header("Модель:")]
    public GameObject Model;
    [Header("Список точек:")]
    public List<Transform> WayPoints = new List<Transform>();
    public List<GameObject> wayPointsNames = new List<GameObject>();

    [Header("Точка спауна пассажиров на станции. Если этот блок - станция:")]
    public Transform RespPoint;
    [Header("Точка остановки на станции. Если этот блок - станция:")]
    public Transform Stop_Resp_Point;
    [Header("Препятствия на станции")]
    public GameObject Obstacle;
    [Header("Камера при подъезде к станции")]
    public GameObject wayCamera;
    [Header("Камеры на станции")]
    public GameObject[] stationCameras;
    public int idBlock;
    public bool useCustomInspector = true;
    /// <summary>
    /// This is a copy of the measured length, used by DistanceCheck as the radius beyond which the
    /// block is recycled.
    /// </summary>
    public float lenghtBegin;
    public float rotationTile;
    public GameObject WayObj;

    /// <summary>
    /// It is entered as an amount to subtract and replaced by the absolute limit in
    /// SpeedLimitChange.
    /// </summary>
    [Header("Скоростное ограничение на блоке, число отнимается от максимальной скорости поезда")]
    public float speedLimit = 300;

    public LocalNavMeshBuilder localNavMesh;
    public bool _startLocation = false;
    public bool _needProgressCheck = false;
    public Transform _stopPointTrainForvard;
    public Transform _stopPointTrainBack;

    public bool checkedStantion = false;

    /// <summary>
    /// The model starts hidden unless the block is the start location. ChangePosition shows it
    /// again when the block is placed.
    /// </summary>
    private void OnEnable()
    {
        if (!_startLocation)
        {
            Model.SetActive(false);
        }
    }

    private void Awake()
    {
        for (int i = 0; i < WayPoints.Count - 1; i++)
        {
        }
    }

    void Start () {
        player = RouteController.Instance.PivotTrain;
        // Only the z difference counts. For example, StartPos at z 0 and EndPos at z 40 give 40.
        // The result is negative if EndPos lies behind StartPos.
        lenghtTile = EndPos.position.z - StartPos.position.z;
        lenghtBegin = lenghtTile;
        Invoke("SpeedLimitChange",3);
        player= RouteController.Instance.PivotTrain;
    }
	
	void FixedUpdate () {
        if (ActiveBlock)
            DistanceCheck();
	}

    void SpeedLimitChange()
    {
        // For example, maxSpeed 100, koefSpeed 3 and a deduction of 60 give 240. A deduction of
        // 300 gives 0, which logs the error.
        speedLimit = TrainEngineRelease.Instance.maxSpeed * TrainEngineRelease.Instance.koefSpeed - speedLimit;
        if (speedLimit <= 0) CDebug.LogError($"На блоке{gameObject.name}ограничение скорости меньше или равно 0");
    }

    void DistanceCheck()
    {
        if (RouteController.Instance.PivotTrain != null)
        {
            // The distance is measured from the block's own origin, not from StartPos. ActiveBlock
            // is cleared first, so the recycle runs only once until the block is activated again.
            if (Vector3.Distance(transform.position, RouteController.Instance.PivotTrain.transform.position) > lenghtBegin)
            {
                ActiveBlock = false;
                if (Obstacle != null)
                {
                    Obstacle.SetActive(false);
                }
                // The block is handed back before GenerateWay runs.
                WayController.Instance.ReturnBlock(ItemType);
                WayController.Instance.GenerateWay();
            }
        }
        else
        {
            // If the pivot is missing, it is fetched again from the current train's
            // AutoInstateVar, and the distance check resumes on the next step.
            RouteController.Instance.PivotTrain = GamePlayController.Instance.currentTrains.GetComponent<AutoInstateVar>().pivot;
        }
    }

    public void ChangePosition()
    {
        Model.SetActive(true);
        if (Obstacle != null)
        {
            Obstacle.SetActive(true);
        }
        // The block copies EndBuild's position and Euler angles. EndPos is read after the move, so
        // the values passed to BuildWay reflect the new placement.
        transform.position = new Vector3(WayController.Instance.EndBuild.position.x, WayController.Instance.EndBuild.position.y, WayController.Instance.EndBuild.position.z);
        transform.rotation = Quaternion.Euler(WayController.Instance.EndBuild.eulerAngles.x, WayController.Instance.EndBuild.eulerAngles.y, WayController.Instance.EndBuild.transform.eulerAngles.z);
        rotationTile = EndPos.rotation.eulerAngles.y;
        WayController.Instance.BuildWay(EndPos.position, rotationTile);
        // Points are appended in list order to RouteController.CurrentPoints, and nothing here
        // clears that list.
        SetWayPoint();
    }

    public void SetWayPoint()
    {
        for (int i = 0; i < WayPoints.Count; i++)
        {
            RouteController.Instance.CurrentPoints.Add(WayPoints[i]);
        }
    }

    public void StopPoint()
    {
        if (ItemType == TypeBlock.Station)
        {
            RespawnController.Instance.RespPoint= Stop_Resp_Point;
            TrainEngineRelease.Instance.stopPoint = Stop_Resp_Point;
            CDebug.Log($"Точки остановки и респауна станции назначены");
        }
    }

    /// <summary>
    /// This must run before StationController.RespawnPerson, which reads RespPoint. The platform
    /// front point stays unchanged when this block has no forward stop point.
    /// </summary>
    public void RespawnPoint()
    {
        if (ItemType == TypeBlock.Station)
        {
            StationController.Instance.RespPoint = RespPoint;
            StationController.Instance.currentNav = localNavMesh;
            if (_stopPointTrainForvard != null)
            {
                TrainEngineRelease.Instance.platformFrontPoints = _stopPointTrainForvard;
            }
            CDebug.Log($"Точка респауна пассажиров назначена");
        }
    }

    /// <summary>
    /// Rebuilds WayPoints in WayObj's child order and points each child's itemWay at this block.
    /// The first flag is set only on the first child, and only when it already had an itemWay. The
    /// last flag is always set on the final point, and an empty WayObj throws on that index.
    /// </summary>
    public void FillWay()
    {
        if (WayObj == null)
        {
            CDebug.LogError($"Объект пуст.");
            return;
        }

        WayPoints.Clear();

        foreach(Transform tPoint in WayObj.transform)
        {
            if (!tPoint.gameObject.GetComponent<itemWay>())
            {
                tPoint.gameObject.AddComponent<itemWay>();
                tPoint.gameObject.GetComponent<itemWay>().tb = this.gameObject.GetComponent<TileBlock>();
            }
            else
            {
                tPoint.gameObject.GetComponent<itemWay>().tb = this.gameObject.GetComponent<TileBlock>();
                if (WayPoints.Count == 0)
                {
                    tPoint.gameObject.GetComponent<itemWay>().first = true;
                }
                tPoint.gameObject.GetComponent<itemWay>().tb = this.gameObject.GetComponent<TileBlock>();
            }
            WayPoints.Add(tPoint); 
        }
        WayPoints[WayPoints.Count - 1].gameObject.GetComponent<itemWay>().last = true;
        CDebug.Log($"Точки пути заполнены.");
    }

    public void FillReverse()
    {
        if (WayObj == null)
        {
            CDebug.LogError($"Объект пуст.");
            return;
        }

        WayPoints.Clear();

        foreach (Transform tPoint in WayObj.transform)
        {
            if (!tPoint.gameObject.GetComponent<itemWay>())
            {
                tPoint.gameObject.AddComponent<itemWay>();
                tPoint.gameObject.GetComponent<itemWay>().tb = this.gameObject.GetComponent<TileBlock>();
            }
            else
            {
                tPoint.gameObject.GetComponent<itemWay>().tb = this.gameObject.GetComponent<TileBlock>();
                // Before the reversal, childCount - 1 matches the last child.
                if (WayPoints.Count == WayObj.transform.childCount - 1)
                {
                    tPoint.gameObject.GetComponent<itemWay>().first = true;
                }
                tPoint.gameObject.GetComponent<itemWay>().tb = this.gameObject.GetComponent<TileBlock>();
            }
            WayPoints.Add(tPoint);
        }

        // The reversed order runs from the last child to the first, which is flagged first above;
        // no last flag is set here.
        WayPoints.Reverse();
        CDebug.Log($"Реверс выполнен.");
    }
}
