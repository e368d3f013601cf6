/*
 * Lays out the metro line from pooled TileBlock pieces. PreGenerationWay, run once from Start,
 * fixes in advance the sequence of tunnel, turn and station blocks in preRespWay. It also builds
 * the time targets (_timeTargets) and cumulative lengths (_lengTargets), setting ScoreController's
 * departure and arrival times. RespawnTunnel then places those pieces one at a time, while
 * RespawnStation and LoadStation place station blocks and point TrainEngineRelease at the new
 * platform. StationsCount, CurrentLenght and respNum carry progress along the line between calls.
 */
using System.Collections.Generic;
using UnityEngine;

public class WayController : MonoBehaviour
{
    /// <summary>
    /// Set in Start rather than Awake, so it is empty until this object's Start runs.
    /// </summary>
    public static WayController Instance;

    [Header ("Корневой объект куда перетаскиваем поезд и блоки:")]
    public Transform RootTransform;

    [Header("Объект где хранятся не нужные блоки:")]
    public Transform ListTransform;

    [Header("Включение генерации кривого пути:")]
    public bool TurnRoute = false;

    [Header("Включение отправки блоков в лист респауна:")]
    public bool RespList = false;

    /// <summary>
    /// Ordered blocks chosen by PreGenerationWay and walked by RespawnTunnel through respNum. A
    /// block returned to its pool during generation can be chosen again, so one block may be listed
    /// more than once.
    /// </summary>
    public List<TileBlock> preRespWay = new  List<TileBlock>();

    [Header("Действующий лист блоков:")]
    public List<TileBlock> CurrentBlock = new List<TileBlock>();

    [Header("Последний стартовый блок на карте:")]
    public Transform LastBlock;

    [Header("Объект последней точки куда спаунить:")]
    public Transform EndBuild;

    [Header("Длина перегона:")]
    public int LenghtTunnel;

    [Header("Сколько блоков проехали между станциями:")]
    public int CurrentLenght = 0;

    [Header("Сколько блоков заспауним на старте:")]
    public int StartBlocks;

    [Header("Сколько всего станций на линии:")]
    public int LenghtLine;

    [Header("Сколько всего моделей станций:")]
    public int LenghtStations;

    /// <summary>
    /// Incremented by both RespawnStation overloads; TrainEngineRelease compares it with
    /// StationBlock.Count to detect the last station.
    /// </summary>
    [Header("Индекс следующей станции:")]
    public int StationsCount = 0;

    [Header("Блоки прямых туннелей:")]
    public List<TileBlock> frontTunnel = new List<TileBlock> ();

    [Header("Блоки поворотных туннелей:")]
    public List<TileBlock> turnTunnel = new List<TileBlock>();

    [Header("Блоки станций:")]
    public List<TileBlock> StationBlock = new List<TileBlock>();
    public bool startInStation = true;

    [Header("Временный лист блоков для респауна:")]
    public List<TileBlock> RespBlock = new List<TileBlock>();

    [Header("Через сколько будем генерить поворотный блок:")]
    public int LenghtLinear ;

    public bool wayReady = false;

    public int timeListIndex = 0;
    /// <summary>
    /// Time targets in seconds. The list starts with timeToStart, and each station inserted during
    /// generation adds its rounded travel total and that total plus timeToStart; see
    /// PreGenerationWay.
    /// </summary>
    public List<float> _timeTargets = new List<float>();

    public int lengListIndex = 0;
    public List<float> _lengTargets = new List<float>();
    public TileBlock currentBlockRoot;

    /// <summary>
    /// Next index into preRespWay for RespawnTunnel.
    /// </summary>
    int respNum;
    int countLinear;
    int removebleblock;
    int count;
    /// <summary>
    /// Size of the straight pool captured in Start, before generation removes blocks.
    /// PreGenerationWay uses it as the most blocks CurrentBlock may hold before recycling the
    /// oldest.
    /// </summary>
    int frontTunelCount;

    //ДЛЯ ТЕСТОВ УРОВНЯ
    public TileBlock station3, station1;


    void Awake()
    {
        wayReady = false;

        // Set in Awake so both values are in place before Start runs PreGenerationWay.
        magicKoeficient = 0.3f;
        myTimeRound = 10;
    }

