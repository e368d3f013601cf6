/*
 * Singleton that sets up the game's UI panels and cameras by train state. Assigning trainState
 * shows the matching panels, asks CameraManager to start or to place station cameras, and turns
 * lens flares on only at a station. Buttons call GoInside, GoCabine, OpenCloseDoors and OnLights,
 * which change state or forward to TrainController and the conductor controller. Ticket counters
 * read ScoreController and refresh on the CheckTicket event while enabled; koefScoreMultiply shows
 * a colored parking rating that fades in, holds and fades out.
 */
using UnityEngine;
using UnityEngine.UI;
public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Синглтон
    /// </summary>
    public static UIManager instance;
    
    /// <summary>
    /// Перечисление для обозначения текущего состояния UI и камеры
    /// </summary>
    public enum TrainState
    {
        /// <summary>
        /// Awake sets StartGame; GoInside and GoCabine set OnInside and OnCabine.
        /// </summary>
        StartGame,
        OnStation,
        OnWay,
        OnInside,
        OnCabine
    }

    /// <summary>
    /// Переменная состояния
    /// </summary>
    private TrainState trainSt;
    internal bool openDoor;

    /// <summary>
    /// Обьект с UI для состояния остановки на Станции
    /// </summary>
    public GameObject OnStationUI;
    /// <summary>
    /// Обьект с UI для состояния в пути
    /// </summary>
    public GameObject OnWayUI;
    /// <summary>
    /// Обьект с UI для режима 'Конуктор'
    /// </summary>
    public GameObject OnInsideUI;
    /// <summary>
    /// Обьект с UI для режима 'Машинист'
    /// </summary>
    public GameObject OnCabineUI;


    [Header("Кнопка открытия дверей поезда")]
    public GameObject cabineOpenDoor;
    [Header("Кнопка смены камеры при езде в поезде")]
    public GameObject changeCameraTrain;
    [Header("Кнопка горна")]
    public GameObject hornBtn;
    [Header("Кнопка режима кондуктора")]
    public GameObject InsideBtn;
    [Header("Кнопка режима машиниста")]
    public GameObject CabineBtn;
    [Header("Кнопка включениея фар")]
    public GameObject LightBtn;
    [Header("Иконка показывающая что есть не проверенные билеты")]
    public GameObject ticketWarning;

    [Header("Кнопка закрытия дверей на станции")]
    public GameObject staionCloseDoor;
    [Header("Кнопка смены камеры при езде в поезде")]
    public GameObject changeCameraStation;
    [Header("Переменные для отображения билетов")]
    public Text checkedTickets;
    public Text needTickets;
    [Header("черный экран в начале")]
    public GameObject TweenAlphaDarkScreen;
    public Image lightImage;
    public Sprite enableLightSpr;
    public Sprite disableLightSpr;

    public TrainState trainState
    {
        get { return trainSt; }
        set
        {
            // Assigning the same state again reruns its branch; for OnStation this restarts the
            // camera cycle through SetStation.
            trainSt = value;
            switch (trainSt)
            {
                case TrainState.StartGame:
                    StartGame();
                    TrainController.Instance.EnabledAllLensFlares(false);
                    break;
                case TrainState.OnStation:
                    stateStationUI();
                    // The station is the only state that turns lens flares on.
                    TrainController.Instance.EnabledAllLensFlares(true);
                    break;
                case TrainState.OnWay:
                    stateWayUI();
                    TrainController.Instance.EnabledAllLensFlares(false);
                    break;
                case TrainState.OnInside:
                    stateInsideUI();
                    TrainController.Instance.EnabledAllLensFlares(false);
                    break;  
                case TrainState.OnCabine:
                    stateCabineUI();
                    TrainController.Instance.EnabledAllLensFlares(false);
                    break;
            }
        }
    }

    private void Awake()
    {
        //SingleTone
        if (instance == null)
        {
            instance = this;   
        }
        else
        {
            Destroy(this);
        }
        

        // The StartGame branch calls CameraManager.instance and TrainController.Instance, so both
        // must already exist when this Awake runs.
        trainState = TrainState.StartGame;
        TweenAlphaDarkScreen.SetActive(true);
        // StartGame does not touch OnCabineUI, so the cabin panel is switched on here.
        OnCabineUI.SetActive(true);
    }

    /// <summary>
    /// Открытие закрытие дверей
    /// </summary>
    public void OpenCloseDoors()
    {
        // openDoor flips on each call and the train receives its negation: the first call moves
        // openDoor from false to true and passes false.
        if (openDoor)
            openDoor = false;
        else
            openDoor = true;

        TrainController.Instance.OpenCloseDoorsInThisTrain(!openDoor);
    }

    /// <summary>
    /// Переходим в состояние 'Конуктор'
    /// </summary>
    public void GoInside()
    {
        // The state is set before the conductor mode starts, so the inside panel is already
        // showing.
        trainState = TrainState.OnInside;
        Konductor_Controller.Instance.StartKonductorPlay();
        // During the tutorial each mode switch sets TutorialScript's userActionFlag.
        if (GameController.Instance.tutorial)
            TutorialScript.Instance.userActionFlag = true;
    }

    /// <summary>
    /// Переходим в состояние 'Машинист'
    /// </summary>
    public void GoCabine()
    {
        trainState = TrainState.OnCabine;
        Konductor_Controller.Instance.StopKonductorPlay();
        if (GameController.Instance.tutorial)
            TutorialScript.Instance.userActionFlag = true;
    }

    /// <summary>
    /// Активация UI для состояния "Старт игры" 
    /// </summary>
    private void StartGame()
    {
        // Starts on the way panel and hands camera choice to CameraManager.StartGame, which waits
        // for TrainController if needed.
        OnStationUI.SetActive(false);
        OnWayUI.SetActive(true);
        OnInsideUI.SetActive(false);
        CameraManager.instance.StartGame();
    }

    /// <summary>
    /// Активация UI для состояния "Стоим на станции" 
    /// </summary>
    private void stateStationUI()
    {
        OnStationUI.SetActive(true);
        OnWayUI.SetActive(false);
        OnInsideUI.SetActive(false);
        // SetStation resets CameraManager's cycle to the first camera of the current target
        // station.
        CameraManager.instance.SetStation();
    }

    /// <summary>
    /// Активация UI для состояния "В пути" 
    /// </summary>
    private void stateWayUI()
    {
        OnStationUI.SetActive(false);
        OnWayUI.SetActive(true);
        OnInsideUI.SetActive(false);
        // Re-enables the riding buttons and refreshes the ticket counters and warning.
        hornBtn.SetActive(true);
        changeCameraTrain.SetActive(true);
        InsideBtn.SetActive(true);
        LightBtn.SetActive(true);
        CheckTicket();
    }

    /// <summary>
    /// Активация UI для состояния "Внутри состава" 
    /// </summary>
    private void stateInsideUI()
    {
        // Inside and cabin panels swap with each other only; the station and way panels stay as
        // they were.
        OnInsideUI.SetActive(true);
        OnCabineUI.SetActive(false);

    }
    /// <summary>
    /// Давыем состояние кабине
    /// </summary>
    private void stateCabineUI()
    {
        OnCabineUI.SetActive(true);
        OnInsideUI.SetActive(false);
        CheckTicket();
    }

    /// <summary>
    /// Метод для проверки наличия проверки всех билетов
    /// </summary>
    public void CheckTicket()
    {
        needTickets.text = ScoreController.Instance.needTicket.ToString();
        checkedTickets.text = ScoreController.Instance.checkedTicket.ToString();

        // The warning shows whenever the counts differ, for example 3 checked of 5 needed.
        if(ScoreController.Instance.checkedTicket != ScoreController.Instance.needTicket)
            ticketWarning.SetActive(true);
        else
            ticketWarning.SetActive(false);
    }

    private void OnEnable()
    {
        // Subscribed in OnEnable and removed in OnDisable, so the handler receives the CheckTicket
        // event only while this component is enabled.
        EventAgregator.AddListener("CheckTicket", ChengeCheckedTickets);
    }

    private void OnDisable()
    {
        EventAgregator.RemoveListener("CheckTicket", ChengeCheckedTickets);
    }
    /// <summary>
    /// Increase checked tickets
    /// </summary>
    public void ChengeCheckedTickets()
    {
        checkedTickets.text = ScoreController.Instance.checkedTicket.ToString();

        // Green only on exact equality: 5 of 5 turns green, while 4 of 5 and 6 of 5 stay white.
        if (ScoreController.Instance.checkedTicket == ScoreController.Instance.needTicket)
        {
            needTickets.color = Color.green;
            checkedTickets.color = Color.green;

            if (GameController.Instance.tutorial)
                TutorialScript.Instance.userActionFlag = true;
        }
        else
        {            
            needTickets.color = Color.white;
            checkedTickets.color = Color.white;
        }
    }

    /// <summary>
    /// Refreshes both numbers without touching colors or the warning icon.
    /// </summary>
    public void NeedUpdateTextsOfTickets()
    {
        checkedTickets.text = ScoreController.Instance.checkedTicket.ToString();
        needTickets.text = ScoreController.Instance.needTicket.ToString();
    }

    public void OnLights()
    {
        // Does nothing when the train has no LightTrain; otherwise the sprite follows the bool
        // returned by EnableDisableLights, true showing enableLightSpr.
        if (TrainController.Instance.gameObject.GetComponent<LightTrain>() != null)
        {
            bool enable = TrainController.Instance.gameObject.GetComponent<LightTrain>().EnableDisableLights();
            if (enable)
            {
                lightImage.sprite = enableLightSpr;
            }
            else
            {
                lightImage.sprite = disableLightSpr;
            }
        }
    }

    public Text koefTextMiniGames;
    public GameObject rootkoefTextMiniGames;
    /// <summary>
    /// mul 0 to 3 picks a color and localized text; any other value keeps the previous text and
    /// color but still runs the fade.
    /// </summary>
    internal void koefScoreMultiply(int mul)
    {
        switch (mul)
        {
            case 0:
                koefTextMiniGames.color = new Color32(255, 75, 0, 255);
                koefTextMiniGames.text = Localizator.GetString("RedParking");
                break;
            case 1:
                koefTextMiniGames.color = new Color32(255, 200, 0, 255);
                koefTextMiniGames.text = Localizator.GetString("YellowParking");
                break;
            case 2:
                koefTextMiniGames.color = new Color32(145, 255, 0, 255);
                koefTextMiniGames.text = Localizator.GetString("GreenParking");
                break;
            case 3:
                // Case 3 reuses the color of case 0.
                koefTextMiniGames.color = new Color32(255, 75, 0, 255);
                koefTextMiniGames.text = Localizator.GetString("BadParking");
                break;
            default:

                break;
        }
        rootkoefTextMiniGames.gameObject.SetActive(true);
        // Fades the root's CanvasGroup to 1 over 2 seconds, then a 1 second tween to 1 acts as a
        // hold, then fades to 0 over 2 seconds and hides the root, about 5 seconds in all; the
        // root needs a CanvasGroup.
        LeanTween.alphaCanvas(rootkoefTextMiniGames.GetComponent<CanvasGroup>(), 1, 2).setOnComplete((x) =>
         {
             LeanTween.alphaCanvas(rootkoefTextMiniGames.GetComponent<CanvasGroup>(), 1, 1).setOnComplete((y) =>
              {
                  LeanTween.alphaCanvas(rootkoefTextMiniGames.GetComponent<CanvasGroup>(), 0, 2).setOnComplete((z)=>
                   {
                       rootkoefTextMiniGames.gameObject.SetActive(false);
                   });
              });
         });
    }
    public GameObject tutorTicketTap;
}
