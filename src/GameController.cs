/*
 * Runs one play session of the train game. Awake sizes and builds the route string (random or the
 * fixed tutorial one), spawns the selected train prefab and builds a smoothing curve. Once
 * TrainController reports the way is ready, FixedUpdate builds a schedule of target times,
 * advances a clock counted in seconds, and scales two UI bars each step: the player's real
 * progress and the progress the schedule expects. The player bar is coloured by the gap between
 * the two bars. The schedule in myTargetTimes, targetTimeIndex and itsStation are the shared state
 * that ties CreateTargetTimes to the per-step display.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene-level controller reached through the static Instance, which Awake assigns, so other
/// scripts must not read it before this Awake has run.
/// </summary>
public class GameController : MonoBehaviour
{
    //Синглтон
    public static GameController Instance;

    [Header("********************************************************************************************************")]
    [Header("данные для рандомной генерации")]
    [Header("активировать рандомную генерацию?")]
    public bool enableRandom;
    [Header("количество станций в рандомном пути")]
    public int stationsCountForRandom;
    [Header("среднее количество кусков пути между соседними станциями")]
    public int wayPartsBetweenStationsCountForRandom;
    [Header("тут пишем имена станций")]
    public string[] stationsForRandomStrings;
    [Header("тут пишем имена остальных кусков пути")]
    public string[] wayPartsForRandomStrings;

    [Header("********************************************************************************************************")]
    [Header("количество видимых кусков пути до и после игрока")]
    public int visibleArea = 2;

    [Header("булева галка для изменения параметров игры")]
    public bool debug;

    [Header("Если стоит эта галка - то мы в обучалке")]
    public bool tutorial;

    public int debugPassangersCount = 10;

    [Header("булева галка для запуска проверки на сход с рельс")]
    public bool crushCheckEnable;

    [Header("Количество зайцев на станции")]
    public int zayatcCount = 5;

    [Header("строка маршрута")]
    public List <string> route;

    [Header("время ожидания на каждой станции")]
    public float waitingTime = 40;

    [Header("средняя скорость поезда (в % от максимальной для поезда)")]
    public float averageSpeedShare = 80;

    [Header("округляем таргеттайм по ... секунд")]
    public float targetTimeRound = 5;

    [Header("разница между прогрессами для изменения цвета в %")]
    public float customDifferenceBetweenProgress = 5;

    [Header("какой путь генерируем?")]
    public int currentRouteIndex;

    [Header("область возможной остановки на станции (в метрах)")]
    public float stopRange = 60;

    //**********************************************************
    [Header("Номер загружаемого поезда")]
    public int IDTrain;
    private string googlrHiTch = "ACHIEVEMENT_ID_PLACEHOLDER_1";
    private string googleSteam = "ACHIEVEMENT_ID_PLACEHOLDER_2";


    [Header("видно для отладки")]
    public bool itsStation;
    /// <summary>
    /// Index of the next deadline in myTargetTimes; even values are departures from a station, odd
    /// values are arrivals at the next one.
    /// </summary>
    public int targetTimeIndex;
    /// <summary>
    /// Fraction from 0 to 1 of the current scheduled interval that has elapsed; it drives the
    /// need-progress bar through mySmoothCurve.
    /// </summary>
    public float grayLineLerp;
    public float nowDifferenceBetweenProgress;

    /// <summary>
    /// Both scales are fractions of the route length that are written into the x scale of the UI
    /// bars.
    /// </summary>
    public float playerProgressScale;
    public float needProgressScale;

    public GameObject spawnedCurrentTrain;

    public float myStartTime;
    public float myNowTime;

    /// <summary>
    /// Holds two entries per stretch between stations: departure, then arrival. With 3 stations it
    /// holds 4 times.
    /// </summary>
    public float[] myTargetTimes;
    public float myTutorialTargetTime;

    /// <summary>
    /// These counters are read here only by PlushkiIzMiniIgry.
    /// </summary>
    public int greenStops;
    public int redStops;
    public int differenceForPlushki;
    /// <summary>
    /// Loop counters shared by the route loops in Awake and by CreateTargetTimes.
    /// </summary>
    private int i;
    private int j;
    public AnimationCurve mySmoothCurve;
    public Keyframe[] curvePoints;

    public bool timerOn;
	// Используем это для открытия и сохранения кол-ва путей и станций.
	private int wayCount;
	/// <summary>
	/// Read in Awake and added to the random-route sizes.
	/// </summary>
	private int stationCount;

    /// <summary>
    /// Places this object at the negation of the first wagon's local position, so a wagon at local
    /// (0, 0, 250) sends this object to (0, 0, -250).
    /// </summary>
    public void MovePlayerToZeroPoint()
    {
        Vector3 wagonPosition = TrainController.Instance.wagons[0].transform.localPosition;
        transform.position = -wagonPosition;
    }

    void Awake()
    {
		// Saved counters grow the random route: once more than 4 way parts are saved, they reset
		// and one more station is saved, up to a saved station count of 4.
		wayCount = PlayerPrefsHelper.GetInt("wayCount", 0);
		stationCount = PlayerPrefsHelper.GetInt ("stationCount", 0);
		// Example: saved wayCount 5 and stationCount 1 become 0 and 2. This adds no way parts and
		// 2 stations to the inspector values.
		if (wayCount>4 && stationCount < 4) {
			wayCount = 0;
			PlayerPrefsHelper.SetInt ("wayCount", wayCount);
			stationCount++;
			PlayerPrefsHelper.SetInt ("stationCount", stationCount);
		}
		// This clamp only limits the local value; the saved wayCount is not rewritten here.
		if (wayCount > 5) {
			wayCount = 5;

		}
        wayPartsBetweenStationsCountForRandom += wayCount; 
        stationsCountForRandom +=  stationCount;


        Instance = this;
        if (!debug)
        {
            // In debug mode the inspector's tutorial checkbox is kept; otherwise the menu's choice
            // wins.
            tutorial = CoreGame.tutorial;
        }
        // The selected train index is replaced by 0 further down when in the tutorial.
        IDTrain = CoreGame.SelectTrains;
        // A run starts with no fines; set on the field, so the lifetime "AllFines" is not counted.
        CoreGame.fines = 0;

        // Start time is in seconds. Random.Range(9, 14) gives a whole minute from 9 to 13 and
        // Random.Range(0, 3) adds 0, 20 or 40 seconds, so the clock starts between 09:00 and
        // 13:40.
        myStartTime = Random.Range(9, 14) * 60 + Random.Range(0, 3) * 20;
        myNowTime = myStartTime;

        if (!debug)
        {
            // Fog is switched on only outside debug, but its end distance is set in both cases.
            RenderSettings.fog = true;
        }

        RenderSettings.fogEndDistance = 500;

        //преобразуем численные настройки из процентов в соответствующие коэффициенты
        averageSpeedShare /= 100;
        // With the defaults, 80 became 0.8 on the line above and 5 becomes 0.05, the largest bar
        // gap still shown green.
        customDifferenceBetweenProgress /= 100;
        


        // генерация случайного пути
        if (enableRandom && stationsCountForRandom >= 2 && !tutorial)
        {
            // The whole random route is one string appended to route. It is built by concatenating
            // station and way-part names, starting with the first station name.
            route.Add("");
            route[route.Count - 1] += stationsForRandomStrings[0];
            //если станции две, то генерация путей между станциями просто исключается из отрисовки
            if (stationsCountForRandom > 2)
            {
                // Runs once per intermediate station. With 4 stations it produces: station 0,
                // stretch, station 1, stretch, station 1, stretch, station 2.
                for (i = 0; i < stationsCountForRandom - 2; i++)
                {
                    // The bound is evaluated on every check, so a fresh offset in [-n/2, n/2] is
                    // drawn each pass. The stretch ends at the first check where j reaches n plus
                    // that draw; with n = 4 the offset is -2 to 2.
                    for (j = 0; j < wayPartsBetweenStationsCountForRandom + Random.Range(-wayPartsBetweenStationsCountForRandom / 2, wayPartsBetweenStationsCountForRandom / 2 + 1); j++)
                    {
                        // Each way part is picked uniformly from wayPartsForRandomStrings, repeats
                        // allowed.
                        route[route.Count - 1] += wayPartsForRandomStrings[Random.Range(0, wayPartsForRandomStrings.Length)];
                    }

                    // Every intermediate station uses the second name in the station list.
                    route[route.Count - 1] += stationsForRandomStrings[1];

                    // After the last intermediate station a second random stretch leads to the
                    // last station, so one stretch lies between each two stations.
                    for (j = 0; i == stationsCountForRandom - 3 && j < wayPartsBetweenStationsCountForRandom + Random.Range(-wayPartsBetweenStationsCountForRandom / 2, wayPartsBetweenStationsCountForRandom / 2 + 1); j++)
                    {
                        route[route.Count - 1] += wayPartsForRandomStrings[Random.Range(0, wayPartsForRandomStrings.Length)];
                    }
                }
            }
            else
            {
                // With exactly two stations, only this single stretch separates the first and last
                // station.
                for (j = 0; j < wayPartsBetweenStationsCountForRandom + Random.Range(-wayPartsBetweenStationsCountForRandom / 2, wayPartsBetweenStationsCountForRandom / 2 + 1); j++)
                {
                    route[route.Count - 1] += wayPartsForRandomStrings[Random.Range(0, wayPartsForRandomStrings.Length)];
                }
            }

            // The third entry of stationsForRandomStrings always closes the route, so the list
            // needs at least three names.
            route[route.Count - 1] += stationsForRandomStrings[2];

            // Selects the route just appended as the one to generate.
            currentRouteIndex = route.Count - 1;
        }
        else if (tutorial)
        {
            route.Add("");
            // The tutorial ignores enableRandom and always uses this fixed route string.
            route[route.Count - 1] += "1aAaAbBaAaAbBaAaAbBa1c";

            currentRouteIndex = route.Count - 1;

            // The tutorial always drives train 0, overriding the menu selection read above.
            IDTrain = 0;
        }


        // The prefab path is built from the index, for example "NewEngine/Trains/Train3".
        spawnedCurrentTrain = Instantiate(Resources.Load("NewEngine/Trains/Train" + IDTrain.ToString()), Vector3.zero, Quaternion.identity) as GameObject;

        // A prefab saved inactive is switched on here so its scripts start running.
        if(!spawnedCurrentTrain.activeSelf)
        {
            spawnedCurrentTrain.SetActive(true);
        }

        if (tutorial)
        {
            // These tutorial teleport indices are written through TrainController.Instance, so
            // this runs only after the train is spawned and activated.
            TrainController.Instance.teleportFromWayPartIndex = 6;
            TrainController.Instance.teleportToWayPartIndex = 3;
            TrainController.Instance.manualTeleportToWayPartIndex = 8;
        }

        //костыль, чтобы курва заработала
        mySmoothCurve = null;
        // Keys at (0,0) and (1,1) with zero tangents give an ease-in-out S curve: Evaluate(0.5) is
        // 0.5, and both ends are flat.
        curvePoints = new Keyframe[2];
        curvePoints[0] = new Keyframe(0f, 0f);
        curvePoints[0].inTangent = 0f;
        curvePoints[0].outTangent = 0f;
        curvePoints[1] = new Keyframe(1f, 1f);
        curvePoints[1].inTangent = 0f;
        curvePoints[1].outTangent = 0f;
        mySmoothCurve = new AnimationCurve(curvePoints);
    }


    void Start()
    {
        //слайдер по умолчанию "лежит" посередине
        GlobalValues.Instance.slider.value = 0;



        // The cheat panel is visible only in debug mode.
        if (debug)
        {
            GlobalValues.Instance.debugUI.SetActive(true);
        }
        else
        {
            GlobalValues.Instance.debugUI.SetActive(false);
        }



        // Outside the tutorial the clock stays stopped behind the start window; the tutorial shows
        // the controls and runs the clock at once.
        if (!tutorial)
        {
            GlobalValues.Instance.startWindowGO.SetActive(true);
            GlobalValues.Instance.ControlUIGO.SetActive(false);

            timerOn = false;
        }
        else
        {
            GlobalValues.Instance.startWindowGO.SetActive(false);
            GlobalValues.Instance.ControlUIGO.SetActive(true);
            timerOn = true;
        }
    }

    /// <summary>
    /// Rebuilds the start-window text from the route length, station count, scheduled trip time and
    /// reward. It needs myTargetTimes to be filled first.
    /// </summary>
    void StartInfo()
    {
        GlobalValues.Instance.startWindowText.text = Localizator.GetString("LengthWay") +  ": ";
        // Length runs from wayLength[0] to the second-to-last entry, truncated to whole metres.
        GlobalValues.Instance.startWindowText.text += ((int)(TrainController.Instance.wayLength[TrainController.Instance.wayLength.Count - 2] - TrainController.Instance.wayLength[0])).ToString();
        GlobalValues.Instance.startWindowText.text += " m";

        GlobalValues.Instance.startWindowText.text += "\n";
        GlobalValues.Instance.startWindowText.text += Localizator.GetString("CountStation") + ": ";
        GlobalValues.Instance.startWindowText.text += TrainController.Instance.stationParts.Count.ToString();

        GlobalValues.Instance.startWindowText.text += "\n";
        GlobalValues.Instance.startWindowText.text += Localizator.GetString("TimeWay") + ": ";
        // Trip time is the last arrival minus the start time, shown as mm:ss with zero padding;
        // 130 seconds shows as 02:10.
        GlobalValues.Instance.startWindowText.text += (((int)(myTargetTimes[myTargetTimes.Length - 1] - myStartTime) / 60) < 10 ? ("0" + ((int)(myTargetTimes[myTargetTimes.Length - 1] - myStartTime) / 60).ToString()) : (((int)(myTargetTimes[myTargetTimes.Length - 1] - myStartTime) / 60).ToString()));
        GlobalValues.Instance.startWindowText.text += ":";
        GlobalValues.Instance.startWindowText.text += (((int)(myTargetTimes[myTargetTimes.Length - 1] - myStartTime) % 60) < 10 ? ("0" + ((int)(myTargetTimes[myTargetTimes.Length - 1] - myStartTime) % 60).ToString()) : (((int)(myTargetTimes[myTargetTimes.Length - 1] - myStartTime) % 60).ToString()));

        GlobalValues.Instance.startWindowText.text += "\n";
        GlobalValues.Instance.startWindowText.text += Localizator.GetString("reward") + ": ";
        // The reward line shows ScoreController's maxSilver value.
        GlobalValues.Instance.startWindowText.text += ScoreController.Instance.maxSilver.ToString();
    }

    void FixedUpdate()
    {
        // Nothing, including the clock, updates until the route has been built.
        if (TrainController.Instance.wayReady)
		{
            // Called every step. Outside the tutorial it fills the schedule only once; in the
            // tutorial it recomputes each time.
            CreateTargetTimes();

            if(!tutorial)
            {
                // The start-window text is rebuilt every fixed step while the way is ready.
                StartInfo();
            }

            //ходовое время
            if (timerOn)
            {
                // Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so the clock
                // gains one game second per real second of physics time.
                myNowTime += Time.deltaTime;
            }

            //отображение хода времени
            GlobalValues.Instance.nowTimeText.text = ((int)myNowTime / 60) < 10 ? ("0" + ((int)myNowTime / 60).ToString()) : (((int)myNowTime / 60).ToString());
            GlobalValues.Instance.nowTimeText.text += ":";
            GlobalValues.Instance.nowTimeText.text += ((int)myNowTime % 60) < 10 ? ("0" + ((int)myNowTime % 60).ToString()) : (((int)myNowTime % 60).ToString());

            if (!tutorial)
            {
                // The schedule is followed only until the final arrival time has passed.
                if (myNowTime <= myTargetTimes[myTargetTimes.Length - 1])
                {
                    // When a deadline passes, the next one is shown and the phase flips between
                    // waiting at a station and travelling.
                    if (myNowTime >= myTargetTimes[targetTimeIndex])
                    {
                        targetTimeIndex++;

                        GlobalValues.Instance.targetTimeText.text = ((int)myTargetTimes[targetTimeIndex] / 60) < 10 ? ("0" + ((int)myTargetTimes[targetTimeIndex] / 60).ToString()) : (((int)myTargetTimes[targetTimeIndex] / 60).ToString());
                        GlobalValues.Instance.targetTimeText.text += ":";
                        GlobalValues.Instance.targetTimeText.text += ((int)myTargetTimes[targetTimeIndex] % 60) < 10 ? ("0" + ((int)myTargetTimes[targetTimeIndex] % 60).ToString()) : (((int)myTargetTimes[targetTimeIndex] % 60).ToString());

                        // Starting from itsStation true, passing the first departure sets
                        // travelling and shows the arrival icon. Passing that arrival sets waiting
                        // again and shows the departure icon.
                        if (itsStation)
                        {
                            itsStation = false;
                            GlobalValues.Instance.timeIconImg.sprite = GlobalValues.Instance.arrivIcon;
                        }
                        else
                        {
                            itsStation = true;
                            GlobalValues.Instance.timeIconImg.sprite = GlobalValues.Instance.deparIcon;
                        }


                    }

                    // Only travel intervals move the need bar; while waiting it stays at the
                    // station.
                    if (!itsStation)
                    {
                        if (targetTimeIndex == 0)
                        {
                            grayLineLerp = (myNowTime - myStartTime) / (myTargetTimes[targetTimeIndex] - myStartTime);
                        }
                        else
                        {
                            // Example: the departure at 600 s and arrival at 660 s, with the clock
                            // at 630 s, give (630 - 600) / 60 = 0.5.
                            grayLineLerp = (myNowTime - myTargetTimes[targetTimeIndex - 1]) / (myTargetTimes[targetTimeIndex] - myTargetTimes[targetTimeIndex - 1]);
                        }


                    }
                    else
                    {
                        grayLineLerp = 1;
                    }
                }
                else
                {
                    // After the last arrival time the need bar stays full and the phase stays at
                    // the station.
                    grayLineLerp = 1;
                    itsStation = true;
                }
            }
            else
            {
                // The tutorial measures one interval, from the start time to its single target
                // time.
                grayLineLerp = (myNowTime - myStartTime) / (myTutorialTargetTime - myStartTime);
            }

            //отображение прогресса игрока на пути
            if (TrainController.Instance.stationPosition.Count > 1 && TrainController.Instance.wagonsReady)
            {
				// Example: wayLength[0] = 100, end entry 1100 and travel 600 give 0.5.
				playerProgressScale = (TrainController.Instance.travel - TrainController.Instance.wayLength[0]) / (TrainController.Instance.wayLength[TrainController.Instance.wayLength.Count - 2] - TrainController.Instance.wayLength[0]);
			}
            else
            {
                playerProgressScale = 0;
            }
			// Only the upper end is clamped; a train behind wayLength[0] gives a negative scale.
			if (playerProgressScale > 1)
				playerProgressScale = 1;

			GlobalValues.Instance.playerProgressLine.localScale = new Vector3 (playerProgressScale, 1, 1);
            if (!tutorial)
            {
                //вычисление прогресса от 0 до 1 для GrayLine
                if (TrainController.Instance.stationPosition.Count > 1)
                {
                    //На ОСТАНОВКЕ высчитывается, от сколькихто до сколькихто станций
                    //начинает появляться сыр,
                    //затем до 1 (100%)
                    if (!itsStation)
                    {
                        // targetTimeIndex / 2 is the station just left. With index 3, the bar
                        // eases from station 1's share of the route to station 2's, following the
                        // S curve in time.
                        needProgressScale = Mathf.Lerp((TrainController.Instance.wayLength[targetTimeIndex / 2] - TrainController.Instance.wayLength[0]) / (TrainController.Instance.wayLength[TrainController.Instance.wayLength.Count - 2] - TrainController.Instance.wayLength[0]),
                            (TrainController.Instance.wayLength[targetTimeIndex / 2 + 1] - TrainController.Instance.wayLength[0]) / (TrainController.Instance.wayLength[TrainController.Instance.wayLength.Count - 2] - TrainController.Instance.wayLength[0]),
                            mySmoothCurve.Evaluate(grayLineLerp));
                    }


                    else if (myNowTime <= myTargetTimes[myTargetTimes.Length - 1])
                    {
                        // While waiting, the bar sits at the current station's share; index 2 maps
                        // to station 1.
                        needProgressScale = (TrainController.Instance.wayLength[targetTimeIndex / 2] - TrainController.Instance.wayLength[0]) / (TrainController.Instance.wayLength[TrainController.Instance.wayLength.Count - 2] - TrainController.Instance.wayLength[0]);
                    }

                    else
                    {
                        // Past the final arrival time the expected progress is the whole route.
                        needProgressScale = 1;
                    }
                }
                else
                {
                    needProgressScale = 0;
                }
            }
            else
            {
                //В обучении есть своя интерактивная система для сыра в движухе
                if (TutorialScript.Instance.needTutorialGrayLine)
                {
                                        // Uses only the second half of the S curve, rescaled to
                                        // 0..1, so the bar starts at full pace and eases into the
                                        // end. grayLineLerp 0 gives curve(0.5) = 0.5, which
                                        // becomes 0; grayLineLerp 1 becomes 1.
                                        needProgressScale = Mathf.Lerp((TrainController.Instance.manualTeleportToFloat - TrainController.Instance.wayLength[0]) / (TrainController.Instance.wayLength[TrainController.Instance.wayLength.Count - 2] - TrainController.Instance.wayLength[0]),
                    1,                    
                    (mySmoothCurve.Evaluate(0.5f + grayLineLerp / 2) - 0.5f) * 2);
                }
                else
                {
                    needProgressScale = 0;
                }
            }

			GlobalValues.Instance.needProgressLine.localScale = new Vector3 (needProgressScale, 1, 1);

            //смена цвета на линии прогресса
            nowDifferenceBetweenProgress = Mathf.Abs(needProgressScale - playerProgressScale);
            // With the 0.05 threshold: a gap up to 0.05 is green, up to 0.10 orange, and anything
            // larger red. A need of 0.40 against 0.33 gives 0.07, so orange.
            if (nowDifferenceBetweenProgress <= customDifferenceBetweenProgress)
            {
                GlobalValues.Instance.playerProgressLine.GetComponent<Image>().color = new Color32(145, 255, 0, 255);
            }
            else if (nowDifferenceBetweenProgress <= customDifferenceBetweenProgress * 2)
            {
                GlobalValues.Instance.playerProgressLine.GetComponent<Image>().color = new Color32(255, 145, 0, 255);
            }
            else
            {
                GlobalValues.Instance.playerProgressLine.GetComponent<Image>().color = new Color32(255, 75, 0, 255);
            }

            //смена цвета на ТАЙМЕРЕ когда ок.
            if (((targetTimeIndex + 1) / 2) > TrainController.Instance.currentTargetStationIndex)
            {
                // Integer division maps indices 1 and 2 to 1, and 3 and 4 to 2. The timer turns
                // red when that count exceeds TrainController's currentTargetStationIndex.
                GlobalValues.Instance.targetTimeText.color = new Color32(255, 75, 0, 255);

            }
            //тормозит я считаю
            else if (!TrainController.Instance.isDrsOpnLocalBool && itsStation && (targetTimeIndex != 0))
            {
                // Also red while in a waiting phase after the first departure deadline if the
                // doors flag is false.
                GlobalValues.Instance.targetTimeText.color = new Color32(255, 75, 0, 255);

            }
            //норм
            else
            {
                GlobalValues.Instance.targetTimeText.color = new Color32(255, 255, 255, 255);
            }
        }
    }


    //"эталонное" время прохода всей трассы
    void CreateTargetTimes()
    {
        // Builds the schedule from station spacing, the train's maxSpeed, averageSpeedShare and
        // waitingTime. Each travel time is rounded to a multiple of targetTimeRound.
        if (!tutorial)
        {
            // The empty-array check makes the non-tutorial schedule build only once, and only
            // after at least two stations exist.
            if (myTargetTimes.Length == 0 && TrainController.Instance.stationPosition.Count > 1)
            {
                // Two entries per stretch between consecutive stations.
                myTargetTimes = new float[(TrainController.Instance.stationPosition.Count - 1) * 2];

                for (i = 0; i < TrainController.Instance.stationPosition.Count - 1; i++)
                {
                    if (i == 0)
                    {
                        // Each departure waits waitingTime after the start, or after the previous
                        // arrival.
                        myTargetTimes[i * 2] = myStartTime + waitingTime;
                    }
                    else
                    {
                        myTargetTimes[i * 2] = myTargetTimes[i * 2 - 1] + waitingTime;
                    }

                    // Example: 1000 m, maxSpeed 25 and share 0.8 give 1000 / 20 = 50 s. Divided by
                    // 5 that is 10, rounded and multiplied back, so 50 s. With a start of 600 and
                    // a wait of 40, entries are 640, 690, then 730.
                    myTargetTimes[i * 2 + 1] = myTargetTimes[i * 2] + (Mathf.Round(((TrainController.Instance.wayLength[i + 1] - TrainController.Instance.wayLength[i]) / (TrainController.Instance.maxSpeed * averageSpeedShare)) / targetTimeRound) * targetTimeRound);
                }

                // The run begins waiting at the first station, with the first departure as the
                // next deadline.
                itsStation = true;
                targetTimeIndex = 0;

                // Scoring gets the first departure time and the final arrival time.
                ScoreController.Instance.departureNeedTimeInSeconds = myTargetTimes[0];
                ScoreController.Instance.arrivalsNeedTimeInSeconds = myTargetTimes[myTargetTimes.Length - 1];

                GlobalValues.Instance.targetTimeText.text = ((int)myTargetTimes[targetTimeIndex] / 60) < 10 ? ("0" + ((int)myTargetTimes[targetTimeIndex] / 60).ToString()) : (((int)myTargetTimes[targetTimeIndex] / 60).ToString());
                GlobalValues.Instance.targetTimeText.text += ":";
                GlobalValues.Instance.targetTimeText.text += ((int)myTargetTimes[targetTimeIndex] % 60) < 10 ? ("0" + ((int)myTargetTimes[targetTimeIndex] % 60).ToString()) : (((int)myTargetTimes[targetTimeIndex] % 60).ToString());


            }
        }
        else
        {
            // The tutorial target is the start time plus the rounded travel time from
            // manualTeleportToFloat to the last station's wayLength entry.
            myTutorialTargetTime = myStartTime + (Mathf.Round(((TrainController.Instance.wayLength[TrainController.Instance.stationPosition.Count - 1] - TrainController.Instance.manualTeleportToFloat) / (TrainController.Instance.maxSpeed * averageSpeedShare)) / targetTimeRound) * targetTimeRound);

            GlobalValues.Instance.targetTimeText.text = ((int)myTutorialTargetTime / 60) < 10 ? ("0" + ((int)myTutorialTargetTime / 60).ToString()) : (((int)myTutorialTargetTime / 60).ToString());
            GlobalValues.Instance.targetTimeText.text += ":";
            GlobalValues.Instance.targetTimeText.text += ((int)myTutorialTargetTime % 60) < 10 ? ("0" + ((int)myTutorialTargetTime % 60).ToString()) : (((int)myTutorialTargetTime % 60).ToString());

        }
    }

    /// <summary>
    /// Logs the balance of green over red stops as an error-level message, good or bad by sign; a
    /// balance of zero logs nothing.
    /// </summary>
    public void PlushkiIzMiniIgry()
    {
        differenceForPlushki = greenStops - redStops;

        if (differenceForPlushki < 0)
        {
            Debug.LogError("НЕОЧЕНЬ, на " + Mathf.Abs(differenceForPlushki).ToString() + " очков по шкале хреновости.");
        }
        else if (differenceForPlushki > 0)
        {
            Debug.LogError("ХОРОШО, на " + Mathf.Abs(differenceForPlushki).ToString() + " очков по шкале крутости.");
        }
    }

    /// <summary>
    /// Formats a seconds count as zero-padded mm:ss after truncating the fraction. 754.7 gives
    /// "12:34", 65 gives "01:05", and minutes are not capped, so 3700 gives "61:40".
    /// </summary>
    public string secToMinSec(float seconds)
    {
        string result;

        result = ((int)seconds / 60) < 10 ? ("0" + ((int)seconds / 60).ToString()) : (((int)seconds / 60).ToString());
        result += ":";
        result += ((int)seconds % 60) < 10 ? ("0" + ((int)seconds % 60).ToString()) : (((int)seconds % 60).ToString());

        return result;
    }



}
