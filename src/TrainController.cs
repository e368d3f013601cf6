/*
 * Moves a train of wagons along a route that is built at start from WayPart prefabs. The throttle
 * slider sets the speed, and the speed is added up into a single distance, travel, which is then
 * turned into each wagon's position and rotation. Start builds the route, and FixedUpdate waits
 * until every way part's switchOn reads false. It then works out the cumulative station distances,
 * places the station icons and starts the derail check, and from then on updates speed from the
 * slider each physics step. Update advances travel, places the wagons, shows or hides nearby
 * track, and runs the stopping mini game that rates how close to the station mark the train halts.
 * Opening the doors, closing them and GoNextSt hand the train on from one target station to the
 * next, and the methods share much of their state through fields, the loop counter i above all.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class TrainController : MonoBehaviour
{
    /// <summary>
    /// Awake sets this, so it points at the most recently awakened TrainController.
    /// </summary>
    public static TrainController Instance;
    /// <summary>
    /// Set once in the tutorial, when the slider first reaches 0.9, so the tutorial is told about
    /// full throttle only once. Start resets it.
    /// </summary>
    bool fullThrottleTold = false;
    public Transform particlesContainer;
    [Header("Сюда помещаем все вагоны нашего поезда")]
    public GameObject[] wagons;
    /// <summary>
    /// Awake fills this and wagonsWC index-aligned with wagons, so wagonsRB[k] and wagonsWC[k]
    /// always belong to wagons[k].
    /// </summary>
    public Rigidbody[] wagonsRB;
    public WagonController[] wagonsWC;
    [Header("Сюда помещаем все правые двери")]
    public GameObject[] rightDoors;

    [Header("Здесь все интерьеры поезда")]
    public List<Interior_Controller> allInterior = new List<Interior_Controller>();
    /// <summary>
    /// maxSpeed caps acceleration in the throttle branch. If speed is already above it, the brake
    /// zone switches from linear deceleration to an exponential Lerp toward zero, and full throttle
    /// clamps speed back to it.
    /// </summary>
    [Header("Максимальная скорость поезда (в юм/с)")]
    public float maxSpeed;
    [Header("Динамика ускорения, м/с^2")]
    public float trainSpeedAcceleration;
    [Header("Динамика торможения, м/с^2")]
    public float trainBrakeAcceleration;
    [Header("индекс целевой станции")]
    public int currentTargetStationIndex;
    /// <summary>
    /// Distance of the train's reference point from the route start, in the same units as
    /// wayLength. Each wagon's own distance is travel minus that wagon's offsets.
    /// </summary>
    public float travel;
    /// <summary>
    /// Indices into wayParts of every part with stopPointForward, in route order. Element 0 is the
    /// first station and the last element is the final station.
    /// </summary>
    [HideInInspector]
    public List<int> stationPosition;
    public GameObject[] wayParts;
    public WayPart[] wayPartsWP;
    /// <summary>
    /// Filled by WayLengthCalculator: entry k is the distance from the route start to the k-th
    /// station's stop point, and one extra final entry holds the total route length.
    /// </summary>
    [HideInInspector]
    public List<float> wayLength;
    /// <summary>
    /// Icons for the intermediate stations only; the first and last stations get none.
    /// </summary>
    GameObject[] stationIcons;
    public float speed;
    public bool inMiniGame = false;
    /// <summary>
    /// Starts true, which keeps MiniGameLogic idle until GoNextSt sets it false on departure.
    /// MiniGameLogic sets it true again once the train stops inside a station window.
    /// </summary>
    public bool parking = true;
    /// <summary>
    /// Becomes true once the doors have been opened at a station, and goes back to false when
    /// GoNextSt departs.
    /// </summary>
    public bool isDrsOpnLocalBool = false;

    public bool epicCrash = false;

   
    // теле и телепортация
    public int teleportFromWayPartIndex;
    /// <summary>
    /// Tutorial only: the distance to the end of part teleportFromWayPartIndex, inclusive. Travel
    /// jumps once it passes this distance.
    /// </summary>
    public float teleportFromFloat;
    /// <summary>
    /// The amount added to travel for a tutorial jump. It is negative when the target part lies
    /// before the source part and positive when it lies after.
    /// </summary>
    public int teleportToWayPartIndex;
    public float teleportToOffsetFloat;
    public bool needUserTeleport = false;
    /// <summary>
    /// FailTeleport restores travel to the end of this part, summed in FixedUpdate as
    /// manualTeleportToFloat.
    /// </summary>
    public int manualTeleportToWayPartIndex;
    public float manualTeleportToFloat;
    /// <summary>
    /// Used both as the number of derail checks per second and as the exponent of the derail
    /// probability curve in CrushCheck.
    /// </summary>
    public float crushCheckCountInSec = 2f;
    public bool sliderTutorialFlag = false;
    
    [Header("туториальные пассажирские места")]
    public SitPoints[] passangerSeetsForTutorial;
    
    [Header("все блики")]
    public GameObject[] flaresGO;
    
    // начало
    public bool wayReady = false;
    public bool wagonsReady = false;
    bool weAreHere = false;
    bool weAreHereLocal = false;
    int wagonsReadyCount;
    int wayPartsReadyCount;
    bool stringsCheck = false;
    [HideInInspector]
    int wayPartIndex = 0;
    /// <summary>
    /// The way part under the first wagon, updated in Travel. Crash checks, speed warnings, visible
    /// area and the last-station test all use it.
    /// </summary>
    public int currentWayPartIndex=0;
    int wayPartIndexLocal = 0;
    /// <summary>
    /// Fraction (0 to 1) of the current way part that the wagon has covered, measured along the
    /// part's full forward length.
    /// </summary>
    float lerpPosition;
    float lerpPositionLocal;
    public List<PassangerController> activePassangers = new List<PassangerController>();
    
    [HideInInspector]
    public bool theEnd = false;
    /// <summary>
    /// Shared counters. i is also the wagon index that MoveLine, MoveTurn and MovePoints read, so
    /// it must hold the current wagon when they are called.
    /// </summary>
    int i, n, m;
    /// <summary>
    /// In WayLengthCalculator, marks that a stop part has been split at its stop point and its
    /// remaining length is still to be added.
    /// </summary>
    bool flagBegin = false;
    /// <summary>
    /// Tracks whether the speed-warning ping-pong tween is running, so it is started and cancelled
    /// only once per change.
    /// </summary>
    bool flagTextSpeedScaleTweenEnable = false;
    // пассажиры


   public int passagersInTrain
   {
       get { return passTrain; }
       // Adds value to the passenger count. Any positive value counts as exactly one boarding in
       // allPassTrain, whatever its size, and the info display is refreshed every time.
       set
       {
             if(value>0)allPassTrain++;

          
           passTrain += value;
           GlobalValues.Instance.UpdateInfo();
       }
   }
internal    int allPassTrain;
   int passTrain;
    

    private string speedMoveIOS = "IOS_SERVICE_ID_PLACEHOLDER";
    private string speedMoveGoogle = "GOOGLE_SERVICE_ID_PLACEHOLDER";
    
  
   
    
    [Header("Камера машиниста")]
   public  GameObject _cabineCamera;
// внешняя камера   
    [Header("Внешняя камера поезда")]
    public GameObject _trainCamera;
// контроллер кондуктора поезда
    [Header("Контроллер кондуктора поезда")]
    public Konductor _trainKonduktor;
 // камеры только для локального  пользователя 
    [Header("Камеры внутри поезда")]
    public GameObject[] carriageTrainCameras;
    
    // rigidbody внутри поезда
    public Rigidbody[] trainRigidBodys;
    
    
    
    // тригеры входа игроков
    public GameObject[] goEnterTrain;
    
    
    
    //  коллайдеры  активные только для одного игрока
    public BoxCollider[] disableCollider;
    
    // туториал, чтобы смешно убрать этот скрипт из туториала, 
    // вставляем флаг, что у нас есть куда двигаться 
    public bool tutorialKonduktorFlag1 = false;
    public bool tutorialKonduktorFlag2 = false;
    public bool tutorialKonduktorFlag3 = false;
    public GameObject tutorArrow;
    public GameObject tutorArrowTicket;
// новый стиль управления
    public bool extraBrake = false;
    public bool gas = false;
    bool moveToZero = false;
    float derailRoll;
    public float speedValueTemp;
    public float sliderValueTemp;
    /// <summary>
    /// Starts at -1 so that the first MoveVisiblyArea call always refreshes which track models are
    /// visible.
    /// </summary>
    private int currentWayPartIndexFlag = -1;
    
    // список активных остановочных площадок и его создание
    public List<GameObject> stationParts = new List<GameObject>();
    /// <summary>
    /// Caches the Rigidbody and WagonController of each wagon, and moves the wagons under the
    /// GameController object so the wagon transforms no longer sit under this object. All state
    /// flags are then reset so a new run starts clean.
    /// </summary>
    void Awake()
    {
        Instance = this;
        
        wagonsRB = new Rigidbody[wagons.Length];
        wagonsWC = new WagonController[wagons.Length];
        

        for (i = 0; i < wagons.Length; i++)
        {
         wagons[i].SetActive(true);
         wagons[i].transform.parent = GameController.Instance.gameObject.transform;
            wagonsRB[i] = wagons[i].GetComponent<Rigidbody>();
            wagonsWC[i] = wagons[i].GetComponent<WagonController>();
        }
        wayReady = false;
        wagonsReady = false;
        theEnd = false;
        epicCrash = false;
       
        sliderTutorialFlag = false;
        tutorialKonduktorFlag1 = false;
        tutorialKonduktorFlag2 = false;
        tutorialKonduktorFlag3 = false;
        extraBrake = false;
        gas = false;
    }
    /// <summary>
    /// Runs after Awake. It moves the particles and the outside camera under the GameController,
    /// hands the conductor to Konductor_Controller and builds the route when the current route
    /// string is usable.
    /// </summary>
    void Start()
    {
        if (particlesContainer != null)
        {
            particlesContainer.parent = GameController.Instance.gameObject.transform;
        }
        _trainCamera.transform.parent = GameController.Instance.gameObject.transform;
        fullThrottleTold = false;
        Konductor_Controller.Instance._konductor = _trainKonduktor;
        currentTargetStationIndex = 0;
        
        // The route is built only if the route list is non-empty, currentRouteIndex is within
        // range and that entry is not empty. Otherwise stringsCheck stays false and FixedUpdate
        // never prepares the way.
        if (GameController.Instance.route.Count > 0 && GameController.Instance.currentRouteIndex >= 0 && GameController.Instance.currentRouteIndex < GameController.Instance.route.Count && GameController.Instance.route[GameController.Instance.currentRouteIndex] != string.Empty)
        {
            stringsCheck = true;
            WayGeneration();
        }
        else
        {
            stringsCheck = false;
            Debug.LogError("Наркоманы, чтоли? Где хоть одна строка пути?");
        }
        
        GlobalValues.Instance.slider.gameObject.SetActive(false);
        // In the tutorial the listed seats are disabled first and then every interior prunes its
        // disabled sit points. Pruning only sees seats that are already disabled, so this order
        // matters.
        if (passangerSeetsForTutorial.Length > 0 && GameController.Instance.tutorial)
        {
            for (i = 0; i < passangerSeetsForTutorial.Length; i++)
            {
                passangerSeetsForTutorial[i].enabled = false;
            }
            for (i = 0; i < allInterior.Count; i++)
            {
                allInterior[i].RemoveDisabledSitPoints();
            }
        }
    }
    /// <summary>
    /// Builds the way once, when every part is ready, and then, while the train is running, changes
    /// speed from the slider zones. The speed labels are updated on every call, even before the way
    /// is ready.
    /// </summary>
    void FixedUpdate()
    {
        // Counts parts whose switchOn is back to false. WayGeneration sets it true for each part,
        // so preparation waits until every one has cleared it.
        if (stringsCheck && !wayReady)
        {
            wayPartsReadyCount = 0;
            for (i = 0; i < wayParts.Length; i++)
            {
                if (!wayPartsWP[i].switchOn)
                {
                    wayPartsReadyCount++;
                }
            }
            if (wayPartsReadyCount >= wayParts.Length)
            {
                WayLengthCalculator();
                if (stationPosition.Count > 2)
                {
                    // Example: with stations at wayLength [4, 35, 60, 90, 120], three icons would
                    // be too many. With 4 stations (Count 4), 2 icons are made, for stations 1 and
                    // 2, and each is placed at (wayLength[i+1] - wayLength[0]) / (wayLength[3] -
                    // wayLength[0]) of the container width.
                    stationIcons = new GameObject[stationPosition.Count - 2];
                    for (i = 0; i < (stationPosition.Count - 2); i++)
                    {
                        stationIcons[i] = Instantiate(GlobalValues.Instance.stationIcon, GlobalValues.Instance.iconContainer);
                        // wayLength.Count - 2 is the index of the last station, because wayLength
                        // holds one entry per station plus the total length. The icon's x position
                        // is therefore its share of the first-to-last station distance.
                        stationIcons[i].GetComponent<RectTransform>().localPosition = new Vector3((wayLength[i + 1] - wayLength[0]) / (wayLength[wayLength.Count - 2] - wayLength[0]) * GlobalValues.Instance.iconContainer.rect.width, 0, 0);
                    }
                }
                if (GameController.Instance.tutorial)
                {
                    teleportFromFloat = 0;
                    teleportToOffsetFloat = 0;
                    manualTeleportToFloat = 0;
                    // Summing lengths from part 0 up to and including the source part gives the
                    // distance at the end of that part.
                    for (i = 0; i <= teleportFromWayPartIndex; i++)
                    {
                        teleportFromFloat = teleportFromFloat + wayPartsWP[i].wayPartLengthForward;
                    }
                    // For a backward jump, the offset is minus the lengths of parts teleportTo up
                    // to teleportFrom-1. For a forward jump, it is plus the lengths of parts
                    // teleportFrom up to teleportTo-1.
                    if (teleportToWayPartIndex < teleportFromWayPartIndex)
                    {
                        for (i = 0; i < teleportFromWayPartIndex - teleportToWayPartIndex; i++)
                        {
                            teleportToOffsetFloat = teleportToOffsetFloat - wayPartsWP[teleportToWayPartIndex + i].wayPartLengthForward;
                        }
                    }
                    else if (teleportToWayPartIndex > teleportFromWayPartIndex)
                    {
                        for (i = 0; i < teleportToWayPartIndex - teleportFromWayPartIndex; i++)
                        {
                            teleportToOffsetFloat = teleportToOffsetFloat + wayPartsWP[teleportFromWayPartIndex + i].wayPartLengthForward;
                        }
                    }
                    for (i = 0; i <= manualTeleportToWayPartIndex; i++)
                    {
                        manualTeleportToFloat = manualTeleportToFloat + wayPartsWP[i].wayPartLengthForward;
                    }
                }
                wayReady = true;
                // Travel starts at the first station's stop point, because
                // currentTargetStationIndex is 0 here.
                travel = wayLength[currentTargetStationIndex];
                // Random.Range with ints excludes 100, so values 0 to 60 pass: a 61 in 100 chance
                // of spawning the oncoming train outside the tutorial.
                if (UnityEngine.Random.Range(0, 100) <= 60 && !GameController.Instance.tutorial)
                {
                  Instantiate(Resources.Load("NewEngine/Trains/OncomingTrain0"),Vector3.zero,Quaternion.identity);
                  Debug.LogError("встречка запущена");
                }
                // The derail check coroutine starts once, when the way becomes ready, and only
                // outside the tutorial and when it is enabled.
                if(GameController.Instance.crushCheckEnable && !GameController.Instance.tutorial)
                StartCoroutine(CrushCheck());
            }
        }
        if (wayReady && !epicCrash && !theEnd)
        {
            // Checked every step until all wagons report wagonReady. Travel does not move anything
            // before then.
            if (!wagonsReady)
            {
                wagonsReadyCount = 0;
                for (i = 0; i < wagons.Length; i++)
                {
                    if (wagonsWC[i].wagonReady)
                    {
                        wagonsReadyCount++;
                    }
                }
                if (wagonsReadyCount >= wagons.Length)
                {
                    wagonsReady = true;
                }
            }
            // Slider zones: at or below 0.01 is the emergency brake; up to brakeNeutral is a
            // proportional brake; up to neutralGas is coasting; above neutralGas is throttle.
            if (GlobalValues.Instance.slider.value > 0.01f)
            {
                if(extraBrake)extraBrake=false;
                if (GlobalValues.Instance.slider.value <= GlobalValues.Instance.brakeNeutral)
                {
                  if(gas)gas=false;
                    // торможение
                    if (speed <= maxSpeed)
                    {
                        if (speed > 0)
                        {
                            
                            // Deceleration scales with how far the slider sits below brakeNeutral.
                            // Example: brakeNeutral 0.4 and slider 0.1 give (0.4 - 0.1) / 0.4 =
                            // 0.75 of trainBrakeAcceleration.
                            speed -= trainBrakeAcceleration * ((GlobalValues.Instance.brakeNeutral - GlobalValues.Instance.slider.value) / GlobalValues.Instance.brakeNeutral) * Time.deltaTime;
                        }
                    }
                    else
                    {
                        // Above maxSpeed the brake decays speed exponentially toward zero at a
                        // rate ten times trainBrakeAcceleration.
                        speed = Mathf.Lerp(speed, 0, Time.deltaTime * trainBrakeAcceleration * 10);
                    }
                    
                }
                else if (GlobalValues.Instance.slider.value <= GlobalValues.Instance.neutralGas)
                {
                    // выбег
                    if(gas)gas=false;
                    // Coasting loses a fixed 0.1 units per second squared.
                    if (speed > 0)
                    {
                        speed -= 0.1f * Time.deltaTime;
                    }
                    
                }
                else if (GlobalValues.Instance.slider.value <= 1f)
                {
                    // разгон
                     if(!gas)gas=true;
                    if (speed < maxSpeed)
                    {
                        // The throttle fraction t = (slider - neutralGas) / (1 - neutralGas) sets
                        // a target speed of t * maxSpeed. The train accelerates only while it is
                        // below that target, and otherwise coasts down toward it.
                        if ((GlobalValues.Instance.slider.value - GlobalValues.Instance.neutralGas) / (1 - GlobalValues.Instance.neutralGas) > (speed / maxSpeed))
                        {
                            // Acceleration is trainSpeedAcceleration * t * (1 - speed / target)^2,
                            // so it fades as speed nears the target. Example: t = 1 at half of
                            // maxSpeed gives 1 * 0.25 = a quarter of full acceleration.
                            speed += trainSpeedAcceleration * ((GlobalValues.Instance.slider.value - GlobalValues.Instance.neutralGas) / (1 - GlobalValues.Instance.neutralGas)) * Mathf.Pow(1f - (speed / (((GlobalValues.Instance.slider.value - GlobalValues.Instance.neutralGas) / (1 - GlobalValues.Instance.neutralGas)) * maxSpeed)), 2) * Time.deltaTime;
                        }
                        else
                        {
                            if (speed > 0)
                            {
                                speed -= 0.1f * Time.deltaTime;
                            }
                        }
                    }
                    else if (speed > maxSpeed)
                    {
                        speed = maxSpeed;
                    }
                } else {
                  Debug.LogError("Cho blya????");
                }
            }
            else
            {
                // Slider at or below 0.01: the emergency brake decelerates at twice
                // trainBrakeAcceleration, but only when speed is not above maxSpeed.
                if(gas)gas=false;
                if(!extraBrake)extraBrake=true;
                if (speed <= maxSpeed)
                {
                    if (speed > 0)
                    {

                        speed -= trainBrakeAcceleration * 2f * Time.deltaTime;
                    }
                }
               
            }
            // The zones above can undershoot by up to one step, so speed is clamped at zero.
            if (speed < 0)
            {
                speed = 0;
            }
            // Tutorial only: the first time the slider reaches 0.9, the tutorial is signalled
            // once.
            if (!fullThrottleTold && !sliderTutorialFlag && GameController.Instance.tutorial && GlobalValues.Instance.slider.value >= 0.9f)
            {
                TutorialScript.Instance.userActionFlag = true;
                sliderTutorialFlag = true;
                fullThrottleTold = true;
            }

            
            
            
            if (currentWayPartIndex < wayParts.Length)
            {
                // The speed label turns orange and pulses once speed is within 5 of the current
                // part's maxVelocityMin, the speed at which derailing becomes possible in
                // CrushCheck.
                if (speed >= wayPartsWP[currentWayPartIndex].maxVelocityMin - 5)
                {
                    GlobalValues.Instance.speedMonitor.color = new Color32(255, 75, 0, 255);
                    if (!flagTextSpeedScaleTweenEnable)
                    {
                        LeanTween.scale(GlobalValues.Instance.speedMonitor.gameObject,new Vector3(1.2f,1.2f,1f),0.5f).setLoopPingPong();
                        flagTextSpeedScaleTweenEnable = true;
                    }
                }
                else
                {
                    GlobalValues.Instance.speedMonitor.color = new Color32(255, 255, 255, 255);
                    if (flagTextSpeedScaleTweenEnable)
                    {
                        LeanTween.cancel(GlobalValues.Instance.speedMonitor.gameObject);
                        GlobalValues.Instance.speedMonitor.gameObject.transform.localScale = Vector3.one;
                        flagTextSpeedScaleTweenEnable = false;
                    }
                }
            }
            // Debug keys overwrite speed directly. Values above maxSpeed are then brought down
            // only by the exponential brake path or by the clamp at full throttle.
            if (GameController.Instance.debug)
            {
                if (Input.GetKey(KeyCode.Q))
                {
                    
                    
                    speed = maxSpeed;
                }
                if (Input.GetKey(KeyCode.Z))
                {
                    speed = 1;
                }
                if (Input.GetKey(KeyCode.T))
                {
                    speed = 1000;
                }
                if (Input.GetKey(KeyCode.U))
                {
                    speed = 10000;
                }
              
               
            }
        }
        // Speed is shown divided by velocityMultiplier and rounded, followed by the units string.
        GlobalValues.Instance.speedMonitor.text = Mathf.Round(speed / GlobalValues.Instance.velocityMultiplier) + GlobalValues.Instance.velocityUnitsString;
        GlobalValues.Instance.maxSpeedMonitor.text = Mathf.Round(maxSpeed / GlobalValues.Instance.velocityMultiplier) + GlobalValues.Instance.velocityUnitsString;
    }

    /// <summary>
    /// Moves the train every rendered frame, but only after the way is ready and before a crash or
    /// the end of the route.
    /// </summary>
    void Update()
    {
        if (wayReady && !epicCrash && !theEnd)
        {
            Travel();
        }
    }
    /// <summary>
    /// Straight part: places wagon i by linear interpolation between the part's first and last
    /// points at lerpPosition, facing from first to last with the part's up vector.
    /// </summary>
    void MoveLine()
    {
        wagonsRB[i].position = Vector3.Lerp(wayPartsWP[wayPartIndex].firstPointForward.position, wayPartsWP[wayPartIndex].lastPointForward.position, lerpPosition);
        wagonsRB[i].rotation = Quaternion.LookRotation(wayPartsWP[wayPartIndex].lastPointForward.position - wayPartsWP[wayPartIndex].firstPointForward.position, wayParts[wayPartIndex].transform.up);
    }
    /// <summary>
    /// Curved part: slerping the radius vectors from the center moves the wagon along the arc
    /// between the first and last points.
    /// </summary>
    void MoveTurn()
    {
        wagonsRB[i].position = wayPartsWP[wayPartIndex].center.position + Vector3.Slerp(wayPartsWP[wayPartIndex].firstPointForward.position - wayPartsWP[wayPartIndex].center.position, wayPartsWP[wayPartIndex].lastPointForward.position - wayPartsWP[wayPartIndex].center.position, lerpPosition);
        // The inner cross product is the normal of the arc plane, and crossing it with the vector
        // toward the center gives the arc's tangent at the wagon, which becomes its facing.
        wagonsRB[i].rotation = Quaternion.LookRotation(Vector3.Cross(Vector3.Cross(wayPartsWP[wayPartIndex].lastPointForward.position - wayPartsWP[wayPartIndex].center.position, wayPartsWP[wayPartIndex].firstPointForward.position - wayPartsWP[wayPartIndex].center.position), wayPartsWP[wayPartIndex].center.position - wagonsRB[i].position), wayParts[wayPartIndex].transform.up);
    }
    /// <summary>
    /// Part built from points: walks the part's sub-segments to find the one that holds the wagon,
    /// then interpolates position and facing within it. Does nothing after a crash, so falling
    /// wagons are not pulled back onto the track.
    /// </summary>
    void MovePoints()
    {
        if (!epicCrash)
        {
            weAreHereLocal = false;
            wayPartIndexLocal = 0;
            do
            {
                // Subtracts whole sub-segment lengths from wayToPointCutThis, leaving the distance
                // into the segment that contains the wagon. This overwrites the value Travel
                // computed.
                if (wagonsWC[i].wayToPointCutThis > wayPartsWP[wayPartIndex].wayPartVectorsForward[wayPartIndexLocal].magnitude)
                {
                    wagonsWC[i].wayToPointCutThis -= wayPartsWP[wayPartIndex].wayPartVectorsForward[wayPartIndexLocal].magnitude;
                    wayPartIndexLocal++;
                }
                else
                {
                    weAreHereLocal = true;
                }
            }
            while (!weAreHereLocal && wayPartIndexLocal < wayPartsWP[wayPartIndex].wayPartVectorsForward.Length);
            // lerpPositionLocal is the fraction of the found sub-segment. The wagon is placed
            // between point k and point k+1, so the loop ending on the last segment is what keeps
            // k+1 in range.
            lerpPositionLocal = wagonsWC[i].wayToPointCutThis / wayPartsWP[wayPartIndex].wayPartVectorsForward[wayPartIndexLocal].magnitude;
            wagonsRB[i].position = Vector3.Lerp(wayPartsWP[wayPartIndex].wayPartPointsForward[wayPartIndexLocal].position, wayPartsWP[wayPartIndex].wayPartPointsForward[wayPartIndexLocal + 1].position, lerpPositionLocal);
            // The facing slerps between the two points' forward vectors. The up vector is rolled
            // about the wagon's forward by customRollAngle scaled by masterRoll, evaluated at the
            // whole-part fraction lerpPosition rather than the segment fraction.
            wagonsRB[i].rotation = Quaternion.LookRotation(Vector3.Slerp(wayPartsWP[wayPartIndex].wayPartPointsForward[wayPartIndexLocal].forward, wayPartsWP[wayPartIndex].wayPartPointsForward[wayPartIndexLocal + 1].forward, lerpPositionLocal), Quaternion.AngleAxis(-wayPartsWP[wayPartIndex].customRollAngle * wayPartsWP[wayPartIndex].masterRoll.Evaluate(lerpPosition), wagons[i].transform.forward) * wayParts[wayPartIndex].transform.up);
        }
    }
    /// <summary>
    /// Each stop part is handled twice: the first pass ends the current entry at the stop point and
    /// opens a new entry, and the second pass adds the rest of the part to the new entry. Example:
    /// parts of length 10 (stop at 4), 20 and 30 (stop at 5) give [4, 35, 60].
    /// </summary>
    void WayLengthCalculator()
    {
        wayLength.Add(0);
        for (n = 0, m = 0, flagBegin = false; n < wayParts.Length; )
        {
            if (wayPartsWP[n].stopPointForward)
            {
                // n is not advanced on the first visit to a stop part, so the loop sees the same
                // part again with flagBegin set.
                if (flagBegin)
                {
                    wayLength[m] += (wayPartsWP[n].wayPartLengthForward - wayPartsWP[n].wayStopLengthForward);
                    flagBegin = false;
                    n++;
                }
                else
                {
                    // Closes the current entry at this stop point and starts the next entry from
                    // the same distance.
                    wayLength[m] += wayPartsWP[n].wayStopLengthForward;
                    wayLength.Add(wayLength[m]);
                    m++;
                    flagBegin = true;
                }
            }
            else
            {
                wayLength[m] += wayPartsWP[n].wayPartLengthForward;
                n++;
            }
        }
    }
    /// <summary>
    /// Runs only when the first wagon enters a new part. It shows the parts within visibleArea of
    /// it and spawns passengers at nearby stations that have not spawned yet.
    /// </summary>
    void MoveVisiblyArea()
    {
        if (currentWayPartIndex != currentWayPartIndexFlag)
        {
            moveToZero = true;
            for (i = 0; i < wayParts.Length; i++)
            {
                // Example: current part 10 with visibleArea 3 shows parts 7 to 13. Station models
                // are never hidden, and in debug mode nothing is hidden, because WayGeneration
                // already showed every part.
                if (i >= currentWayPartIndex - GameController.Instance.visibleArea && i <= currentWayPartIndex + GameController.Instance.visibleArea)
                {
                    if (!GameController.Instance.debug)
                    {
                        wayPartsWP[i].model.SetActive(true);
                    }
                    if (wayPartsWP[i]._blockTypeEnum == WayPart.blockTypes.station && !wayPartsWP[i].isSpawn)
                    {
                        wayPartsWP[i].InstatiatePass(wayPartsWP[i].idStation);
                    }
                } else {
                  if (!GameController.Instance.debug && wayPartsWP[i]._blockTypeEnum != WayPart.blockTypes.station)
                  {
                    wayPartsWP[i].model.SetActive(false);
                  }
                }
            }
            currentWayPartIndexFlag = currentWayPartIndex;
        }
    }
    /// <summary>
    /// Builds the route from the current route string, which is read as consecutive two-character
    /// codes. Each code is appended to the Resources path to load one WayPart prefab, and each part
    /// is chained onto the end of the previous one.
    /// </summary>
    void WayGeneration()
    {
        
       
        wayLength = new List<float>();
        stationPosition = new List<int>();
        // Integer division makes one part per character pair, so a trailing unpaired character is
        // ignored.
        wayParts = new GameObject[GameController.Instance.route[GameController.Instance.currentRouteIndex].Length / 2];
        wayPartsWP = new WayPart[wayParts.Length];
        for (int wayPartCount = 0; wayPartCount < GameController.Instance.route[GameController.Instance.currentRouteIndex].Length / 2; wayPartCount++)
        {
            if (wayPartCount == 0)
            {
                wayParts[wayPartCount] = Instantiate(Resources.Load("NewEngine/WayParts/" + GameController.Instance.route[GameController.Instance.currentRouteIndex][wayPartCount * 2] + GameController.Instance.route[GameController.Instance.currentRouteIndex][wayPartCount * 2 + 1]), Vector3.zero, Quaternion.identity) as GameObject;
                wayPartsWP[wayPartCount] = wayParts[wayPartCount].GetComponent<WayPart>();
            }
            else
            {
                // The part is spawned at the previous part's end point with its rotation. It is
                // then shifted by the gap between its own first point and that end point, so the
                // two joints coincide.
                wayParts[wayPartCount] = Instantiate(Resources.Load("NewEngine/WayParts/" + GameController.Instance.route[GameController.Instance.currentRouteIndex][wayPartCount * 2] + GameController.Instance.route[GameController.Instance.currentRouteIndex][wayPartCount * 2 + 1]), wayPartsWP[wayPartCount - 1].lastPointForward.position, wayPartsWP[wayPartCount - 1].lastPointForward.rotation) as GameObject;
                wayPartsWP[wayPartCount] = wayParts[wayPartCount].GetComponent<WayPart>();
                wayParts[wayPartCount].transform.position = wayParts[wayPartCount].transform.position - (wayPartsWP[wayPartCount].firstPointForward.position - wayPartsWP[wayPartCount - 1].lastPointForward.position);
            }
            // Stop parts become stations: their index goes into stationPosition and their
            // idStation is their order among stations. Only the first station (id 0) spawns
            // passengers here; the others spawn in MoveVisiblyArea when they come into range.
            if (wayPartsWP[wayPartCount].stopPointForward)
            {
                stationPosition.Add(wayPartCount);
                
              wayPartsWP[wayPartCount].idStation = stationParts.Count;
              
              if(wayPartsWP[wayPartCount].idStation==0)
              {
                            wayPartsWP[wayPartCount].InstatiatePass(0);
              }
              
              
              stationParts.Add(wayParts[wayPartCount]);
              wayPartsWP[wayPartCount]._blockTypeEnum = WayPart.blockTypes.station;
              
            }
            if (GameController.Instance.debug)
            {
                wayPartsWP[wayPartCount].model.SetActive(true);
            }
            else
            {
                // Outside debug mode, non-station models start hidden and MoveVisiblyArea reveals
                // them near the train.
                if (wayParts[wayPartCount].GetComponent<WayPart>()._blockTypeEnum != WayPart.blockTypes.station)
                {
                    wayParts[wayPartCount].GetComponent<WayPart>().model.SetActive(false);
                }
            }
            // Marks the part as not yet ready. FixedUpdate's preparation waits until every part's
            // switchOn is false again.
            wayPartsWP[wayPartCount].switchOn = true;
            wayParts[wayPartCount].transform.parent = GameController.Instance.gameObject.transform;
        }
        // Each missed station costs 1 / (stations - 1) of koefMg. Example: 5 stations give 0.25
        // per miss.
        GlobalValues.Instance.missingStationPenalty = 1f / (stationPosition.Count - 1);
    }
    
    // метод для открытия двервей
    public void OpenCloseDoorsInThisTrain(bool isDrsOpn)
    {
        // When isDrsOpn is true this method runs the closing path and departs through GoNextSt.
        // When it is false it runs the opening path and checks for the end of the route.
        if (isDrsOpn )
        {
            
              if (goEnterTrain.Length>0)
              {
                  for(int i=0;i<goEnterTrain.Length;i++)
                  {
                      goEnterTrain[i].SetActive(false);
                  }
              }
              
            // Doors with an Animator get Close set and Open cleared; doors without one but with a
            // TweenPosition play it in reverse.
            EventAgregator.Invoke("CloseDoors");
            foreach (GameObject door in rightDoors)
            {
                Animator doorAnimator = door.GetComponent<Animator>();
                if (doorAnimator != null)
                {
                    doorAnimator.SetBool("Close", true);
                    doorAnimator.SetBool("Open", false);     
                }
                else
                {
                    TweenPosition doorTween = door.GetComponent<TweenPosition>();
                    if (doorTween != null)
                    {
                        doorTween.PlayRewers();
                    }
                }
            }
            // Departure time is recorded only when leaving the first station, while the target is
            // still index 0.
            if (currentTargetStationIndex == 0)
            {
                    ScoreController.Instance.departurePlayerTimeInSeconds = GameController.Instance.myNowTime;
            }


            TutorialScript.Instance.CloseDoors.gameObject.SetActive(false);

            // The slider, the target index and parking are changed later, inside GoNextSt, after
            // its delays.
            StartCoroutine(GoNextSt());
        }
        else
        {
            // The opening path releases seats, opens the doors and re-enables the entry triggers,
            // so passengers can board only while the train stands at a station.
            EventAgregator.Invoke("ReleaseSeets");
            EventAgregator.Invoke("OpenDoors");
            if (!GameController.Instance.tutorial)
            {
                TutorialScript.Instance.CloseDoors.gameObject.SetActive(true);
            }

            
             if (goEnterTrain.Length>0)
              {
                  for(int i=0;i<goEnterTrain.Length;i++)
                  {
                      goEnterTrain[i].SetActive(true);
                  }
              }
              
              
            GlobalValues.Instance.UpdateInfo();
            UIManager.instance.trainState = UIManager.TrainState.OnStation;
            foreach (GameObject door in rightDoors)
            {
                Animator doorAnimator = door.GetComponent<Animator>();
                if (doorAnimator != null)
                {
                    doorAnimator.SetBool("Close", false);
                    doorAnimator.SetBool("Open", true);
                }
                else
                {
                    TweenPosition doorTween = door.GetComponent<TweenPosition>();
                    if (doorTween != null)
                    {
                        doorTween.PlayForwrd();
                    }
                }
            }
            // Opening the doors at or beyond the last station's part ends the level. Outside the
            // tutorial this also increments the stored wayCount and scores a win.
            if (currentWayPartIndex >= stationPosition[stationPosition.Count - 1])
            {
                if (!GameController.Instance.tutorial)
                {

                    EventAgregator.Invoke("LastStation");
                    GameController.Instance.PlushkiIzMiniIgry();

                    int currentLevel = PlayerPrefsHelper.GetInt("wayCount", 0);
                    currentLevel++;
                    PlayerPrefsHelper.SetInt("wayCount", currentLevel);

                    ScoreController.Instance.arrivalsPlayerTimeInSeconds = GameController.Instance.myNowTime;
                    NGameMenu.Instance.OnWon();
                    ScoreController.Instance.Scoring(true);
                    Debug.LogError("КОНЕЦ УРОВНЯ!!!");
                }
                else
                {
                    
                    
                    TutorialScript.Instance.userEndFlag = true;
                }
            }
            isDrsOpnLocalBool = true;
            if (GameController.Instance.tutorial)
            {
                TutorialScript.Instance.userActionFlag = true;
            }
        }
    }
    /// <summary>
    /// Waits 1 s, sounds the horn, waits 0.8 s more, then puts the train on its way. It moves the
    /// target to the next station, shows the slider at 0.7 and clears parking so MiniGameLogic runs
    /// again.
    /// </summary>
    IEnumerator GoNextSt()
    {
        
        
        yield return new WaitForSeconds(1f);
        TrainSoundController.Instance.StartTootSound();
        yield return new WaitForSeconds(0.8f);
     CameraManager.instance.StartGame();
        
        UIManager.instance.trainState = UIManager.TrainState.OnWay;
        currentTargetStationIndex++;
        GlobalValues.Instance.openCloseDoorsButton.SetActive(false);
        GlobalValues.Instance.slider.gameObject.SetActive(true);
        isDrsOpnLocalBool = false;
        parking = false;
        // 0.7 is the slider's starting throttle position after departure.
        GlobalValues.Instance.slider.value = 0.7f;
        EventAgregator.Invoke("StartTrain");
        if (GameController.Instance.tutorial)
        {
            TutorialScript.Instance.userActionFlag = true;
        }
    }
    /// <summary>
    /// Handles the stop window: stopRange centered on the target station's distance. Overshooting
    /// the window counts as a missed station, and stopping inside it rates the stop from where the
    /// train halted.
    /// </summary>
    void MiniGameLogic()
    {
        if (!parking)
        {
            // Example: target 100 and stopRange 20 give a window of 90 to 110.
            if (travel >= (wayLength[currentTargetStationIndex] - (GameController.Instance.stopRange / 2)) && travel <= (wayLength[currentTargetStationIndex] + (GameController.Instance.stopRange / 2)))
            {
                // No stop bar at the first station's part, where the train starts out parked.
                if (currentWayPartIndex != stationPosition[0])
                {
                    if (!GlobalValues.Instance.stopProgressBar.gameObject.activeSelf || !inMiniGame)
                    {
                        GlobalValues.Instance.stopProgressBar.gameObject.SetActive(true);
                        inMiniGame = true;
                    }
                }
            }
            else
            {
                if (GlobalValues.Instance.stopProgressBar.gameObject.activeSelf || inMiniGame)
                {
                    GlobalValues.Instance.stopProgressBar.gameObject.SetActive(false);
                    inMiniGame = false;
                }
                // Passing the far edge of the window misses the station: a penalty and a fine of
                // 5, and the target moves on. If that was the last station, the level is scored as
                // won.
                if (travel > wayLength[currentTargetStationIndex] + (GameController.Instance.stopRange / 2))
                {
                    if (!GameController.Instance.tutorial)
                    {
                        ScoreController.Instance.koefMg -= GlobalValues.Instance.missingStationPenalty;
                        currentTargetStationIndex++;
                        UIManager.instance.koefScoreMultiply(3);
                        ScoreController.Instance.AddFine(5);
                        Debug.LogError("штраф 5 000 000, быстро!!!");
                        if (currentWayPartIndex >= stationPosition[stationPosition.Count - 1])
                        {
                            GameController.Instance.PlushkiIzMiniIgry();
                            ScoreController.Instance.arrivalsPlayerTimeInSeconds = GameController.Instance.myNowTime;
                            GlobalValues.Instance.slider.value = 0;
                            NGameMenu.Instance.OnWon();
                            ScoreController.Instance.Scoring(true);
                            Debug.LogError("КОНЕЦ УРОВНЯ!!!");
                        }
                    }
                    else
                    {
                        if(!TutorialScript.Instance.userFailFlag)
                        {
                            TutorialScript.Instance.userFailFlag=true;
                            GlobalValues.Instance.slider.value=0;
                            GlobalValues.Instance.slider.gameObject.SetActive(false);
                        }
                    }
                }
            }
            if (inMiniGame)
            {
                // The icon's x position is the train's fraction across the window times the bar
                // width. Example: travel 101 in a window of 90 to 110 gives (101 - 90) / 20 =
                // 0.55.
                GlobalValues.Instance.stopProgressIcon.anchoredPosition = new Vector2((travel - (wayLength[currentTargetStationIndex] - (GameController.Instance.stopRange / 2))) / GameController.Instance.stopRange * GlobalValues.Instance.stopProgressBar.rect.width, 0f);
                // Below 0.1 speed the train counts as stopped. It parks, the slider hides and the
                // door button appears, and the stop is then rated by that same fraction.
                if (speed < 0.1f)
                {
                    GlobalValues.Instance.slider.gameObject.SetActive(false);
                    GlobalValues.Instance.slider.value = 0;
                    speed = 0;
                    GlobalValues.Instance.openCloseDoorsButton.SetActive(true);
                    UIManager.instance.InsideBtn.SetActive(false);
                    GlobalValues.Instance.stopProgressBar.gameObject.SetActive(false);
                    parking = true;
                    inMiniGame = false;
                    // Stopping in the outer tenth at either end of the window is a red stop,
                    // giving fine 1 and multiplier 0. Example: travel 91 gives 0.05.
                    if ((travel - (wayLength[currentTargetStationIndex] - (GameController.Instance.stopRange / 2))) / GameController.Instance.stopRange < 0.1f || (travel - (wayLength[currentTargetStationIndex] - (GameController.Instance.stopRange / 2))) / GameController.Instance.stopRange > 0.9f)
                    {
                        GameController.Instance.redStops++;
                        ScoreController.Instance.AddFine(1);
                        UIManager.instance.koefScoreMultiply(0);
                        if (GameController.Instance.tutorial)
                        {
                            TutorialScript.Instance.userActionFlag = true;
                        }
                    }
                    else if ((travel - (wayLength[currentTargetStationIndex] - (GameController.Instance.stopRange / 2))) / GameController.Instance.stopRange >= 0.4f && (travel - (wayLength[currentTargetStationIndex] - (GameController.Instance.stopRange / 2))) / GameController.Instance.stopRange <= 0.6f)
                    {
                        // A fraction from 0.4 to 0.6 is a green stop; it removes one fine and
                        // gives multiplier 2. Fractions from 0.1 to 0.4 or from 0.6 to 0.9 fall to
                        // the else branch below.
                        GameController.Instance.greenStops++;
                        ScoreController.Instance.AddFine(-1);
                        UIManager.instance.koefScoreMultiply(2);
                        if (GameController.Instance.tutorial)
                        {
                            TutorialScript.Instance.userActionFlag = true;
                        }
                    }
                    else
                    {
                        UIManager.instance.koefScoreMultiply(1);
                        if (GameController.Instance.tutorial)
                        {
                            TutorialScript.Instance.userActionFlag = true;
                        }
               


                        }


                }
            }
        }
    }
    /// <summary>
    /// Runs crushCheckCountInSec times per second while no crash has happened. Each run tests the
    /// current part's speed limits, and on a crash it turns the wagons into free physics bodies and
    /// reports the loss.
    /// </summary>
    public IEnumerator CrushCheck()
    {
        if (!epicCrash){
            // If the part has a real range (max > min), the derail chance rises inside it and any
            // speed above max derails. Otherwise any speed above min derails.
            if(wayPartsWP[currentWayPartIndex].maxVelocityMax > wayPartsWP[currentWayPartIndex].maxVelocityMin ) {
                if (speed >= wayPartsWP[currentWayPartIndex].maxVelocityMin && speed <= wayPartsWP[currentWayPartIndex].maxVelocityMax) {
                    derailRoll = UnityEngine.Random.Range(0f, 1f);
                    // Chance per check = ((speed - min) / (max - min)) ^ crushCheckCountInSec.
                    // Example: min 60, max 80, speed 70 and 2 checks per second give 0.5^2 = 0.25.
                    if (derailRoll < Mathf.Pow((speed - wayPartsWP[currentWayPartIndex].maxVelocityMin) / (wayPartsWP[currentWayPartIndex].maxVelocityMax - wayPartsWP[currentWayPartIndex].maxVelocityMin), crushCheckCountInSec)) {
                        epicCrash = true;
                    }
                }
                else if (speed > wayPartsWP[currentWayPartIndex].maxVelocityMax) {
                    // Above maxVelocityMax the derail is certain.
                    epicCrash = true;
                }
            } else {
                if (speed > wayPartsWP[currentWayPartIndex].maxVelocityMin) {
                    epicCrash = true;
                }
            }
        }
        if(epicCrash) {
            TrainSoundController.Instance.PlayCrashSound();
            for (int c = 0; c < disableCollider.Length; c++) {
                disableCollider[c].enabled = false;
            }
            Debug.LogError("ПОЕЗД СОШЕЛ С РЕЛЬС!!!");
            for (i = 0; i < wagons.Length; i++) {

                // Removes the rigidbodies inside the train so they do not fight the wagons that
                // are being released.
                if (trainRigidBodys.Length > 0)
                {
                    for (int j = 0; j < trainRigidBodys.Length; j++)
                        Destroy(trainRigidBodys[j]);
                }
                
                if (wagonsRB[i] != null) {

                    // Each wagon becomes a dynamic body with gravity. It keeps its current speed
                    // along its forward direction and gets a random spin of up to 10 on each axis.
                    wagonsRB[i].isKinematic = false;
                    wagonsRB[i].useGravity = true;
                    wagonsRB[i].velocity = wagons[i].transform.forward * speed;
                    wagonsRB[i].AddTorque(new Vector3(UnityEngine.Random.Range(-10f, 10f), UnityEngine.Random.Range(-10f, 10f), UnityEngine.Random.Range(-10f, 10f)));
                }
            }
            speed = 0f;
            NGameMenu.Instance.OnLost();
            ScoreController.Instance.Scoring(false);
        } else {
           // Waits one check interval and then runs the next check as a nested coroutine, until a
           // crash ends the chain.
           yield return new WaitForSeconds(1f / crushCheckCountInSec);
           yield return StartCoroutine(CrushCheck());
        }
    }





    /// <summary>
    /// Restores the run to the manual teleport point: travel, speed and slider come from the stored
    /// values, and the clock is reset to its start time.
    /// </summary>
    public void FailTeleport()
    {
        Debug.LogError("ТЕЛЕПОРТАЦИЯ!!!)");
        travel = manualTeleportToFloat;
        speed = speedValueTemp;
        GlobalValues.Instance.slider.value = sliderValueTemp;
        GameController.Instance.myNowTime = GameController.Instance.myStartTime;
        TutorialScript.Instance.needTutorialGrayLine = true;

    }
    /// <summary>
    /// Advances travel by speed and applies any tutorial jump. It then positions each wagon on its
    /// part and finally updates track visibility and the stop mini game.
    /// </summary>
    void Travel()
    {
        if (wagonsReady && !theEnd)
        {
            travel += speed * Time.deltaTime;
            if (needUserTeleport)
            {
                // A backward jump repeats while travel is past the source point, so travel is
                // moved back by whole offsets until it is at or before that point.
                if (teleportFromWayPartIndex > teleportToWayPartIndex)
                {
                    while (travel > teleportFromFloat)
                    {
                        travel += teleportToOffsetFloat;
                    }
                }
                else if (teleportFromWayPartIndex < teleportToWayPartIndex)
                {
                    // A forward jump is applied once per frame while travel is past the source
                    // point.
                    if (travel > teleportFromFloat)
                    {
                        travel += teleportToOffsetFloat;
                    }
                }
            }
        }
        // The first wagon's head must not pass the route's total length. Travel is clamped so the
        // head sits exactly at the end, and theEnd stops further movement.
        if ((travel + wagonsWC[0].head) > wayLength[wayLength.Count - 1] && !theEnd)
        {
            travel = wayLength[wayLength.Count - 1] - wagonsWC[0].head;
            theEnd = true;
        }

        if (wagonsReady && !theEnd)
        {
            for (i = 0; i < wagons.Length; i++)
            {
                // A wagon's distance is updated only once travel exceeds its offsets. Until then
                // it keeps its previous wayToPointCutThis.
                if ((wagonsWC[i].wagonOffset + wagonsWC[i].platformOffset) < travel)
                {
                    wagonsWC[i].wayToPointCutThis = travel - (wagonsWC[i].wagonOffset + wagonsWC[i].platformOffset);
                }
                weAreHere = false;
                wayPartIndex = 0;
                // Subtracts whole part lengths until the remainder fits inside a part, leaving
                // wayPartIndex on that part and wayToPointCutThis as the distance into it.
                do
                {
                    if (wagonsWC[i].wayToPointCutThis > wayPartsWP[wayPartIndex].wayPartLengthForward)
                    {
                        wagonsWC[i].wayToPointCutThis -= wayPartsWP[wayPartIndex].wayPartLengthForward;
                        wayPartIndex++;
                    }
                    else
                    {
                        weAreHere = true;
                    }
                }
                while (!weAreHere && wayPartIndex < wayParts.Length);
                // Wagon 0 defines the train's current part for speed warnings, crash checks,
                // visibility and station tests.
                if (i == 0)
                {
                    currentWayPartIndex = wayPartIndex;
                }
                if (wayPartIndex < wayParts.Length)
                {
                    // A wagon past the last part leaves wayPartIndex at wayParts.Length and is not
                    // moved.
                    lerpPosition = wagonsWC[i].wayToPointCutThis / wayPartsWP[wayPartIndex].wayPartLengthForward;
                    // blockType 0 is straight, 1 and 2 are both arcs, and 3 is a part built from
                    // points. Any other value leaves the wagon where it is.
                    switch (wayPartsWP[wayPartIndex].blockType)
                    {
                        case 0:
                            MoveLine();
                            break;
                        case 1:
                            MoveTurn();
                            break;
                        case 2:
                            MoveTurn();
                            break;
                        case 3:
                            MovePoints();
                            break;
                    }
                }
            }
        }
        MoveVisiblyArea();
        MiniGameLogic();
    }
   
    
    /// <summary>
    /// Shows or hides every lens flare object together.
    /// </summary>
    public void EnabledAllLensFlares(bool enable) {
        for (int i = 0; i < flaresGO.Length; i++) {
            flaresGO[i].SetActive(enable);
        }
    }
    
    
    
    
   

}