    // Use this for initialization
    void Start ()
    {
        WayController.Instance = this;

        if (PlayerPrefsHelper.GetInt("metric", 1) == 0)
            koefSpeed = 2.34f;
        else
            koefSpeed = 3.9f;

        //ДЛЯ ТЕСТОВ УРОВНЯ
        if (UserSettings.levelLoad == 1)
        {
            // Test level: StationBlock is reversed and its first and third entries are replaced,
            // so it needs at least three stations.
            Voronki.StartLevel(2);
            StationBlock.Reverse();
            StationBlock[0] = station3;
            StationBlock[2] = station1;
            StationBlock[0].Model.transform.localScale = new Vector3(1, 1, 1);
        }
        else
        { Voronki.StartLevel(1); }

        // Captured before PreGenerationWay takes blocks out of frontTunnel.
        frontTunelCount = frontTunnel.Count;
        EndBuild.position = Vector3.zero;
        CurrentLenght = 0;
        // Generation has to finish before StartLoad, which places blocks from preRespWay.
        PreGenerationWay();
        StartLoad ();
    }

    /// <summary>
    /// Places the opening station once, clearing startInStation, and then the first tunnel block;
    /// count wraps to 0 once it passes StartBlocks - 1.
    /// </summary>
    void StartLoad()
    {
        if(startInStation)
        {
            RespawnStation();
            count++;
            startInStation = false;
        }

        RespawnTunnel();
        count++;

        if(count > StartBlocks - 1)
        {
            count = 0;
        }
    }
    
    /// <summary>
    /// Adds tunnel blocks until CurrentLenght reaches LenghtTunnel, then a station, whose
    /// RespawnStation resets CurrentLenght to 0.
    /// </summary>
    public void GenerateWay()
    {
        if(CurrentLenght < LenghtTunnel)
        {
            RespawnTunnel();
        }
        else
        {
            RespawnStation();
        }
    }

    /// <summary>
    /// Moves the build marker EndBuild to the given position and yaw and counts one more block in
    /// CurrentLenght.
    /// </summary>
    public void BuildWay(Vector3 Pos, float rot)
    {
        CurrentLenght++;
        EndBuild.position = Pos;
        EndBuild.rotation = Quaternion.Euler(0, rot, 0);
    }

    // Спауним блоки
    public void RespawnTunnel()
    {
        // Does nothing once every pre-generated block has been placed.
        if (respNum < preRespWay.Count)
        {
            //Добавляем активный трек в лист респа
            if (RespList)
            {
                // RespList turns on only after LoadStation, so blocks placed before the first
                // loaded station are not recorded.
                RespBlock.Add(preRespWay[respNum]);
            }

            CurrentBlock.Add(preRespWay[respNum]);          //Добавляем активный трек в activ лист.
            
            CurrentBlock[CurrentBlock.Count - 1].ChangePosition();    //Меняем актив блоку позицию
            CurrentBlock[CurrentBlock.Count - 1].transform.SetParent(RootTransform);
            
            CurrentBlock[CurrentBlock.Count - 1].idBlock = respNum; //Задаем ID блока для респа
            
            // Taking it out of frontTunnel keeps the straight pool from offering a block that is
            // now on the track.
            frontTunnel.Remove(preRespWay[respNum]);   //Удаляем блок из листа незаспавненных блоков

            respNum++;      //Вычисляем позицию след трека

            //При спауне последнего блока станции спаунит станцию
            if (CurrentBlock[CurrentBlock.Count - 1].ItemType == TileBlock.TypeBlock.Station)
            {
                // A pre-generated station block retargets TrainEngineRelease at StationBlock[1]
                // through the overload, which moves no block.
                RespawnStation(1);
            }
        }
    }


    public float koefSpeed;
    public float magicKoeficient;

    public float myTimeRound;

