/*
 * Runs the station stop. At start it creates a pool of passengers sized by the saved density
 * setting. RespawnPerson places the pool at the current spawn point, and Open_Close_Door drives
 * the rest of the stop. Opening the doors plays the door animations or tweens, switches to the
 * first station camera, asks RespawnController to respawn and clear, and ends the game when the
 * train has finished and every station has been passed. Closing reverses the doors, returns
 * control to the train, and schedules the camera restore and score updates through Invoke.
 * RespPoint and currentNav are set from outside by TileBlock.RespawnPoint before RespawnPerson
 * reads them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StationController : MonoBehaviour
{
    /// <summary>
    /// Each Awake overwrites this, so if several controllers exist only the last one to wake is
    /// reachable.
    /// </summary>
    public static StationController Instance;
    
    public bool useCustomInspector = false;
    public List<GameObject> passangerPrefab = new List<GameObject>();
    /// <summary>
    /// Start overwrites both counts from the density setting, so these inspector values only
    /// survive when the saved density is outside 0 to 2.
    /// </summary>
    [Header("Всего пассажиров:")]
    public int maxPassangers = 10;
    [Header("Сколько из них обязательно заходят в поезд")]
    public int passNecessarilyGoTrain=8;
    public Transform[] Doors;

    public bool isDrsOpn = false;
    public GameObject[] StationCameras;
    public GameObject maincamera;
    public GameObject[] trainCameras;

    private int numCamera = 0;

    public Button bttnOpnDr;
    public Button horn;
    public Button bttnCmr;
    public Button bttnViewCam;

    public LocalNavMeshBuilder currentNav;

    private int _countInTrain = 0;
    /// <summary>
    /// WriteCountPass copies this to ScoreController one second after the doors close.
    /// </summary>
    public int _CountAllPassager;
    private int passComeInAll;

    public bool isSpawn = false;
    public bool isPassExit = false;
    /// <summary>
    /// passangerList holds every instantiated passenger. RespawnPerson appends all of them to
    /// passangerActive on each call, and nothing in this class removes entries from it.
    /// </summary>
    public List<PassangerController> passangerList = new List<PassangerController>();
    public List<PassangerController> passangerActive = new List<PassangerController>();

    public List<Interior_Controller> allInter;
    public Transform[] WalkPoints;
    public Transform RespPoint;


    public Text countAll;
    public Text countIn;

    /// <summary>
    /// Setting the value refreshes both labels. countAll shows the remaining passangerList.Count
    /// rather than maxPassangers, and turns green (128, 219, 99) when the list is empty and white
    /// otherwise. Both Text fields must be assigned, or the setter throws a NullReferenceException.
    /// </summary>
    public int countInTrain
    {
        get { return _countInTrain; }
        set
        {
            _countInTrain = value;
            countAll.text = passangerList.Count.ToString();
            countIn.text = _countInTrain.ToString();
            if (passangerList.Count <= 0)
            {
                countAll.color = new Color(128f / 255f, 219f / 255f, 99f / 255f);
            }
            else
            {
                countAll.color = Color.white;
            }
        }
    }

    public int countFine = 0;
    public int countCoins = 0;

    public Animator bttnOpnDrAnim;

    public Image alphaImage;

    public GameObject controllerBtn;

    private void Awake()
    {
        Instance = this;
    }

    void Start ()
    {
        EventAgregator.Invoke("StationControllerInstance");

        // Density 0 gives 15 passengers, 1 gives 30 and 2 gives 50, with the mandatory count set
        // equal to the total in every case.
        int density = PlayerPrefsHelper.GetInt("Density", 0);
        if (density == 0)
        {
            maxPassangers=15;
            passNecessarilyGoTrain=15;
        }
        if (density== 1)
        {
            maxPassangers = 30;
            passNecessarilyGoTrain=30;
        }
        if (density == 2)
        {
            maxPassangers = 50;
            passNecessarilyGoTrain=50;
        }

        countAll.text = maxPassangers.ToString();

        // The integer Random.Range has an exclusive upper bound, so the index falls in [0, Count).
        // An empty passangerPrefab list throws on the indexer.
        for(int i = 0;i<maxPassangers;i++)
        {
            int randPos = Random.Range(0, passangerPrefab.Count);
            GameObject pass = Instantiate(passangerPrefab[randPos]);

            passangerList.Add(pass.GetComponent<PassangerController>());
        }
    }

    /// <summary>
    /// Tops the pool back up to maxPassangers. For example, with 12 in the list and a maximum of
    /// 15, the first 3 iterations add passengers and the other 12 iterations do nothing.
    /// </summary>
    public void InstatiatePass()
    {
        for (int i = 0; i < maxPassangers; i++)
        {
            if (passangerList.Count < maxPassangers)
            {
                int randPos = Random.Range(0, passangerPrefab.Count);
                GameObject pass = Instantiate(passangerPrefab[randPos]);

                passangerList.Add(pass.GetComponent<PassangerController>());
            }
        }
    }

    public void RespawnPerson()
    {
        // RespPoint must carry a BoxCollider. Each passenger gets its own random point inside it,
        // flattened to RespPoint's height, and a random yaw from 0 to 358 while keeping
        // RespPoint's x and z tilt. SetParent keeps the world position that was just assigned.
        BoxCollider line = RespPoint.GetComponent<BoxCollider>();

        foreach (var it in passangerList)
        {
            Vector3 pos = Utils.GetRandomPositionInsideCollider(line);
            pos.y = RespPoint.position.y;
            it.transform.position = pos;
            it.transform.rotation = Quaternion.Euler(RespPoint.localEulerAngles.x, Random.Range(0, 359), RespPoint.localEulerAngles.z);
            it.transform.SetParent(RespPoint.transform);
            
            // The interiors and the idle state are assigned before SetActive(true), so they are
            // already in place when the passenger object becomes active.
            it.allInter = allInter;
            it.state = PassangerController.PassangerState.idle;
            it.gameObject.SetActive(true);
            passangerActive.Add(it);
        }
        isSpawn = true;
    }

    public void ActiveBttnCmr()
    {
        bttnCmr.gameObject.SetActive(true);
    }

    /// <summary>
    /// This toggles on whether the door button is visible. When it is hidden, the method shows it,
    /// hides the driving controls and the horn, and stops the train. When it is visible, it
    /// reverses those visibility changes but does not restart the train.
    /// </summary>
    public void ActiveBttnOpnDr()
    {
        if (!bttnOpnDr.gameObject.activeSelf)
        {
            controllerBtn.SetActive(false);
            bttnOpnDr.gameObject.SetActive(true);
            horn.gameObject.SetActive(false);
            TrainEngineRelease.Instance.StopTrain();
        }
        else
        {
            bttnOpnDr.gameObject.SetActive(false);
            horn.gameObject.SetActive(true);
            controllerBtn.SetActive(true);
        }
    }

    /// <summary>
    /// Raises DisableRealtimeCameras, shows only the camera at numCamera, and then advances the
    /// index cyclically. With 3 cameras, successive calls show 0, 1, 2, 0. StationCameras must not
    /// be empty.
    /// </summary>
    public void Camera_Change()
    {
        EventAgregator.Invoke("DisableRealtimeCameras");
        foreach (GameObject station in StationCameras)
        {
            station.SetActive(false);
        }
        StationCameras[numCamera].SetActive(true);

        if (numCamera < StationCameras.Length - 1)
        { numCamera++; }
        else { numCamera = 0; }
    }

    public void Open_Close_Door()
    {
        // isDrsOpn alone picks the branch, so each call flips the doors between open and closed.
        if (isDrsOpn == false)
        {
            EventAgregator.Invoke("OpenDoors");
            foreach (Transform door in Doors)
            {
                // A door uses its Animator when it has one, with the Open and Close bools set
                // opposite to each other. Otherwise it uses a TweenPosition. A door with neither
                // component is left as it is.
                Animator anim = door.gameObject.GetComponent<Animator>();
                if (anim != null)
                {
                    anim.SetBool("Close", false);
                    anim.SetBool("Open", true);
                }
                else
                {
                    TweenPosition tween = door.gameObject.GetComponent<TweenPosition>();
                    if (tween != null)
                    {
                        tween.PlayForwrd();
                    }
                }
            }
            isDrsOpn = true;
            ActiveBttnCmr();
            // Resetting the index makes Camera_Change show the first station camera and leave
            // numCamera at 1.
            numCamera = 0;
            if (maincamera.activeInHierarchy)
            {
                Camera_Change();
            }
            else if (maincamera.activeInHierarchy == false)
            {
                Camera_Change();
            }

            // The station is respawned first and then cleared, in that order.
            RespawnController.Instance.RespawnStation();
            RespawnController.Instance.ClearAll();

            // Winning needs both conditions: the train reports it has finished, and the
            // passed-station count has reached the number of station blocks.
            if (TrainEngineRelease.Instance.isFinish && WayController.Instance.StationsCount >= WayController.Instance.StationBlock.Count)
            {
                NGameMenu.Instance.OnWon();
                ScoreController.Instance.Scoring(true);
                ActiveBttnOpnDr();
                ScoreController.Instance.arrivalsPlayerTimeInSeconds = TimeTable.Instance.myNowTime;
                Debug.Log("GOOD FINISH!!!!");
            }
        }
        else
        {
            EventAgregator.Invoke("CloseDoors");
            // The main camera is restored after 0.5 s by DelayCamera. Invoke finds the method by
            // its string name, so renaming DelayCamera breaks this without any compile error.
            if (maincamera.activeInHierarchy == false)
            {
                Invoke("DelayCamera", 0.5f);
                Debug.Log("Задержка камеры");
            }
            foreach (Transform door in Doors)
            {
                Animator anim = door.gameObject.GetComponent<Animator>();
                if (anim != null)
                {
                    anim.SetBool("Close", true);
                    anim.SetBool("Open", false);
                }
                else
                {
                    TweenPosition tween = door.gameObject.GetComponent<TweenPosition>();
                    if (tween != null)
                    {
                        tween.PlayRewers();
                    }
                }
            }
            isDrsOpn = false;
            // Clearing Stop and re-enabling the throttle slider hands control back to the driver.
            TrainEngineRelease.Instance.Stop = false;
            ActiveBttnCmr();
            ActiveBttnOpnDr();
            TrainEngineRelease.Instance.Slider.enabled = true;

            Invoke("WriteCountPass", 1);
            UIManager.instance.trainState = UIManager.TrainState.OnWay;

            // This reads the TrainEngineRelease on this same GameObject, not
            // TrainEngineRelease.Instance. When its stationCount is 1, the method records the
            // departure time and starts route progress after 3 s.
            if (GetComponent<TrainEngineRelease>().stationCount == 1)
            {
                ScoreController.Instance.departurePlayerTimeInSeconds = TimeTable.Instance.myNowTime;
                Debug.Log("START!!!!!!");
                Invoke("StartProgress", 3);
            }
        }
    }

    void StartProgress()
    {
        ProgressWay.Instance.StartProgress();
    }

    void WriteCountPass()
    {
        ScoreController.Instance.passangers = _CountAllPassager;
    }

    /// <summary>
    /// Switches from the station cameras back to the main camera, shows the view button, and
    /// re-enables the throttle slider at 0.4.
    /// </summary>
    void DelayCamera()
    {
        foreach (GameObject station in StationCameras)
        {
            station.SetActive(false);
        }
        maincamera.SetActive(true);
        bttnViewCam.gameObject.SetActive(true);
        
        TrainEngineRelease.Instance.Slider.gameObject.SetActive(true);
        TrainEngineRelease.Instance.Slider.value = 0.4f;
    }
}
