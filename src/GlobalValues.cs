/*
 * Scene-wide registry of UI references and display settings, reached through the singleton
 * Instance. Awake fades the level-transition overlay out over 4 seconds. Start picks speed units
 * from the menu choice, and FixedUpdate turns that choice into a multiplier and label whenever
 * switchUnits is set. UpdateInfo refreshes the train and station passenger counters.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class GlobalValues : MonoBehaviour
{
    //Синглтон
    public static GlobalValues Instance;

    [Header("игровой интерфейс")]
    public GameObject ControlUIGO;


    [Header("окно старта")]
    public GameObject startWindowGO;
    public Text startWindowText;
    public bool startWindowGOBool;

    [Header("слайдер для управления поездом")]
    public Slider slider;
    [Header("границы слайдера")]
    public float brakeNeutral;
    public float neutralGas;

    [Header("UI-текст спидометра")]
    public Text speedMonitor;

    [Header("UI-текст максимальной скорости")]
    public Text maxSpeedMonitor;

    [Header("полоска прогресс-бара игрока")]
    public RectTransform playerProgressLine;

    [Header("Грэй-Лайн")]
    public RectTransform needProgressLine;

    [Header("контейнер иконок станций")]
    public RectTransform iconContainer;
    [Header("иконка станции")]
    public GameObject stationIcon;

    [Header("прогресс-бар остановки")]
    public RectTransform stopProgressBar;
    [Header("стрелка прогресс-бара остановки")]
    public RectTransform stopProgressIcon;



    [Header("читерский интерфейс")]
    public GameObject debugUI;

    [Header("кнопка открытия дверей")]
    public GameObject openCloseDoorsButton;

    [Header("единицы измерения (0 - м/с, 1 - км/ч, 2 - миль/ч)")]
    public int velocityUnits = 0;

    /// <summary>
    /// Metres per second in one display unit: 1 for m/s, about 0.278 for km/h, about 0.447 for mph.
    /// </summary>
    [HideInInspector]
    public float velocityMultiplier;
    [HideInInspector]
    public string velocityUnitsString;


    [Header("текст текущего времени")]
    public Text nowTimeText;

    [Header("текст целевого времени")]
    public Text targetTimeText;

    [Header("иконка часов")]
    public Image timeIconImg;
    [Header("картинка часов \"отправление\"")]
    public Sprite deparIcon;
    [Header("картинка часов \"прибытие\"")]
    public Sprite arrivIcon;

    [Header("поля билета:")]
    public Text TrainName;
    public Text stationDepartureNumber;
    public Text stationArrivalNumber;
    public Text departureTime;
    public Text arrivalTime;
    public Text travelTime;

    [HideInInspector]
    public bool switchUnits;

    [Header("е*учий костыль: сюда засунуть канвас")]
    public CanvasScaler rootCanSC;

    [HideInInspector]
    public float missingStationPenalty;

    //Префабы пассажиров
    [Header("Список префабов пассажиров")]
    public List<GameObject> _prefabsPassageres;

    public Text allTrainPassager;
    public Text allStationPassager;

    public int allCountPassagers;
    public int allCountTicket;
    public int allCountFine;

    //Переход между уровнями
    public CanvasGroup alphaGp;

    public Transform endStartWinBtnPos;

    public TrainInformation[] allTrainInfo;

    [Header("задержка пасхалки, секунды")]
    public float jokeTime = 3f;

    void Awake()
    {
        // switchUnits starts true so the first FixedUpdate applies the units chosen in Start.
        startWindowGOBool = true;
        Instance = this;
        switchUnits = true;

        timeIconImg.sprite = deparIcon;

        alphaGp.gameObject.SetActive(true);
        // Fades the overlay alpha to 0 over 4 seconds, then hides it and cancels any tweens left
        // on it.
        LeanTween.alphaCanvas(alphaGp, 0, 4).setOnComplete((x) =>
        {
            alphaGp.gameObject.SetActive(false);
            LeanTween.cancel(alphaGp.gameObject);
        });

    }



    void Start()
    {
		// GameController's Awake has already run by the time Start is called, so its debug flag
		// can be read here. In debug mode the inspector's unit choice is kept.
		if (!GameController.Instance.debug) {
			if(CoreGame.SelectMetric==0){
				velocityUnits = 2;
			} else {
				velocityUnits = 1;
			}

		}
        
    }

    void FixedUpdate()
    {
        // Recomputes only when flagged, then clears the flag; a unit code other than 0 to 2 leaves
        // the previous values.
        if (switchUnits)
        {
            switch (velocityUnits)
            {
                case 0:
                    velocityMultiplier = 1;
                    velocityUnitsString = "m/s";
                    break;
                case 1:
                    velocityMultiplier = 1000f / (60 * 60);
                    velocityUnitsString = "km/h";
                    break;
                case 2:
                    // One mile is 1609.344 m, so 1 mph is 1609.344 / 3600 ≈ 0.447 m/s.
                    velocityMultiplier = 1609.344f / (60 * 60);
                    velocityUnitsString = "mil/h";
                    break;
            }
            switchUnits = false;
        }
    }

    internal void UpdateInfo()
    {
        allTrainPassager.text = TrainController.Instance.passagersInTrain.ToString();
        // Counts the active passengers of the station the train is heading to.
        allStationPassager.text = TrainController.Instance.stationParts[TrainController.Instance.currentTargetStationIndex].GetComponent<WayPart>().passangerActive.Count.ToString();

        // An emptied station turns its counter green and, in the tutorial, sets TutorialScript's
        // userActionFlag.
        if (TrainController.Instance.stationParts[TrainController.Instance.currentTargetStationIndex].GetComponent<WayPart>().passangerActive.Count == 0)
        {
            allStationPassager.color = Color.green;

            if(GameController.Instance.tutorial)
            {
                TutorialScript.Instance.userActionFlag = true;
            }
        }
        else
        {
            allStationPassager.color = Color.white;            
        }
    }
}
