/*
 * The component drives two route progress bars. Awake picks the speed conversion factor from the
 * "metric" preference. StartProgress sums the route length and expected time over
 * WayController.preRespWay, starts the repeating updates and raises "Departure". FixedUpdate sets
 * the target bar from the cumulative lengths in WayController._lengTargets, at a station or part
 * way to the next one. PlayerProgressUpdate adds distance from the engine speed, sets the player
 * bar, and reports a percentage and a colour id.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ProgressWay : MonoBehaviour
{
    public static ProgressWay Instance;

    public RectTransform needProgressTransform;
    public RectTransform playerProgressTransform;

    public RectTransform iconContainer;
    public GameObject stationIcon;

    Image playerProgressImage;

    public Text speedLimitText;

    [Header("Погрешность длинны маршрута в метрах")]
    public float addLenghtWay;
    [Header("Погрешность таймера пути в секундах")]
    public float addTimeWay = 7;

    public float wayTime;
    float startTime;

    float previosBlocksTime;

    float nowBlockSize;

    int curentBlock;

    float playerPassedWay;

    float lenghtWay;

    /// <summary>
    /// Awake always overwrites this starting value.
    /// </summary>
    float koefSpeed = 3.6f;

    public UpdateProgress updProgress;
    public delegate void UpdateProgress(float proc);

    public SwitchColorProgress updColorProgress;
    public delegate void SwitchColorProgress(int id);

    private bool ProgressPlay = true;

    float allLength, magicLength, oneStation, twoStation, progress;

    float progressStartTime;

    private void Awake()
    {
        Instance = this;

        if (PlayerPrefsHelper.GetInt("metric", 1) == 0)
        {
            koefSpeed = 2.3400002f;
        }
        else
        {
            koefSpeed = 3.9f;
        }
    }

    void Start()
    {
        playerProgressTransform.localScale = new Vector3(0, 1, 1);
        needProgressTransform.localScale = new Vector3(0, 1, 1);
        playerProgressImage = playerProgressTransform.GetComponent<Image>();

        StartProgress();
    }

    private void FixedUpdate()
    {
        if (WayController.Instance.wayReady)
        {
            if (TimeTable.Instance.itsStation)
            {
                // The target bar is the cumulative length at the current index divided by the last
                // entry. For example, targets of 100, 300 and 600 at index 1 give 0.5.
                needProgressTransform.localScale = new Vector3(WayController.Instance._lengTargets[TimeTable.Instance.lengListIndex] / WayController.Instance._lengTargets[WayController.Instance._lengTargets.Count - 1], 1f, 1f);
            }
            else
            {
                // Between stations the bar interpolates from the previous index to the current
                // one, so lengListIndex must be at least 1 here. For example, index 1 with
                // grayLineLerp 0.5 gives (100/600 + 300/600)/2 ≈ 0.33.
                needProgressTransform.localScale = new Vector3(Mathf.Lerp(WayController.Instance._lengTargets[TimeTable.Instance.lengListIndex - 1] / WayController.Instance._lengTargets[WayController.Instance._lengTargets.Count - 1],
                    WayController.Instance._lengTargets[TimeTable.Instance.lengListIndex] / WayController.Instance._lengTargets[WayController.Instance._lengTargets.Count - 1], TimeTable.Instance.grayLineLerp), 1f, 1f);
            }
        }
    }

    public void PlayerProgressUpdate()
    {
        float _nowSpeed = TrainEngineRelease.Instance.speed;

        // The factor 0.1 matches the 0.1 s repeat interval, so each tick adds speed times elapsed
        // time.
        playerPassedWay += _nowSpeed * 0.1f;

        // InverseLerp clamps the result to 0 to 1 and returns 0 when lenghtWay is 0.
        float _playerProg = Mathf.InverseLerp(0, lenghtWay, playerPassedWay);

        playerProgressTransform.localScale = new Vector3(_playerProg, 1, 1);

        // The bar scale becomes a percentage, so 0.42 becomes 42.
        float _procent = playerProgressTransform.localScale.x;
        _procent *= 100;

        if (updProgress != null)
            updProgress(_procent);

        // A gap under 0.01 reports id 0, under 0.03 id 1, and anything larger id 2.
        if (Mathf.Abs(needProgressTransform.localScale.x - playerProgressTransform.localScale.x) < 0.01f)
        {
            playerProgressImage.color = new Color(128f / 255, 219f / 255, 99f / 255);
            if (updColorProgress != null)
                updColorProgress(0);
        }
        else if (Mathf.Abs(needProgressTransform.localScale.x - playerProgressTransform.localScale.x) < 0.03f)
        {
            playerProgressImage.color = new Color(254f / 255, 167f / 255, 53f / 255);
            if (updColorProgress != null)
                updColorProgress(1);
        }
        else
        {
            playerProgressImage.color = new Color(254f / 255, 90f / 255, 53f / 255);
            if (updColorProgress != null)
                updColorProgress(2);
        }
    }

    public void StartProgress()
    {
        startTime = progressStartTime;

        // Adds to the stored value on every call instead of replacing it.
        previosBlocksTime += startTime;

        InvokeRepeating("NeedProgressUpdate", 40f, 0.1f);

        for (int i = 0; i < WayController.Instance.preRespWay.Count; i++)
        {
            lenghtWay += WayController.Instance.preRespWay[i].lenghtWay;
            // Each block's time is its length divided by speedLimit/koefSpeed. For example, 1000
            // at limit 78 with factor 3.9 gives 1000/20 = 50 s.
            wayTime += WayController.Instance.preRespWay[i].lenghtWay / (WayController.Instance.preRespWay[i].speedLimit / koefSpeed);
        }

        lenghtWay += addLenghtWay;
        // The fraction is dropped before the margin is added, so 50.7 becomes 57 with the default
        // 7. Neither sum is reset, so another call would add the whole route again.
        wayTime = (int)wayTime + addTimeWay;

        ScoreController.Instance.arrivalsNeedTime = TimeTable.Instance.endTime;
        // Player updates start at once, while the target updates scheduled above wait 40 s.
        InvokeRepeating("PlayerProgressUpdate", 0f, 0.1f);

        EventAgregator.Invoke("Departure");
    }

    public void PauseProgress()
    {
        ProgressPlay = false;
        TimeTable.Instance.StartStationTable();
        // After 40 s, StartProg calls PlayProgress, which hides the station table again.
        Invoke("StartProg", 40);
    }
    public void PlayProgress()
    {
        WayController.Instance.preRespWay[curentBlock]._needProgressCheck = true;
        ProgressPlay = true;
        TimeTable.Instance.ShowStationTable(false);
    }

    void StartProg()
    {
        PlayProgress();
    }

    IEnumerator PauseWayProgress(float tim)
    {
        yield return new WaitForSeconds(tim);
    }
}
