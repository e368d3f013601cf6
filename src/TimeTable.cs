/*
 * Keeps two clocks. The minute clock myNowTime starts at a random time between 9:00 and 13:40 and
 * advances each physics step while the route is ready and the train is unfinished. It walks
 * targetTimeIndex through the WayController._timeTargets offsets, shows HH:MM and computes
 * grayLineLerp inside the current segment. The DateTime clock nowTime runs only after StartTimer,
 * advancing one minute per second while the menu is Normal and turning the stopTimer labels red
 * once it passes endTime. ToEarly and ToLate compare nowTime with endTime plus or minus a
 * tolerance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class TimeTable : MonoBehaviour
{
    public static TimeTable Instance;

    public GameObject wayTable;
    private bool timeGo = false;

    public DateTime startTime;
    public DateTime endTime;
    public DateTime nowTime;

    [Header("Station Table")]
    private bool stationTime = false;
    public Text TimeTextStation;
    public Text EndTextStation;


    private DateTime endTimeStation;
    private DateTime nowTimeStation;

    public float myStartTime;
    public float myNowTime;
    public float myTargetTime;
    public int targetTimeIndex;
    public bool itsStation;
    public int lengListIndex;
    bool startFlag;

    public float grayLineLerp;
    public bool endOfGrayLine;

    [Header("временные текстовые поля")]
    public Text nowEpicTime;
    public Text targetEpicTime;

    public List<Text> stopTimer = new List<Text>();
    public List<Text> timerNow = new List<Text>();


    private void Awake()
    {
        Instance = this;
        // The hour is 9 to 13, because the integer upper bound is exclusive, and the minutes are
        // 0, 20 or 40. For example, 11 and 2 give 700, which is 11:40.
        myStartTime = Random.Range(9, 14) * 60 + Random.Range(0, 3) * 20;
        myNowTime = myStartTime;
        endOfGrayLine = false;
    }
    void Start () {
        // This picks its own random hour at :55, independently of myStartTime.
        startTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, Random.Range(9,14), 55, 00);
        nowTime = startTime;
        lengListIndex = 0;
        itsStation = true;
        startFlag = true;
    }
	
	void FixedUpdate () {

        if (TrainEngineRelease.Instance.isFinish == false && WayController.Instance.wayReady)
        {
            if (startFlag)
            {
                targetTimeIndex = 0;
                myTargetTime = myStartTime + WayController.Instance._timeTargets[targetTimeIndex];
                // Splits the minute count into a zero-padded hour and minute. For example, 700
                // gives "11:40" and 545 gives "09:05".
                targetEpicTime.text = (int)myTargetTime / 60 < 10 ? "0" + ((int)myTargetTime / 60).ToString() : ((int)myTargetTime / 60).ToString();
                targetEpicTime.text += ":";
                targetEpicTime.text += (int)myTargetTime % 60 < 10 ? "0" + ((int)myTargetTime % 60).ToString() : ((int)myTargetTime % 60).ToString();
                startFlag = false;
            }

            // Each reached target moves the index on. itsStation alternates between targets, and
            // lengListIndex rises each time a station target is left. When the index runs past the
            // list, endOfGrayLine stops further advances.
            if (myNowTime >= myTargetTime && !endOfGrayLine)
            {
                targetTimeIndex++;
                if (targetTimeIndex < WayController.Instance._timeTargets.Count)
                {
                    myTargetTime = myStartTime + WayController.Instance._timeTargets[targetTimeIndex];
                    targetEpicTime.text = (int)myTargetTime / 60 < 10 ? "0" + ((int)myTargetTime / 60).ToString() : ((int)myTargetTime / 60).ToString();
                    targetEpicTime.text += ":";
                    targetEpicTime.text += (int)myTargetTime % 60 < 10 ? "0" + ((int)myTargetTime % 60).ToString() : ((int)myTargetTime % 60).ToString();
                    if (itsStation)
                    {
                        lengListIndex++;
                        itsStation = false;
                    }
                    else
                    {
                        itsStation = true;
                    }
                }
                else
                {
                    endOfGrayLine = true;
                }
            }

            nowEpicTime.text = (int)myNowTime / 60 < 10 ? "0" + ((int)myNowTime / 60).ToString() : ((int)myNowTime / 60).ToString();
            nowEpicTime.text += ":";
            nowEpicTime.text += (int)myNowTime % 60 < 10 ? "0" + ((int)myNowTime % 60).ToString() : ((int)myNowTime % 60).ToString();

            if (itsStation == false && targetTimeIndex < WayController.Instance._timeTargets.Count)
            {
                // Computes the fraction of the current segment that has passed. itsStation is
                // false only after an increment, so the index is at least 1. For example, start
                // 600, targets 5 and 15, and now 610 give (610-5-600)/10 = 0.5.
                grayLineLerp = (myNowTime - WayController.Instance._timeTargets[targetTimeIndex - 1] - myStartTime) / (WayController.Instance._timeTargets[targetTimeIndex] - WayController.Instance._timeTargets[targetTimeIndex - 1]);
            }

            myNowTime += Time.deltaTime;
        }

        if (timeGo && NGameMenu.Instance.State == NGameMenu.NGameMenuState.Normal)
        {
            // Adding deltaTime as minutes makes one game minute pass per real second.
            nowTime = nowTime.AddMinutes(Time.deltaTime);

            foreach (Text tt in timerNow)
            {
                tt.text = "" + nowTime.Hour.ToString("00") + ":" + nowTime.Minute.ToString("00") + ":" + nowTime.Second.ToString("00");
            }

            foreach (Text tt in stopTimer)
            {
                if (nowTime > endTime)
                {
                    tt.color = new Color(254f / 255f, 90f / 255f, 53f / 255f);
                }
                else
                {
                    tt.color = Color.white;
                }
            }
        }
    }

    /// <summary>
    /// Moving startTime to endTime makes calls chain. Starting at 10:55, StartTimer(10) gives
    /// 11:05, and then StartTimer(5) gives 11:10.
    /// </summary>
    public void StartTimer(int addTime)
    {
        endTime = startTime.AddMinutes(addTime);

        startTime = endTime;
        timeGo = true;
        foreach (Text tt in stopTimer)
        {
            tt.text = "" + endTime.Hour.ToString("00") + ":" + endTime.Minute.ToString("00") + ":" + endTime.Second.ToString("00");
        }
    }
    public void StopTimer()
    {
        timeGo = false;
    }
    /// <summary>
    /// For example, with endTime 11:05 and interval 2, this is true before 11:03.
    /// </summary>
    public bool ToEarly(int interval)
    {
        if (nowTime < endTime.AddMinutes(-interval)) return true;
        else return false;
    }
    /// <summary>
    /// The boundary is inclusive: it returns true at exactly endTime plus interval.
    /// </summary>
    public bool ToLate(int interval)
    {
        if (nowTime >= endTime.AddMinutes(interval)) return true;
        else return false;
    }

    /// <summary>
    /// The clock stops only if the train arrived before endTime, so a late clock keeps running.
    /// </summary>
    public void CheckTime()
    {
        if (nowTime < endTime)
        {
            timeGo = false;
        }
    }

    internal void ShowStationTable(bool enbl)
    {
        wayTable.SetActive(!enbl);
        stationTime = true;
    }

    /// <summary>
    /// The station window runs 20 minutes from the current nowTime.
    /// </summary>
    internal void StartStationTable()
    {
        nowTimeStation = nowTime;
        endTimeStation = nowTimeStation.AddMinutes(20);
        EndTextStation.text= "" + endTimeStation.Hour.ToString("00") + ":" + endTimeStation.Minute.ToString("00") + ":" + endTimeStation.Second.ToString("00");
        TimeTextStation.text = "" + nowTimeStation.Hour.ToString("00") + ":" + nowTimeStation.Minute.ToString("00") + ":" + nowTimeStation.Second.ToString("00");

        ShowStationTable(true);
    }

}
