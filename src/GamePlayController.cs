/*
 * Sets up a level run and its station stop. Awake publishes the singleton, resets fines, picks the
 * train chosen in CoreGame and activates only that one; Start passes the next level name to
 * NGameMenu. Setting onStation makes Update start the station sequence. That sequence hides the
 * engine slider and, a second later, respawns the stop, starts the departure timer and broadcasts
 * StationStart.
 */
using UnityEngine;



public class GamePlayController : MonoBehaviour
{
    public static GamePlayController Instance;
    [Header("Стартовое состояние игры")]
    public bool onStation;
    public TileBlock blockStation;

    [Header("Время до отправления в секундах")]
    public int timeToStart;

    [Header("Выбор поезда")]
    public GameObject[] ArrayOfTrain;
    public int trainNumber;

    public string nextLevel;

    [Header("Через сколько секунд превышения скорости начисляется штраф")]
    public int overSpeedTimeToFine = 3;

    internal GameObject currentTrains;

    public bool TestTrains = false;

    private string googlrHiTch = "ACHIEVEMENT_ID_PLACEHOLDER_1";
    private string googleSteam = "ACHIEVEMENT_ID_PLACEHOLDER_2";

    private void Awake()
    {
        TestTrains = false;
        Instance = this;
        // A run starts with no fines; set on the field, so the lifetime "AllFines" is not counted.
        CoreGame.fines = 0;
        if (!TestTrains)
        {
            trainNumber = CoreGame.SelectTrains;
            currentTrains = ArrayOfTrain[CoreGame.SelectTrains];
        }
        else
            currentTrains = ArrayOfTrain[trainNumber];

        CreateTrain();
    }

    // Use this for initialization
    void Start()
    {
        if (nextLevel != string.Empty)
        {
            NGameMenu.Instance.NextLevelName = nextLevel;
        }
    }


    /// <summary>
    /// Only the entry at trainNumber stays active: with trainNumber 1 and three trains, indices 0
    /// and 2 are hidden.
    /// </summary>
    void CreateTrain()
    {
        for (int i = 0; i < ArrayOfTrain.Length; i++)
        {
            if (trainNumber != i)
            {
                ArrayOfTrain[i].gameObject.SetActive(false);
            }
            else
                ArrayOfTrain[i].gameObject.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (onStation)
        {
            OnStation();
            // Cleared right after, so the sequence starts once each time the flag is set.
            onStation = false;
        }
    }

    public void OnStation()
    {
        TrainEngineRelease.Instance.Slider.gameObject.SetActive(false);
        // Invoke finds the method by name, so renaming OnStationInvoke stops the delayed step.
        Invoke("OnStationInvoke", 1);
    }

    public void OnStationInvoke()
    {
        blockStation.RespawnPoint();
        StationController.Instance.RespawnPerson();
        blockStation.StopPoint();
        TimeTable.Instance.StartTimer(timeToStart);
        // Read after StartTimer so that endTime belongs to the timer just started.
        ScoreController.Instance.departureNeedTime = TimeTable.Instance.endTime;

        EventAgregator.Invoke("StationStart");
    }

}
