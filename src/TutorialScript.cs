/*
 * Runs a fixed, linear tutorial for a train-driving game as a chain of coroutines, where each step
 * shows its window and usually one control, starts LeanTween pulses or moving arrows, waits each
 * frame for userActionFlag to become true, then cancels its tweens, restores alpha and scale, and
 * starts the next step. The public flag is the handshake between steps: every step clears it on
 * entry and exit, and the arrow helpers clear it on each link. Start hides every tutorial window
 * and, only when GameController.Instance.tutorial is set, hides the standard controls and begins
 * the chain. The arrival step can end through userFailFlag, which routes through TryAgain back
 * into the same step. WellDone ends the chain and stores "endTutor" as 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Scene component that holds inspector references to the standard driving interface, one window
/// per tutorial step, and the arrows and canvas groups each step animates.
/// </summary>
public class TutorialScript : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last instance to wake is the one other scripts reach.
    /// </summary>
    public static TutorialScript Instance;

    #region UI
    #region Штатный интерфейс
    /// <summary>
    /// Start hides this whole group in tutorial mode, and the steps switch single controls back on
    /// as they are taught.
    /// </summary>
    [Header("********************************************************************************************************")]
    [Header("ШТАТНЫЙ ИНТЕРФЕЙС")]

    [Header("интерфейс времени")]
    public GameObject timeUIGO;

    [Header("Прогрессбар")]
    public GameObject progressBarUIGO;

    [Header("кнопка камеры")]
    public GameObject changeCameraUIGO;

    [Header("спидометр")]
    public GameObject speedometrUIGO;

    [Header("кнопка кондуктора")]
    public GameObject controllerBtnUIGO;

    [Header("кнопка машиниста")]
    public GameObject motormanBtnUIGO;

    [Header("пассажиры севшие")]
    public GameObject passangersUIGO;
    [Header("пассажиры на станции")]
    [Header("открыть двери")]
    public GameObject openDrsBtnUIGO;
    [Header("закрыть двери")]
    public GameObject closeDrsBtnUIGO;
    [Header("кнопка наружней камеры у машиниста")]
    public GameObject realtimeCameraBtnUIGO;
    [Header("кнопка фар")]
    public GameObject lightsBtnUIGO;
    [Header("кнопка гудка")]
    public GameObject hornBtnUIGO;
    [Header("слайдер скорости")]
    public GameObject speedSliderUIGO;

    [Header("учет билетов")]
    public GameObject ticketDisplayUIGO;

    [Header("управление кондуктором")]
    public GameObject konduktorControlsUIGO;


    #endregion

    #region Учебный интерфейс
    /// <summary>
    /// Each window is shown by its own step and hidden when that step ends, except WellDoneUIGO,
    /// which stays up.
    /// </summary>
    [Header("********************************************************************************************************")]
    [Header("УЧЕБНЫЙ ИНТЕРФЕЙС")]

    [Header("окно приветствия")]
    public GameObject welcomeUIGO;

    [Header("окно камеры машиниста")]
    public GameObject MoveMotormansHeadUIGO;

    [Header("окно открытия дверей")]
    public GameObject MakeOpenDoorsUIGO;

    [Header("окно наблюдения за пассажирами")]
    public GameObject SeePassengersCountUIGO;

    [Header("окно закрытия дверей")]
    public GameObject MakeCloseDoorsUIGO;

    [Header("окно изменения скорости")]
    public GameObject ChangeSpeedUIGO;

    [Header("окно превращения в кондуктора")]
    public GameObject BeConductorUIGO;

    [Header("окно управления кондуктором")]
    public GameObject MoveConductorUIGO;

    [Header("окно похода кондуктора к двери")]
    public GameObject MoveConductorToDoorUIGO;

    [Header("окно перехода в другой вагон")]
    public GameObject ClickDoorForNextWagonUIGO;

    [Header("окно похода кондуктора к зайцам")]
    public GameObject GoToCheckTicketsUIGO;

    [Header("окно пробивания билетов")]
    public GameObject CheckTicketsUIGO;

    [Header("окно превращения в машиниста")]
    public GameObject BeMotormanAgainUIGO;

    [Header("окно прибытия к станции")]
    public GameObject ArrivalAtStationUIGO;


    [Header("окно открытия дверей опять")]
    public GameObject MakeOpenDoorsAgainUIGO;

    [Header("шутошное окно конца миссии из GTA")]
    public GameObject MissionPassedUIGO;

    [Header("окно завершения туториала")]
    public GameObject WellDoneUIGO;


    #endregion

    #region Для отладки
    [Header("для отладки")]

    public bool userActionFlag;
    /// <summary>
    /// Second exit for the arrival step only; when true there, that step hands over to TryAgain,
    /// which clears it before restarting the step.
    /// </summary>
    public bool userFailFlag;
    public bool userEndFlag;
    public bool userTimerFlag;
    /// <summary>
    /// Seconds left to hold the mouse in the look-around step; loaded from
    /// userTimerMotormansHeadCount and counted down in FixedUpdate.
    /// </summary>
    public float userTimer;
    /// <summary>
    /// Arms the countdown in FixedUpdate; cleared there when the countdown runs out.
    /// </summary>
    public bool needUserTimer;
    /// <summary>
    /// Set true for the speed step and false again at the arrival step; this class only writes it.
    /// </summary>
    public bool doNotShowProgressOnMotormansPanel;
    /// <summary>
    /// Shared loop counter, reused by the passenger spawn loop and the ticket-arrow loop.
    /// </summary>
    int i;
    /// <summary>
    /// Filled when the close-doors step ends, one entry per tutorial seat, and read again in the
    /// ticket-checking step.
    /// </summary>
    public PassangerController[] tutorialPassangersPC;
    /// <summary>
    /// Set true while the player walks to the fare dodger and false once the ticket-checking step
    /// begins; this class only writes it.
    /// </summary>
    public bool dontCheckTickets;
    /// <summary>
    /// True while the conductor walks freely, false only during the door-click step, and left true
    /// after the walk to the fare dodger.
    /// </summary>
    public bool dontClickDoor;
    public bool needTutorialGrayLine;

    [Header("Элементы для туториала")]
    [Header("Шаг туториала 'Осмотрись' ")]
    public GameObject arrounLeftMove;
    public GameObject arrounRightMove;
    public GameObject arrounUpMove;
    public GameObject arrounDownMove;

    [Header("Шаг туториала 'Открыть двери' ")]
    public CanvasGroup OpenDoors;
    public GameObject HandDoors;

    [Header("Шаг туториала 'Ожидание пассажиров' ")]
    public CanvasGroup PassagerCounterInTrain;
    public CanvasGroup SwitchCamera;
    public GameObject handSwitchCamera;

    [Header("Шаг туториала 'Закрытие дверей' ")]
    public CanvasGroup CloseDoors;
    public GameObject handCloseDoor;

    [Header("Шаг туториала 'Увеличение скорости' ")]
    public GameObject ArrowUpSpeed;

    [Header("Шаг туториала 'Переход в режим кондуктора' ")]
    public GameObject HandGoKonduckor;
    public CanvasGroup GoConduktoBtn;

    [Header("Шаг туториала 'Движение кондуктора' ")]
    public GameObject CondarrounLeftMove;
    public GameObject CondarrounRightMove;
    public GameObject CondarrounUpMove;
    public GameObject CondarrounDownMove;
    public CanvasGroup moveBtns;

    [Header("Шаг туториала 'Переход в кабину' ")]
    public GameObject ArrowGoCabine;
    public CanvasGroup GoCabinr;

    [Header("Шаг туториала 'Остановка у станции' ")]
    public GameObject ArrowGoTime;
    public GameObject ArrowGoSpeed;

    [Header("Шаг туториала 'Ооткрытие дверей' ")]
    public GameObject ArrowOpenDoors;
    #endregion
    #endregion

    #region таймер пользователя
    [Header("********************************************************************************************************")]
    [Header("таймер пользователя")]
    public float userTimerMotormansHeadCount = 2;

    #endregion

    #region запуск туториала
    /// <summary>
    /// Clears every flag so a fresh scene starts with no step armed; needUserTimer being false here
    /// is what lets the first look-around step start its arrow cycle.
    /// </summary>
    private void Awake()
    {
        Instance = this;
        userActionFlag = false;
        userFailFlag = false;
        userEndFlag = false;
        userTimerFlag = false;
        needUserTimer = false;
        doNotShowProgressOnMotormansPanel = false;
        dontCheckTickets = false;
        dontClickDoor = false;
        needTutorialGrayLine = false;
    }
    /// <summary>
    /// The tutorial windows are hidden even outside tutorial mode, so a normal game never shows
    /// them and keeps its standard interface as laid out in the scene.
    /// </summary>
    void Start()
    {
        welcomeUIGO.SetActive(false);
        MoveMotormansHeadUIGO.SetActive(false);
        MakeOpenDoorsUIGO.SetActive(false);
        SeePassengersCountUIGO.SetActive(false);
        MakeCloseDoorsUIGO.SetActive(false);
        ChangeSpeedUIGO.SetActive(false);
        BeConductorUIGO.SetActive(false);
        MoveConductorUIGO.SetActive(false);
        MoveConductorToDoorUIGO.SetActive(false);
        ClickDoorForNextWagonUIGO.SetActive(false);
        GoToCheckTicketsUIGO.SetActive(false);
        CheckTicketsUIGO.SetActive(false);
        BeMotormanAgainUIGO.SetActive(false);
        ArrivalAtStationUIGO.SetActive(false);
        MakeOpenDoorsAgainUIGO.SetActive(false);
        MissionPassedUIGO.SetActive(false);
        WellDoneUIGO.SetActive(false);
        // Only here does the tutorial begin; without the flag nothing else in this class runs on
        // its own.
        if (GameController.Instance.tutorial)
        {
            //интерфейс выключается
            timeUIGO.SetActive(false);
            progressBarUIGO.SetActive(false);
            changeCameraUIGO.SetActive(false);
            speedometrUIGO.SetActive(false);
            controllerBtnUIGO.SetActive(false);
            motormanBtnUIGO.SetActive(false);
            passangersUIGO.SetActive(false);
            openDrsBtnUIGO.SetActive(false);
            closeDrsBtnUIGO.SetActive(false);
            realtimeCameraBtnUIGO.SetActive(false);
            lightsBtnUIGO.SetActive(false);
            hornBtnUIGO.SetActive(false);
            speedSliderUIGO.SetActive(false);
            ticketDisplayUIGO.SetActive(false);
            konduktorControlsUIGO.SetActive(false);

            // First link of the chain; each step starts the next one itself.
            StartCoroutine(WelcomeToTutorial());
        }
    }
    /// <summary>
    /// Counts down only while needUserTimer is armed and the left button is held, then raises
    /// userActionFlag once and disarms itself.
    /// </summary>
    private void FixedUpdate()
    {
        if (needUserTimer)
        {
            // In FixedUpdate Time.deltaTime returns the fixed step, so with a fixed step of 0.02 s
            // the default 2 seconds takes 100 steps with the button held.
            if (Input.GetMouseButton(0))
            {
                userTimer -= Time.deltaTime;
            }
            // Checked on every armed step, so a timer loaded at 0 or below ends the step on the
            // first tick.
            if (userTimer <= 0)
            {
                userActionFlag = true;
                needUserTimer = false;
            }
        }
    }
    /// <summary>
    /// Waits for the player to dismiss the greeting; nothing here raises the flag, so the window
    /// must be closed by whatever sets userActionFlag.
    /// </summary>
    public IEnumerator WelcomeToTutorial()
    {
        userActionFlag = false;
        Debug.LogError("WelcomeToTutorial");
        welcomeUIGO.SetActive(true);
        // Polls once per frame; the same wait pattern is used by every step.
        while (userActionFlag == false)
        {
            yield return null;
        }
        welcomeUIGO.SetActive(false);
        userActionFlag = false;
        StartCoroutine(DoYouMoveMotormansHeadTutorial());
    }
    #endregion

    #region камера машиниста
    /// <summary>
    /// Look-around step: the player drags the driver's view until the hold timer runs out, while
    /// arrows sweep left, right, up and down as a hint.
    /// </summary>
    public IEnumerator DoYouMoveMotormansHeadTutorial()
    {
        userActionFlag = false;
        Debug.LogError("DoYouMoveMotormansHeadTutorial");
        GlobalSoundController.Instance.PlayTutorialStepSound();
        MoveMotormansHeadUIGO.SetActive(true);
        userTimer = userTimerMotormansHeadCount;
        // The arrow cycle is only started when the timer is not already armed, so a re-entry with
        // the timer still running does not launch a second chain of arrow links.
        if (needUserTimer == false)
        {
            MoveLeftArrow();
        }
        // Armed after userTimer is loaded above, so FixedUpdate never reads a stale or zero timer
        // and skips the step at once. The spent timer ends the step even when an arrow link has
        // cleared the flag it raised.
        needUserTimer = true;
        while (userActionFlag == false && needUserTimer)
        {
            yield return null;
        }
        // Each arrow link is started only from the previous one's completion, so cancelling all
        // four tween targets stops the endless cycle.
        LeanTween.cancel(arrounLeftMove);
        LeanTween.cancel(arrounDownMove);
        LeanTween.cancel(arrounRightMove);
        LeanTween.cancel(arrounUpMove);
        MoveMotormansHeadUIGO.SetActive(false);
        userActionFlag = false;
        StartCoroutine(DoYouMakeOpenDoorsTutorial());
    }

    /// <summary>
    /// One link of a four-link cycle, left, right, up, down and back to left, each leg lasting 1
    /// second, so one full lap takes 4 seconds.
    /// </summary>
    void MoveLeftArrow()
    {
        userActionFlag = false;

        // Places the arrow at x 100 before tweening it to -100, a 200-unit sweep to the left; the
        // others mirror this on their own axis.
        arrounLeftMove.transform.localPosition = new Vector3(100, 0, 0);
        // Hides the arrow shown by the previous link; on the first lap it is just hidden again.
        arrounDownMove.SetActive(false);
        arrounLeftMove.SetActive(true);
        LeanTween.moveLocalX(arrounLeftMove, -100, 1).setOnComplete(MoveRightArrow);
    }
    void MoveRightArrow()
    {
        userActionFlag = false;

        arrounRightMove.transform.localPosition = new Vector3(-100, 0, 0);
        arrounLeftMove.SetActive(false);
        arrounRightMove.SetActive(true);
        LeanTween.moveLocalX(arrounRightMove, 100, 1).setOnComplete(MoveUpArrow);
    }
    void MoveUpArrow()
    {
        userActionFlag = false;

        arrounUpMove.transform.localPosition = new Vector3(0, -100, 0);
        arrounRightMove.SetActive(false);
        arrounUpMove.SetActive(true);
        LeanTween.moveLocalY(arrounUpMove, 100, 1).setOnComplete(MoveDwonArrow);
    }
    void MoveDwonArrow()
    {
        userActionFlag = false;

        arrounDownMove.transform.localPosition = new Vector3(0, 100, 0);
        arrounUpMove.SetActive(false);
        arrounDownMove.SetActive(true);
        LeanTween.moveLocalY(arrounDownMove, -100, 1).setOnComplete(MoveLeftArrow);
    }
    #endregion

    #region двери открыть
    /// <summary>
    /// Teaches the open-doors button by showing it and pulsing it with a pointing hand until the
    /// action flag rises.
    /// </summary>
    public IEnumerator DoYouMakeOpenDoorsTutorial()
    {
        userActionFlag = false;
        Debug.LogError("DoYouMakeOpenDoorsTutorial");
        GlobalSoundController.Instance.PlayTutorialStepSound();
        MakeOpenDoorsUIGO.SetActive(true);
        openDrsBtnUIGO.SetActive(true);
        // Alpha swings between its current value and 0.25 over 1 second each way and repeats with
        // no end; the hand shrinks to half size the same way.
        LeanTween.alphaCanvas(OpenDoors, 0.25f, 1).setLoopPingPong();
        LeanTween.scale(HandDoors, new Vector3(0.5f, 0.5f), 1).setLoopPingPong();
        while (userActionFlag == false)
        {
            yield return null;
        }
        // Cancelling leaves both objects at whatever value the tween had reached, so alpha and
        // scale are put back explicitly.
        LeanTween.cancel(OpenDoors.gameObject);
        LeanTween.cancel(HandDoors);
        HandDoors.transform.localScale = Vector3.one;
        OpenDoors.alpha = 1;
        MakeOpenDoorsUIGO.SetActive(false);
        openDrsBtnUIGO.SetActive(false);
        userActionFlag = false;
        StartCoroutine(DoYouSeePassengersCountTutirial());
    }
    #endregion

    #region следим за пассажирами
    /// <summary>
    /// Shows the boarded-passenger counter and the camera-switch button, pulsing both until the
    /// player acts.
    /// </summary>
    public IEnumerator DoYouSeePassengersCountTutirial()
    {
        userActionFlag = false;
        Debug.LogError("DoYouSeePassengersCountTutirial");
        GlobalSoundController.Instance.PlayTutorialStepSound();
        SeePassengersCountUIGO.SetActive(true);
        // The passenger counter stays on after this step and is hidden only when the close-doors
        // step ends.
        passangersUIGO.SetActive(true);
        changeCameraUIGO.SetActive(true);
        // This pulse is given a loop count of 3 while the other two repeat forever; the alpha is
        // reset to 1 at the end either way.
        LeanTween.alphaCanvas(PassagerCounterInTrain, 0.25f, 1).setLoopPingPong(3);
        LeanTween.alphaCanvas(SwitchCamera, 0.25f, 1).setLoopPingPong();
        LeanTween.scale(handSwitchCamera, new Vector3(0.5f, 0.5f), 1).setLoopPingPong();
        while (userActionFlag == false)
        {
            yield return null;
        }
        LeanTween.cancel(PassagerCounterInTrain.gameObject);
        LeanTween.cancel(SwitchCamera.gameObject);
        LeanTween.cancel(handSwitchCamera);
        PassagerCounterInTrain.alpha = 1;
        SwitchCamera.alpha = 1;
        SeePassengersCountUIGO.SetActive(false);
        changeCameraUIGO.SetActive(false);
        userActionFlag = false;
        StartCoroutine(DoYouMakeCloseDoorsTutorial());
    }
    #endregion

    #region закрытие дверей
    /// <summary>
    /// Teaches closing the doors, then seats one tutorial passenger per tutorial seat before moving
    /// on to the speed step.
    /// </summary>
    public IEnumerator DoYouMakeCloseDoorsTutorial()
    {
        userActionFlag = false;
        Debug.LogError("DoYouMakeCloseDoorsTutorial");
        GlobalSoundController.Instance.PlayTutorialStepSound();
        MakeCloseDoorsUIGO.SetActive(true);
        closeDrsBtnUIGO.SetActive(true);
        LeanTween.scale(handCloseDoor, new Vector3(0.5f, 0.5f), 1).setLoopPingPong();
        LeanTween.alphaCanvas(CloseDoors, 0.25f, 1).setLoopPingPong();
        while (userActionFlag == false)
        {
            yield return null;
        }
        LeanTween.cancel(handCloseDoor);
        LeanTween.cancel(CloseDoors.gameObject);
        CloseDoors.alpha = 1;
        handCloseDoor.transform.localScale = Vector3.one;
        passangersUIGO.SetActive(false);
        MakeCloseDoorsUIGO.SetActive(false);
        closeDrsBtnUIGO.SetActive(false);
        // Sized to the seat list; with no seats the array is empty and the later ticket-arrow loop
        // does nothing.
        tutorialPassangersPC = new PassangerController[TrainController.Instance.passangerSeetsForTutorial.Length];
        for (i = 0; i < TrainController.Instance.passangerSeetsForTutorial.Length; i++)
        {
            // The int overload of Random.Range excludes its upper bound, so the index runs from 0
            // to Count - 1; the prefab list needs at least one entry. Each passenger is spawned at
            // its seat's position and rotation and parented to the seat.
            tutorialPassangersPC[i] = Instantiate(GlobalValues.Instance._prefabsPassageres[Random.Range(0, GlobalValues.Instance._prefabsPassageres.Count)], TrainController.Instance.passangerSeetsForTutorial[i].gameObject.transform.position, TrainController.Instance.passangerSeetsForTutorial[i].gameObject.transform.rotation, TrainController.Instance.passangerSeetsForTutorial[i].gameObject.transform).gameObject.GetComponent<PassangerController>();
            tutorialPassangersPC[i].currentSitPoint = TrainController.Instance.passangerSeetsForTutorial[i].gameObject.transform;
            // Seat point and tutorialSit state are set right after spawning, before the next step
            // starts.
            tutorialPassangersPC[i].state = PassangerController.PassangerState.tutorialSit;
        }
        userActionFlag = false;
        StartCoroutine(DoYouChangeSpeedTutorial());
    }
    #endregion

    #region увеличение скорости
    /// <summary>
    /// Shows only the speed slider and waits until the action flag rises or TrainController reports
    /// its slider tutorial flag.
    /// </summary>
    public IEnumerator DoYouChangeSpeedTutorial()
    {
        userActionFlag = false;
        Debug.LogError("DoYouChangeSpeedTutorial " + userActionFlag);
        GlobalSoundController.Instance.PlayTutorialStepSound();

        // Cleared again at the arrival step.
        doNotShowProgressOnMotormansPanel = true;
        ChangeSpeedUIGO.SetActive(true);
        controllerBtnUIGO.SetActive(false);
        realtimeCameraBtnUIGO.SetActive(false);
        lightsBtnUIGO.SetActive(false);
        hornBtnUIGO.SetActive(false);
        speedSliderUIGO.SetActive(true);
        // Stays true through the conductor steps and is set back to false when the arrival step
        // starts.
        TrainController.Instance.needUserTeleport = true;
        UpArrowSpeed();
        // Full throttle also ends the step when the arrow's restart has cleared the flag it raised.
        while (userActionFlag == false && !TrainController.Instance.sliderTutorialFlag)
        {
            yield return null;
        }
        LeanTween.cancel(ArrowUpSpeed);
        ChangeSpeedUIGO.SetActive(false);
        speedSliderUIGO.SetActive(false);
        userActionFlag = false;
        StartCoroutine(DoYouBeConductorTitorial());
    }
    /// <summary>
    /// Endless hint loop: the arrow rises to local y 70 over 3 seconds, snaps back to y -210 and
    /// starts again, so each lap covers 280 units.
    /// </summary>
    void UpArrowSpeed()
    {
        userActionFlag = false;

        LeanTween.moveLocalY(ArrowUpSpeed, 70, 3).setOnComplete((object obj) =>
        {
            // Keeps the current x, but also sets local z to 1 on every lap.
            ArrowUpSpeed.transform.localPosition = new Vector3(ArrowUpSpeed.transform.localPosition.x, -210, 1);
            UpArrowSpeed();
        });
    }
    #endregion

    #region ожидание конца пути
    #region превращение в кондуктора
    /// <summary>
    /// Shows the conductor button and pulses it with a hand on a 2-second swing until the player
    /// switches to the conductor.
    /// </summary>
    public IEnumerator DoYouBeConductorTitorial()
    {
        userActionFlag = false;
        Debug.LogError("DoYouBeConductorTitorial");
        GlobalSoundController.Instance.PlayTutorialStepSound();
        BeConductorUIGO.SetActive(true);
        controllerBtnUIGO.SetActive(true);
        LeanTween.alphaCanvas(GoConduktoBtn, 0.25f, 2).setLoopPingPong();
        LeanTween.scale(HandGoKonduckor, new Vector3(0.5f, 0.5f), 2).setLoopPingPong();
        // Called once as the step starts, before the wait begins.
        UIManager.instance.CheckTicket();
        while (userActionFlag == false)
        {
            yield return null;
        }
        LeanTween.cancel(GoConduktoBtn.gameObject);
        LeanTween.cancel(HandGoKonduckor);
        GoConduktoBtn.alpha = 1;
        HandGoKonduckor.transform.localScale = Vector3.one;
        BeConductorUIGO.SetActive(false);
        userActionFlag = false;
        StartCoroutine(DoYouMoveConductorTutorial());
    }
    #endregion

    #region движение кондуктора
    /// <summary>
    /// Shows the conductor's movement controls and a single pass of direction arrows, and keeps
    /// door clicks blocked while the player learns to walk.
    /// </summary>
    public IEnumerator DoYouMoveConductorTutorial()
    {
        userActionFlag = false;
        Debug.LogError("DoYouMoveConductorTutorial");
        GlobalSoundController.Instance.PlayTutorialStepSound();
        MoveConductorUIGO.SetActive(true);
        konduktorControlsUIGO.SetActive(true);
        // Stays set through the walk to the door and is cleared only in the door-click step.
        dontClickDoor = true;
        // Unlike the driver's arrows, this cycle runs once, left, right, up and down, and then
        // stops.
        CondMoveLeftArrow();
        LeanTween.alphaCanvas(moveBtns, 0.25f, 2).setLoopPingPong();
        while (userActionFlag == false)
        {
            yield return null;
        }
        LeanTween.cancel(CondarrounLeftMove);
        LeanTween.cancel(CondarrounDownMove);
        LeanTween.cancel(CondarrounRightMove);
        LeanTween.cancel(CondarrounUpMove);
        // Cancelling the four arrow targets as well covers the case where the single pass is still
        // running when the player acts.
        LeanTween.cancel(moveBtns.gameObject);
        moveBtns.alpha = 1;
        MoveConductorUIGO.SetActive(false);
        userActionFlag = false;
        StartCoroutine(DoYouMoveConductorToDoorTutorial());
    }
    /// <summary>
    /// Same motion as the driver's arrow links, 200 units per 1-second leg, on the conductor's own
    /// arrow set.
    /// </summary>
    void CondMoveLeftArrow()
    {
        userActionFlag = false;

        CondarrounLeftMove.transform.localPosition = new Vector3(100, 0, 0);
        CondarrounDownMove.SetActive(false);
        CondarrounLeftMove.SetActive(true);
        LeanTween.moveLocalX(CondarrounLeftMove, -100, 1).setOnComplete(CondMoveRightArrow);
    }
    void CondMoveRightArrow()
    {
        userActionFlag = false;

        CondarrounRightMove.transform.localPosition = new Vector3(-100, 0, 0);
        CondarrounLeftMove.SetActive(false);
        CondarrounRightMove.SetActive(true);
        LeanTween.moveLocalX(CondarrounRightMove, 100, 1).setOnComplete(CondMoveUpArrow);
    }
    void CondMoveUpArrow()
    {
        userActionFlag = false;

        CondarrounUpMove.transform.localPosition = new Vector3(0, -100, 0);
        CondarrounRightMove.SetActive(false);
        CondarrounUpMove.SetActive(true);
        LeanTween.moveLocalY(CondarrounUpMove, 100, 1).setOnComplete(CondMoveDwonArrow);
    }
    void CondMoveDwonArrow()
    {
        userActionFlag = false;

        CondarrounDownMove.transform.localPosition = new Vector3(0, 100, 0);
        CondarrounUpMove.SetActive(false);
        CondarrounDownMove.SetActive(true);
        // Last link: hides the down arrow instead of starting the cycle again.
        LeanTween.moveLocalY(CondarrounDownMove, -100, 1).setOnComplete((object obj) =>
        {
            CondarrounDownMove.SetActive(false);
        });
    }
    #endregion

    #region переход на другой вагон
    /// <summary>
    /// Shows the in-world arrow on TrainController toward the door and waits for the player to
    /// reach it.
    /// </summary>
    public IEnumerator DoYouMoveConductorToDoorTutorial()
    {
        userActionFlag = false;
        Debug.LogError("DoYouMoveConductorToDoorTutorial");
        GlobalSoundController.Instance.PlayTutorialStepSound();
        TrainController.Instance.tutorArrow.SetActive(true);
        MoveConductorToDoorUIGO.SetActive(true);
        while (userActionFlag == false)
        {
            yield return null;
        }
        TrainController.Instance.tutorArrow.SetActive(false);
        MoveConductorToDoorUIGO.SetActive(false);
        userActionFlag = false;
        StartCoroutine(DoYouClickDoorForNextWagonTutorial());
    }

    #region Клик на следующий вагон
    /// <summary>
    /// Stops the conductor and hides the movement controls so the only thing left to do is click
    /// the door to the next wagon.
    /// </summary>
    public IEnumerator DoYouClickDoorForNextWagonTutorial()
    {
        userActionFlag = false;
        Debug.LogError("DoYouClickDoorForNextWagonTutorial");
        GlobalSoundController.Instance.PlayTutorialStepSound();
        konduktorControlsUIGO.SetActive(false);
        Konductor_Controller.Instance.StopMove();
        // The one step in which door clicks are allowed.
        dontClickDoor = false;
        ClickDoorForNextWagonUIGO.SetActive(true);
        while (userActionFlag == false)
        {
            yield return null;
        }
        ClickDoorForNextWagonUIGO.SetActive(false);
        userActionFlag = false;
        StartCoroutine(DoYouGoToCheckTicketsTutorial());
    }
    #endregion

    #region Клик на безбилетника
    /// <summary>
    /// Brings the movement controls back and shows the ticket arrow while the conductor walks to
    /// the fare dodger, with both ticket checks and door clicks blocked.
    /// </summary>
    public IEnumerator DoYouGoToCheckTicketsTutorial()
    {
        userActionFlag = false;
        Debug.LogError("DoYouGoToCheckTicketsTutorial");
        GlobalSoundController.Instance.PlayTutorialStepSound();
        GoToCheckTicketsUIGO.SetActive(true);
        konduktorControlsUIGO.SetActive(true);
        dontCheckTickets = true;
        dontClickDoor = true;		
		TrainController.Instance.tutorArrowTicket.SetActive(true);
		
		while (userActionFlag == false)
        {
            yield return null;
        }
		
		// Ticket checks are unblocked on leaving, but dontClickDoor is left true.
		TrainController.Instance.tutorArrowTicket.SetActive(false);
		GoToCheckTicketsUIGO.SetActive(false);
		konduktorControlsUIGO.SetActive(false);
		dontCheckTickets = false;
		userActionFlag = false;
		StartCoroutine(DoYouCheckTicketsTutorial());
    }
    #endregion

    #region Проверка безбилетника
    /// <summary>
    /// Points at every spawned tutorial passenger, shows the ticket tally and halts the conductor
    /// until the player has checked tickets.
    /// </summary>
    public IEnumerator DoYouCheckTicketsTutorial()
    {
        userActionFlag = false;
        Debug.LogError("DoYouCheckTicketsTutorial");
        // Uses the array built at the end of the close-doors step; these arrows are not switched
        // off again in this class.
        for (i = 0; i < tutorialPassangersPC.Length; i++)
        {
            tutorialPassangersPC[i].tutorArrow.SetActive(true);
        }
		GlobalSoundController.Instance.PlayTutorialStepSound();
		CheckTicketsUIGO.SetActive(true);
		// The ticket tally stays visible after this step ends.
		ticketDisplayUIGO.SetActive(true);
		UIManager.instance.NeedUpdateTextsOfTickets();
		Konductor_Controller.Instance.StopMove();
		dontCheckTickets = false;
		while (userActionFlag == false)
		{
			yield return null;
		}


		CheckTicketsUIGO.SetActive(false);
		userActionFlag = false;
		StartCoroutine(DoYouBeMotormanAgainTutorial());
	}
    #endregion

    #endregion

    #region переход в кабину
    /// <summary>
    /// Teaches returning to the driver's cab, then saves the train's speed and slider value into
    /// TrainController's temporary fields and calls FailTeleport.
    /// </summary>
    public IEnumerator DoYouBeMotormanAgainTutorial()
    {
        userActionFlag = false;
        Debug.LogError("DoYouBeMotormanAgainTutorial");
        GlobalSoundController.Instance.PlayTutorialStepSound();
        LeanTween.alphaCanvas(GoCabinr, 0.25f, 2).setLoopPingPong();
        LeanTween.scale(ArrowGoCabine, new Vector3(0.5f, 0.5f), 2).setLoopPingPong();
        BeMotormanAgainUIGO.SetActive(true);
        motormanBtnUIGO.SetActive(true);
        while (userActionFlag == false)
        {
            yield return null;
        }
        LeanTween.cancel(ArrowGoCabine);
        LeanTween.cancel(GoCabinr.gameObject);
        GoCabinr.alpha = 1;
        ArrowGoCabine.transform.localScale = Vector3.one;

        BeMotormanAgainUIGO.SetActive(false);
        // Both values are captured before FailTeleport runs.
        TrainController.Instance.speedValueTemp = TrainController.Instance.speed;
        TrainController.Instance.sliderValueTemp = GlobalValues.Instance.slider.value;
        TrainController.Instance.FailTeleport();
        userActionFlag = false;
        StartCoroutine(DoYouArrivalAtStationTutorial());
    }
    #endregion
    #region остановка у станции
    /// <summary>
    /// Timed arrival: shows the progress bar, clock and speed slider with pulsing hints, and ends
    /// either on success through userActionFlag or on failure through userFailFlag.
    /// </summary>
    public IEnumerator DoYouArrivalAtStationTutorial()
    {
        userActionFlag = false;
        Debug.LogError("DoYouArrivalAtStationTutorial");
        GlobalSoundController.Instance.PlayTutorialStepSound();
        // Restores the normal driving view: conductor button off, progress and time on, and
        // teleport and progress suppression switched off.
        controllerBtnUIGO.SetActive(false);
        progressBarUIGO.SetActive(true);
        timeUIGO.SetActive(true);
        TrainController.Instance.needUserTeleport = false;
        doNotShowProgressOnMotormansPanel = false;
        ArrivalAtStationUIGO.SetActive(true);
        speedSliderUIGO.SetActive(true);
        LeanTween.scale(ArrowGoTime, new Vector3(0.5f, 0.5f), 2).setLoopPingPong();
        LeanTween.scale(ArrowGoSpeed, new Vector3(0.5f, 0.5f), 2).setLoopPingPong();
        // Either flag ends the wait; userFailFlag is not cleared here, so the branch below can
        // still read it.
        while ((userActionFlag == false) && (userFailFlag == false))
        {
            yield return null;
        }
        ArrivalAtStationUIGO.SetActive(false);
        timeUIGO.SetActive(false);
        speedSliderUIGO.SetActive(false);
        progressBarUIGO.SetActive(false);
        LeanTween.cancel(ArrowGoTime);
        LeanTween.cancel(ArrowGoSpeed);
        ArrowGoTime.transform.localScale = Vector3.one;
        ArrowGoSpeed.transform.localScale = Vector3.one;

        // Success goes to the second door-opening step; failure fades out and replays this same
        // step through TryAgain.
        if (userFailFlag == false)
        {
            userActionFlag = false;
            StartCoroutine(DoYouMakeOpenDoorsAgainTutorial());
        }
        else
        {
            userActionFlag = false;
            TryAgain();
        }
    }
    #endregion
    #endregion


    #region открытие дверей еще раз
    /// <summary>
    /// Repeats the door-opening hint with its own arrow, reusing the OpenDoors pulse from the first
    /// door step, then leads to WellDone.
    /// </summary>
    public IEnumerator DoYouMakeOpenDoorsAgainTutorial()
    {
        userActionFlag = false;
        Debug.LogError("DoYouMakeOpenDoorsAgainTutorial");
        GlobalSoundController.Instance.PlayTutorialStepSound();
        MakeOpenDoorsAgainUIGO.SetActive(true);
        // Pulses on a 2-second swing, while the door canvas uses 1 second as in the first door
        // step.
        LeanTween.scale(ArrowOpenDoors, new Vector3(0.5f, 0.5f), 2).setLoopPingPong();
        LeanTween.alphaCanvas(OpenDoors, 0.25f, 1).setLoopPingPong();
        while (userActionFlag == false)
        {
            yield return null;
        }
        LeanTween.cancel(ArrowOpenDoors);
        LeanTween.cancel(OpenDoors.gameObject);
        ArrowOpenDoors.transform.localScale = Vector3.one;
        OpenDoors.alpha = 1;
        MakeOpenDoorsAgainUIGO.SetActive(false);
        userActionFlag = false;
        StartCoroutine(WellDone());
    }
    #endregion

    #region поздравления с окончанием туториала
    /// <summary>
    /// Final step: shows the closing window and stores "endTutor" as 1 through PlayerPrefsHelper;
    /// nothing is chained after it.
    /// </summary>
    public IEnumerator WellDone()
    {
        userActionFlag = false;
        Debug.LogError("WellDone");
        GlobalSoundController.Instance.PlayTutorialStepSound();
        WellDoneUIGO.SetActive(true);
        PlayerPrefsHelper.SetInt("endTutor", 1);
        // A single frame yield; the window is left on screen.
        yield return null;
    }
    #endregion
    #region конец пророгского этапа
    //конец этапа - попытаться еще раз
    public void TryAgain()
    {
        // Failure path of the arrival step: fades the overlay in over 2 seconds, teleports the
        // train while the screen is covered, restarts the arrival step and fades the overlay back
        // out.
        userActionFlag = false;
        Debug.LogError("TryAgain");
        GlobalValues.Instance.alphaGp.gameObject.SetActive(true);
        // The overlay object is switched on first so the fade is visible.
        LeanTween.alphaCanvas(GlobalValues.Instance.alphaGp, 1, 2).setOnComplete((object x) =>
        {
            TrainController.Instance.FailTeleport();
            // Must be cleared before the step restarts: StartCoroutine runs the step up to its
            // first yield at once, and with the flag still true its loop would exit straight back
            // into TryAgain.
            userFailFlag = false;
            StartCoroutine(DoYouArrivalAtStationTutorial());
            // The restarted step is already showing its interface while the overlay fades out over
            // 2 seconds.
            LeanTween.alphaCanvas(GlobalValues.Instance.alphaGp, 0, 2).setOnComplete((object z) =>
            {
                // Once fully transparent the overlay is switched off again so it no longer covers
                // the screen.
                LeanTween.cancel(GlobalValues.Instance.alphaGp.gameObject);
                GlobalValues.Instance.alphaGp.gameObject.SetActive(false);
            });
        });
    }

    //конец миссии
    public void MissionPassedAlpha()
    {
        // Fades MissionPassedUIGO in over 3 seconds and out over 3 seconds, then hides it and runs
        // WellDone; the object needs a CanvasGroup component for the fades.
        userActionFlag = false;      
        MissionPassedUIGO.SetActive(true);
        LeanTween.alphaCanvas(MissionPassedUIGO.GetComponent<CanvasGroup>(), 1, 3).setOnComplete((object x) =>
        {
            LeanTween.alphaCanvas(MissionPassedUIGO.GetComponent<CanvasGroup>(), 0, 3).setOnComplete((object y) =>
            {
                MissionPassedUIGO.SetActive(false);
                // Ends on the same WellDone step as the normal path, so "endTutor" is stored here
                // as well.
                StartCoroutine(WellDone());
			});

        });
    }
    #endregion
}