    public void PreGenerationWay()
    {
        timeListIndex = 0;
        // The time list starts as [timeToStart, timeToStart] with index 1 accumulating travel, and
        // the length list as [0, 0] with index 1 accumulating.
        _timeTargets.Add(GamePlayController.Instance.timeToStart);
        _timeTargets.Add(_timeTargets[timeListIndex]);
        timeListIndex++;

        lengListIndex = 1;
        _lengTargets.Add(0);
        _lengTargets.Add(0);

        preRespWay.Clear(); //очистки листа "предзаспавненых" готовых блоков

        for (int i = 0; i < LenghtTunnel; i++)
        {
            countLinear++;
            //Если длина уже такая как нужно создаем поворотный ИЛИ при свободном листе переставляем попавшийся прямой в лист изгибов
            if (countLinear > LenghtLinear && TurnRoute)
            {
                // countLinear is incremented before the test, so with LenghtLinear 3 every fourth
                // block is a turn while TurnRoute is on.
                countLinear = 0;

                // Falls back to a straight block when the turn pool is empty.
                if (turnTunnel.Count > 0)
                {
                    int rnd = UnityEngine.Random.Range(0, turnTunnel.Count);

                    CurrentBlock.Add(turnTunnel[rnd]);                                              //Добавляем блок в активный лист
                    // Each block adds (length + 15) / speedLimit × magicKoeficient seconds: length
                    // 85 and speedLimit 20 add (100 / 20) × 0.3 = 1.5.
                    _timeTargets[timeListIndex] += ((turnTunnel[rnd].lenghtWay + 15) /turnTunnel[rnd].speedLimit)* magicKoeficient;
                    _lengTargets[lengListIndex] += turnTunnel[rnd].lenghtWay;


                    turnTunnel.Remove(turnTunnel[rnd]);
                }
                else
                {
                    int rnd = UnityEngine.Random.Range(0, frontTunnel.Count - 1);

                    CurrentBlock.Add(frontTunnel[rnd]);                                             //Добавляем блок в активный лист
                    _timeTargets[timeListIndex] += ((frontTunnel[rnd].lenghtWay + 15) / frontTunnel[rnd].speedLimit) * magicKoeficient;
                    _lengTargets[lengListIndex] += frontTunnel[rnd].lenghtWay;


                    frontTunnel.Remove(frontTunnel[rnd]);
                }
            }
            else
            {
                // At loop index 7, StationBlock[1] is inserted instead of a tunnel block and the
                // timetable gains a stop.
                if (i != 7)
                {
                    int rnd = UnityEngine.Random.Range(0, frontTunnel.Count - 1);

                    CurrentBlock.Add(frontTunnel[rnd]);                                             //Добавляем блок в активный лист
                    _timeTargets[timeListIndex] += ((frontTunnel[rnd].lenghtWay + 15) / frontTunnel[rnd].speedLimit) * magicKoeficient;
                    _lengTargets[lengListIndex] += frontTunnel[rnd].lenghtWay;


                    frontTunnel.Remove(frontTunnel[rnd]);                                           //Удаляем блок из нераспознанного листа                
                }
                else//Добавляем блок в активный лист
                {
                    CurrentBlock.Add(StationBlock[1]);

                    // Rounds the travel total to myTimeRound, e.g. 43.7 becomes 40. It then
                    // appends 40 + timeToStart, and appends a copy of that value as the start of
                    // the next segment's accumulation.
                    _timeTargets[timeListIndex] = Mathf.Round(_timeTargets[timeListIndex] / myTimeRound) * myTimeRound;
                    _timeTargets.Add(_timeTargets[timeListIndex] + GamePlayController.Instance.timeToStart);
                    timeListIndex++;
                    _timeTargets.Add(_timeTargets[timeListIndex]);
                    timeListIndex++;

                    // Copying the running total starts the next segment from it, so _lengTargets
                    // holds cumulative lengths.
                    _lengTargets.Add(_lengTargets[lengListIndex]);
                    lengListIndex++;
                }
            }

            preRespWay.Add(CurrentBlock[CurrentBlock.Count - 1]); //предварительный разрешенный - если по какой то пичине сгененрированные блоки нужно апдейтнуть

            // Once CurrentBlock holds frontTunelCount blocks, the oldest goes back to its pool,
            // letting a small pool fill a longer line.
            if (CurrentBlock.Count > frontTunelCount - 1)
            {
                ReturnBlock(CurrentBlock[0].ItemType);
            }
        }
        // Only the order kept in preRespWay matters now; CurrentBlock is emptied for the actual
        // placement that follows.
        CurrentBlock.Clear();
        _timeTargets[timeListIndex] = Mathf.Round(_timeTargets[timeListIndex] / myTimeRound) * myTimeRound;

        // Departure is the first time target and arrival the last, both offset by the timetable's
        // start time.
        ScoreController.Instance.departureNeedTimeInSeconds = TimeTable.Instance.myStartTime + _timeTargets[0];
        ScoreController.Instance.arrivalsNeedTimeInSeconds = TimeTable.Instance.myStartTime + _timeTargets[_timeTargets.Count - 1];

        wayReady = true;
    }

    //Перезаписываем ввод станции для селекта нужного блока из превьюшек для вставки в лист
    private int ChangeNumInput(int input)
    {
        // 0 and 2 map to themselves and every other count maps to 1, e.g. StationsCount 5 selects
        // StationBlock[1].
        if(input == 0 || input == 2)    //входной параметр совпал с типом 'Default' или 'Micro'
        {
            return input;
        }
        return 1;
    }

    // Спауним платформу и переходим на следующую станцию
    public void RespawnStation()
    {
        int numberStation = ChangeNumInput(StationsCount);
        TrainEngineRelease.Instance.currentStationTransform = StationBlock[numberStation].gameObject.transform;
        if (StationBlock[numberStation]._stopPointTrainForvard != null)
            TrainEngineRelease.Instance.platformFrontPoints = StationBlock[numberStation]._stopPointTrainForvard;
        
        // Clearing noPenalty arms the overshoot penalty and stop scoring for the new station.
        TrainEngineRelease.Instance.noPenalty = false;

        LoadStation(numberStation);
        StationsCount++;
        CurrentLenght = 0;
    }

    public void RespawnStation(int id)
    {
        // Retargets the train at StationBlock[id] without placing a block or resetting
        // CurrentLenght, and recomputes stopDistInRange at once, so platformFrontPoints has to be
        // set by now.
        TrainEngineRelease.Instance.currentStationTransform = StationBlock[id].gameObject.transform;
        if (StationBlock[id]._stopPointTrainForvard != null)
            TrainEngineRelease.Instance.platformFrontPoints = StationBlock[id]._stopPointTrainForvard;

        TrainEngineRelease.Instance.noPenalty = false;
        TrainEngineRelease.Instance.stopDistInRange = TrainEngineRelease.Instance.platformFrontForCurrentTrain.position - TrainEngineRelease.Instance.platformFrontPoints.position;

        StationsCount++;
    }

    // Спаун станции и смена позиции
    public void LoadStation(int num)
    {
        // The station also goes into RespawnController's StationResp list before it is positioned
        // and parented under RootTransform.
        CurrentBlock.Add(StationBlock[num]);                                                     //Добавляем блок в активный лист
        RespawnController.Instance.StationResp.Add(StationBlock[num]);
        CurrentBlock[CurrentBlock.Count - 1].ChangePosition();                                  //Меняем актив блоку позицию
        CurrentBlock[CurrentBlock.Count - 1].transform.SetParent(RootTransform);
        // From now on RespawnTunnel also records each placed block in RespBlock.
        RespList = true;
    }

    // Удаление заспавненных блоков
    public void ReturnBlock(TileBlock.TypeBlock item)
    {

        // Removes the oldest block from CurrentBlock. Straight and turn blocks go back to their
        // pools, and stations are only dropped. The caller passes the type of CurrentBlock[0].
        switch(item)
        {
            case TileBlock.TypeBlock.Linear:
                if(CurrentBlock.Count > 0)
                {
                    frontTunnel.Add(CurrentBlock[0]);
                    CurrentBlock.Remove(CurrentBlock[0]);
                }
            break;

            case TileBlock.TypeBlock.Turn:
                if (CurrentBlock.Count > 0)
                {
                    turnTunnel.Add(CurrentBlock[0]);
                    CurrentBlock.Remove(CurrentBlock[0]);
                }
                break;

            case TileBlock.TypeBlock.Station:
                if (CurrentBlock.Count > 0)
                {
                    CurrentBlock.Remove(CurrentBlock[0]);
                }
                break;

            default:
                Debug.LogError("В методе ReturnBlock все пошло по пизде.");
                break;

        }
    }

    // Пересборка блоков станциии на лучшую позицию
    public void RebuildBlocks()
    {
        // Lays RespBlock end to end from EndBuild: each block takes the marker's pose, then the
        // marker jumps to that block's EndPos for the next one.
        foreach(TileBlock item in RespBlock)
        {
            item.transform.position = new Vector3(EndBuild.position.x, EndBuild.position.y, EndBuild.position.z);
            item.transform.rotation = Quaternion.Euler(EndBuild.eulerAngles.x, EndBuild.eulerAngles.y, EndBuild.eulerAngles.z);

            EndBuild.transform.position = new Vector3(item.EndPos.position.x, item.EndPos.position.y, item.EndPos.position.z);
            EndBuild.transform.rotation = Quaternion.Euler(item.EndPos.eulerAngles.x, item.EndPos.eulerAngles.y, item.EndPos.eulerAngles.z);
        }
    }
}
