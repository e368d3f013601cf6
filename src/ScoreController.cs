/*
 * Builds the end-of-run results screen and computes the silver reward. Scoring(true) sets up the
 * win panel's purchase and rewarded-ad buttons and adds the trip's passengers to a running
 * PlayerPrefs total. It then starts a chain of coroutines that reveals the departure, arrival,
 * passenger, ticket, fine and silver rows one after another. Silver is computed in the same call.
 * Scoring(false) only swaps to the accident panel. Times, ticket counts and passenger totals are
 * public fields that other code fills in, and fines come from CoreGame.FinesCount.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ScoreController : MonoBehaviour
{
    public static ScoreController Instance;

    /// <summary>
    /// -1 marks the count as unknown, and checkAll logs while it still holds -1. Scoring overwrites
    /// it with TrainController.Instance.allPassTrain.
    /// </summary>
    public int passangers = -1;

    #region Набранные игроком показатели
    [Header("Набранные игроком показатели")]
    public Text departurePlayerTime_Text;
    public Text arrivalsPlayerTime_Text;
    public Text passangers_Text;
    public Text checkedTicketText;
    public Text fines_Text;

    /// <summary>
    /// The DateTime fields are only compared with nullTime in checkAll and read for Hour and Minute
    /// by TicketMenu. The results rows and the silver formula use the InSeconds floats instead.
    /// </summary>
    public System.DateTime departurePlayerTime;
    public System.DateTime arrivalsPlayerTime;

    public float departurePlayerTimeInSeconds;
    public float arrivalsPlayerTimeInSeconds;

    /// <summary>
    /// Added to passengers in the silver formula and compared with needTicket in LerpTickets.
    /// </summary>
    public int checkedTicket;
    #endregion
    #region Нужно набрать показателей
    [Header("Нужно набрать показателей")]
    public Text departureNeedTime_Text;
    public Text arrivalsNeedTime_Text;
    public Text needTicketText;
    public Text needPassangers_Text;

    public System.DateTime departureNeedTime;
    public System.DateTime arrivalsNeedTime;

    public float departureNeedTimeInSeconds;
    public float arrivalsNeedTimeInSeconds;

    /// <summary>
    /// Also sets the silver rate in Scoring through silverKoef = maxSilver / (60 + needTicket).
    /// </summary>
    public int needTicket;

    #endregion
    #region Недобор показателей
    [Header("Недобор показателей")]
    public Text departureShortage_Text;
    public Text arrivalsShortage_Text;
    public Text passangersShortage_Text;
    public Text shortageTicketText;
    #endregion
    #region недобор показателей
    private System.DateTime departureShortage;
    private System.DateTime ArrivalsShortage;
    #endregion
    #region Набрано очков
    [Header("Набрано очков")]
    public float silver;
    public int saveSilver;
    public Text silver_Text;
    #endregion
    #region недобор показателей
    private int passangersShortage;
    /// <summary>
    /// Never assigned, so it stays default(DateTime), the unset value that checkAll compares the
    /// four time fields against.
    /// </summary>
    private System.DateTime nullTime;
    #endregion
    #region UI gameobjectBlock
    [Header("UI gameobjectBlock")]
    public GameObject DepertureTimeGO;
    public GameObject ArrivelsTimeGO;
    public GameObject PassagerensGO;
    public GameObject TicketGO;
    public GameObject FinesGO;
    public GameObject SilverGO;
    public GameObject BtnGO;
    #endregion
    #region Кол-во очков при идеальном прохождении
    [Header("Кол-во очков при идеальном прохождении")]
    public int maxSilver = 5000;
    #endregion
    #region Панель успешного окончания игры
    [Header("Панель успешного окончания игры")]
    public GameObject winPanel;
    public GameObject[] IAPBtn;
    public GameObject[] NoIAPBtn;

    public GameObject[] rewardBtn;
    #endregion

    #region Панель аварии
    [Header("Панель аварии")]
    public GameObject accidentPanel;
    #endregion

    #region передаётся Проверке в скрипте Stationdetect
    /// <summary>
    /// LerpPassangers shows these as transported, needed and their difference.
    /// </summary>
    public int allPassangers;
    public int transportedPassangers;
    #endregion

    private string MassTransitAch = "masstransit";
    private string lavabid = "lawabid";

    private string liadboardGoogle = "YOUR_GOOGLE_LEADERBOARD_ID";

    private string googleMassTransit = "YOUR_GOOGLE_ACHIEVEMENT_ID_1";
    private string googlelavabid = "YOUR_GOOGLE_ACHIEVEMENT_ID_2";

    [Header("Сколько игрок Получает серебра за каждого пассажира")]
    private float silverKoef = 2;

    [Header("Сколько серебра отнимается за каждые 5 сек различия времени")]
    public int timeKoef = 2;

    [Header("Сколько серебра отнимается за каждый штраф")]
    public int fineKoef = 5;

    /// <summary>
    /// Multiplier on the whole award. Scoring replaces zero or negative values with 0.5.
    /// </summary>
    internal float koefMg = 1f;

    /// <summary>
    /// Seconds each results row waits before writing its final values and starting the next row.
    /// </summary>
    private float duration = 0.1f;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        // Logs any field that is still unset at startup.
        checkAll();
    }

    private void OnDestroy()
    {
        // Removes the GetReward subscription that Scoring may have added, so the event no longer
        // calls into a destroyed component.
        AMEvents.Ad.RewardedVideo.Ready -= GetReward;
    }

    /// <summary>
    /// Assigns count to CoreGame.FinesCount, the value LerpFines displays and Scoring charges
    /// fineKoef for.
    /// </summary>
    public void AddFine(int count)
    {
        CoreGame.FinesCount = count;
    }

    /// <summary>
    /// Handler for the rewarded-video Ready event, which Scoring subscribes when no video is ready
    /// yet. Once IsReady confirms, it enables every reward button and unsubscribes itself, so each
    /// subscription completes at most once.
    /// </summary>
    private void GetReward()
    {
        Debug.LogError("Проверяем на ревард");
        if (AMEvents.Ad.RewardedVideo.IsReady())
        {
            for (int i = 0; i < rewardBtn.Length; i++)
            {
                rewardBtn[i].GetComponent<Button>().interactable = true;

            }
            AMEvents.Ad.RewardedVideo.Ready -= GetReward;
        }
    }

    /// <summary>
    /// Hides the purchase buttons and shows their alternatives; IAP does the reverse. Scoring picks
    /// one depending on whether any of nonconsumables 0, 1 or 2 is bought.
    /// </summary>
    public void NoIAP()
    {
        for (int i = 0; i < IAPBtn.Length; i++)
        {
            IAPBtn[i].SetActive(false);

        }
        for (int j = 0; j < NoIAPBtn.Length; j++)
        {
            NoIAPBtn[j].SetActive(true);

        }
    }

    public void IAP()
    {
        for (int i = 0; i < IAPBtn.Length; i++)
        {
            IAPBtn[i].SetActive(true);

        }
        for (int j = 0; j < NoIAPBtn.Length; j++)
        {
            NoIAPBtn[j].SetActive(false);

        }
    }

    /// <summary>
    /// Makes every reward button non-interactable, the same state Scoring sets when no video is
    /// ready.
    /// </summary>
    public void ShowReward()
    {
        for (int i = 0; i < rewardBtn.Length; i++)
        {
            rewardBtn[i].GetComponent<Button>().interactable = false;

        }
    }

    public void Scoring(bool win)
    {
        if (win)
        {

            winPanel.SetActive(true);
            if (DDDStoreManager.Instance.nonconsumables[2].bought ||
                DDDStoreManager.Instance.nonconsumables[0].bought ||
                DDDStoreManager.Instance.nonconsumables[1].bought)
            {
                NoIAP();
            }
            else
            {
                IAP();
            }
            // With no video ready, the buttons start disabled and GetReward is subscribed to
            // enable them later; otherwise they are enabled at once.
            if (!AMEvents.Ad.RewardedVideo.IsReady())
            {
                for (int i = 0; i < rewardBtn.Length; i++)
                {
                    rewardBtn[i].GetComponent<Button>().interactable = false;

                }
                AMEvents.Ad.RewardedVideo.Ready += GetReward;
            }
            else
            {
                for (int i = 0; i < rewardBtn.Length; i++)
                {
                    rewardBtn[i].GetComponent<Button>().interactable = true;

                }
            }
            accidentPanel.SetActive(false);
            // Runs again here to log any field still unset at scoring time.
            checkAll();
            passangers = TrainController.Instance.allPassTrain;

            // Adds the trip's passengers to the cumulative passScore entry on every winning call.
            // For example, a stored 120 plus 20 gives 140.
            var passScore = PlayerPrefsHelper.GetInt("passScore", 0);
            passScore += passangers;
            PlayerPrefsHelper.SetInt("passScore", passScore);
            // StartCoroutine runs LerpDeparturePlayerTime until its first yield and then returns.
            // The silver below is therefore computed before LerpSilver displays it, and the row
            // chain continues over the following frames.
            StartCoroutine(LerpDeparturePlayerTime());

            // Formats whole seconds as zero-padded MM:SS. For example, 125.7 becomes 125 and then
            // "02:05"; from 100 minutes up, three digits print.
            departureNeedTime_Text.text = ((int)departureNeedTimeInSeconds / 60) < 10 ? "0" + ((int)departureNeedTimeInSeconds / 60).ToString() : ((int)departureNeedTimeInSeconds / 60).ToString();
            departureNeedTime_Text.text += ":";
            departureNeedTime_Text.text += ((int)departureNeedTimeInSeconds % 60) < 10 ? "0" + ((int)departureNeedTimeInSeconds % 60).ToString() : ((int)departureNeedTimeInSeconds % 60).ToString();

            arrivalsNeedTime_Text.text = ((int)arrivalsNeedTimeInSeconds / 60) < 10 ? "0" + ((int)arrivalsNeedTimeInSeconds / 60).ToString() : ((int)arrivalsNeedTimeInSeconds / 60).ToString();
            arrivalsNeedTime_Text.text += ":";
            arrivalsNeedTime_Text.text += ((int)arrivalsNeedTimeInSeconds % 60) < 10 ? "0" + ((int)arrivalsNeedTimeInSeconds % 60).ToString() : ((int)arrivalsNeedTimeInSeconds % 60).ToString();

            needTicketText.text = needTicket.ToString();

            // 60f makes this a floating-point division, so 5000 with needTicket 40 gives exactly
            // 50.
            silverKoef = maxSilver / (60f + needTicket);
            if (koefMg <= 0) koefMg = 0.5f;
            // Whole five-second deviations from schedule each cost timeKoef, and each fine costs
            // fineKoef; the time penalty is taken as an absolute value, so early and late both
            // subtract. Example with koefMg 1, 20 passengers, 10 tickets and silverKoef 50: 30 *
            // 50 = 1500, less a 10-second delay (2 * 2 = 4) and 3 fines (15), gives 1481.
            silver += koefMg * (((passangers + checkedTicket) * silverKoef) - Mathf.Abs((int)((departureNeedTimeInSeconds - departurePlayerTimeInSeconds) / 5) * timeKoef + (int)((arrivalsNeedTimeInSeconds - arrivalsPlayerTimeInSeconds) / 5) * timeKoef) - CoreGame.FinesCount * fineKoef);
            if (silver < 0)
            {
                silver = 0;
            }
            // Truncates toward zero, so 1481.6 becomes 1481. CoreGame.SilverCoins is then set to
            // this value.
            saveSilver = (int)silver;
            CoreGame.SilverCoins = saveSilver;
            WinStars.Instance.CalculateWinStar();

        }
        else
        {
            // A loss shows only the accident panel. There is no silver, no stats and no coroutine
            // chain.
            winPanel.SetActive(false);
            accidentPanel.SetActive(true);
        }
    }

    /// <summary>
    /// Diagnostic only: logs a message for each time field still equal to nullTime and for
    /// passangers still at -1, and changes no state.
    /// </summary>
    public void checkAll()
    {
        if (departurePlayerTime == nullTime)
        {
            Debug.Log("Время отбытия игрока не назначилось");
        }
        if (arrivalsPlayerTime == nullTime)
        {
            Debug.Log("Время прибытия игрока не назначилось");
        }
        if (departureNeedTime == nullTime)
        {
            Debug.Log("Нужное время отбытия не назначилось");
        }
        if (arrivalsNeedTime == nullTime)
        {
            Debug.Log("Нужное время прибытия не назначилось");
        }
        if (passangers == -1)
        {
            Debug.Log("Колличество севших в поезд пассажиров неизвестно");
        }
    }

    /// <summary>
    /// First link of the results chain. It shows its row, starts the row's scale tween, waits
    /// duration seconds, then writes text and colour and starts LerpArrivalsPlayerTime. Each link
    /// starts the next only at its end, so the rows appear in a fixed order about 0.1 s apart.
    /// </summary>
    IEnumerator LerpDeparturePlayerTime()
    {
        DepertureTimeGO.SetActive(true);
        scaleTween(DepertureTimeGO);
        float end = Time.time + duration;
        StopCoroutine("LerpDeparturePlayerTime");
        while (Time.time < end)
        {
            float t = (end - Time.time) / duration;
            t = 1 - t;
            yield return null;
        }
        // A positive difference means the player was earlier than required and is shown unsigned.
        // Zero or a later time gets a leading "-": need 300 and player 307 shows "-00:07", and an
        // exact match prints "-00:00".
        if (departureNeedTimeInSeconds - departurePlayerTimeInSeconds > 0)
        {
            departureShortage_Text.text = ((int)Mathf.Abs(departureNeedTimeInSeconds - departurePlayerTimeInSeconds) / 60) < 10 ? "0" + ((int)Mathf.Abs(departureNeedTimeInSeconds - departurePlayerTimeInSeconds) / 60).ToString() : ((int)Mathf.Abs(departureNeedTimeInSeconds - departurePlayerTimeInSeconds) / 60).ToString();
            departureShortage_Text.text += ":";
            departureShortage_Text.text += ((int)Mathf.Abs(departureNeedTimeInSeconds - departurePlayerTimeInSeconds) % 60) < 10 ? "0" + ((int)Mathf.Abs(departureNeedTimeInSeconds - departurePlayerTimeInSeconds) % 60).ToString() : ((int)Mathf.Abs(departureNeedTimeInSeconds - departurePlayerTimeInSeconds) % 60).ToString();
        }
        else
        {
            departureShortage_Text.text = "-";
            departureShortage_Text.text += ((int)Mathf.Abs(departureNeedTimeInSeconds - departurePlayerTimeInSeconds) / 60) < 10 ? "0" + ((int)Mathf.Abs(departureNeedTimeInSeconds - departurePlayerTimeInSeconds) / 60).ToString() : ((int)Mathf.Abs(departureNeedTimeInSeconds - departurePlayerTimeInSeconds) / 60).ToString();
            departureShortage_Text.text += ":";
            departureShortage_Text.text += ((int)Mathf.Abs(departureNeedTimeInSeconds - departurePlayerTimeInSeconds) % 60) < 10 ? "0" + ((int)Mathf.Abs(departureNeedTimeInSeconds - departurePlayerTimeInSeconds) % 60).ToString() : ((int)Mathf.Abs(departureNeedTimeInSeconds - departurePlayerTimeInSeconds) % 60).ToString();
        }

        departurePlayerTime_Text.text = ((int)departurePlayerTimeInSeconds / 60) < 10 ? "0" + ((int)departurePlayerTimeInSeconds / 60).ToString() : ((int)departurePlayerTimeInSeconds / 60).ToString();
        departurePlayerTime_Text.text += ":";
        departurePlayerTime_Text.text += ((int)departurePlayerTimeInSeconds % 60) < 10 ? "0" + ((int)departurePlayerTimeInSeconds % 60).ToString() : ((int)departurePlayerTimeInSeconds % 60).ToString();

        // Colour follows the absolute deviation: up to 3 s is green, up to 5 s orange, and beyond
        // that red-orange. For example, 4.2 s shows orange.
        if (Mathf.Abs(departureNeedTimeInSeconds - departurePlayerTimeInSeconds) <= 3)
        {
            departureShortage_Text.color = new Color32(128, 219, 99, 255);
        }
        else if (Mathf.Abs(departureNeedTimeInSeconds - departurePlayerTimeInSeconds) <= 5)
        {
            departureShortage_Text.color = new Color32(254, 167, 53, 255);
        }
        else
        {
            departureShortage_Text.color = new Color32(254, 90, 53, 255);
        }
        StartCoroutine(LerpArrivalsPlayerTime());
    }

    /// <summary>
    /// Same steps as the departure row, applied to the arrival times, then starts LerpPassangers.
    /// </summary>
    IEnumerator LerpArrivalsPlayerTime()
    {
        ArrivelsTimeGO.SetActive(true);
        scaleTween(ArrivelsTimeGO);
        float end = Time.time + duration;
        StopCoroutine("LerpDeparturePlayerTime");
        while (Time.time < end)
        {
            float t = (end - Time.time) / duration;
            t = 1 - t;
            yield return null;
        }
        if (arrivalsNeedTimeInSeconds - arrivalsPlayerTimeInSeconds > 0)
        {
            arrivalsShortage_Text.text = ((int)Mathf.Abs(arrivalsNeedTimeInSeconds - arrivalsPlayerTimeInSeconds) / 60) < 10 ? "0" + ((int)Mathf.Abs(arrivalsNeedTimeInSeconds - arrivalsPlayerTimeInSeconds) / 60).ToString() : ((int)Mathf.Abs(arrivalsNeedTimeInSeconds - arrivalsPlayerTimeInSeconds) / 60).ToString();
            arrivalsShortage_Text.text += ":";
            arrivalsShortage_Text.text += ((int)Mathf.Abs(arrivalsNeedTimeInSeconds - arrivalsPlayerTimeInSeconds) % 60) < 10 ? "0" + ((int)Mathf.Abs(arrivalsNeedTimeInSeconds - arrivalsPlayerTimeInSeconds) % 60).ToString() : ((int)Mathf.Abs(arrivalsNeedTimeInSeconds - arrivalsPlayerTimeInSeconds) % 60).ToString();
        }
        else
        {
            arrivalsShortage_Text.text = "-";
            arrivalsShortage_Text.text += ((int)Mathf.Abs(arrivalsNeedTimeInSeconds - arrivalsPlayerTimeInSeconds) / 60) < 10 ? "0" + ((int)Mathf.Abs(arrivalsNeedTimeInSeconds - arrivalsPlayerTimeInSeconds) / 60).ToString() : ((int)Mathf.Abs(arrivalsNeedTimeInSeconds - arrivalsPlayerTimeInSeconds) / 60).ToString();
            arrivalsShortage_Text.text += ":";
            arrivalsShortage_Text.text += ((int)Mathf.Abs(arrivalsNeedTimeInSeconds - arrivalsPlayerTimeInSeconds) % 60) < 10 ? "0" + ((int)Mathf.Abs(arrivalsNeedTimeInSeconds - arrivalsPlayerTimeInSeconds) % 60).ToString() : ((int)Mathf.Abs(arrivalsNeedTimeInSeconds - arrivalsPlayerTimeInSeconds) % 60).ToString();
        }

        arrivalsPlayerTime_Text.text = ((int)arrivalsPlayerTimeInSeconds / 60) < 10 ? "0" + ((int)arrivalsPlayerTimeInSeconds / 60).ToString() : ((int)arrivalsPlayerTimeInSeconds / 60).ToString();
        arrivalsPlayerTime_Text.text += ":";
        arrivalsPlayerTime_Text.text += ((int)arrivalsPlayerTimeInSeconds % 60) < 10 ? "0" + ((int)arrivalsPlayerTimeInSeconds % 60).ToString() : ((int)arrivalsPlayerTimeInSeconds % 60).ToString();

        if (Mathf.Abs(arrivalsNeedTimeInSeconds - arrivalsPlayerTimeInSeconds) <= 3)
        {
            arrivalsShortage_Text.color = new Color32(128, 219, 99, 255);
        }
        else if (Mathf.Abs(arrivalsNeedTimeInSeconds - arrivalsPlayerTimeInSeconds) <= 5)
        {
            arrivalsShortage_Text.color = new Color32(254, 167, 53, 255);
        }
        else
        {
            arrivalsShortage_Text.color = new Color32(254, 90, 53, 255);
        }
        StartCoroutine(LerpPassangers());
    }

    IEnumerator LerpPassangers()
    {
        PassagerensGO.SetActive(true);
        scaleTween(PassagerensGO);
        float end = Time.time + duration;
        StopCoroutine("LerpDeparturePlayerTime");
        while (Time.time < end)
        {
            float t = (end - Time.time) / duration;
            t = 1 - t + 0.1f;
            // Rewrites the same three values every frame while waiting. The difference transported
            // minus all is green only at exactly zero, so 18 of 20 shows "-2" in red.
            passangers_Text.text = transportedPassangers.ToString();
            needPassangers_Text.text = allPassangers.ToString();
            passangersShortage_Text.text = (transportedPassangers - allPassangers).ToString();
            if (transportedPassangers - allPassangers == 0)
            {
                passangersShortage_Text.color = new Color32(128, 219, 99, 255);
            }
            else
            {
                passangersShortage_Text.color = new Color32(254, 90, 53, 255);
            }
            yield return null;
        }
        StartCoroutine(LerpTickets());
    }

    IEnumerator LerpTickets()
    {
        TicketGO.SetActive(true);
        scaleTween(TicketGO);
        float end = Time.time + duration;
        StopCoroutine("LerpTickets");
        while (Time.time < end)
        {
            float t = (end - Time.time) / duration;
            // t is the elapsed fraction plus 0.1, so the count starts a tenth of the way up, and
            // Mathf.Lerp clamps t at 1. For example, with 20 tickets and 0.05 s elapsed, t is 0.6
            // and the label shows 12.
            t = 1 - t + 0.1f;
            checkedTicketText.text = ((int)Mathf.Lerp(0, checkedTicket, t)).ToString();
            yield return null;
        }
        checkedTicketText.text = checkedTicket.ToString();
        // Shortage is checked minus needTicket; it turns green only when the two are equal.
        shortageTicketText.text = (checkedTicket - needTicket).ToString();

        if (checkedTicket - needTicket == 0)
        {
            shortageTicketText.color = new Color32(128, 219, 99, 255);
        }
        else
        {
            shortageTicketText.color = new Color32(254, 90, 53, 255);
        }
        StartCoroutine(LerpFines());
    }

    /// <summary>
    /// Counts up to CoreGame.FinesCount the same way, writes the exact value, then starts
    /// LerpSilver.
    /// </summary>
    IEnumerator LerpFines()
    {
        FinesGO.SetActive(true);
        scaleTween(FinesGO);
        float end = Time.time + duration;
        StopCoroutine("LerpDeparturePlayerTime");
        while (Time.time < end)
        {
            float t = (end - Time.time) / duration;
            t = 1 - t + 0.1f;
            fines_Text.text = ((int)Mathf.Lerp(0, CoreGame.FinesCount, t)).ToString();
            yield return null;
        }
        fines_Text.text = CoreGame.FinesCount.ToString();
        StartCoroutine(LerpSilver());
    }

    /// <summary>
    /// Last link of the chain. It counts up to the silver computed in Scoring, shows its integer
    /// part, then reveals BtnGO.
    /// </summary>
    IEnumerator LerpSilver()
    {
        SilverGO.SetActive(true);
        scaleTween(SilverGO);
        float end = Time.time + duration;
        StopCoroutine("LerpDeparturePlayerTime");
        while (Time.time < end)
        {
            float t = (end - Time.time) / duration;
            t = 1 - t + 0.1f;
            silver_Text.text = ((int)Mathf.Lerp(0, silver, t)).ToString();
            yield return null;
        }
        silver_Text.text = ((int)silver).ToString();
        BtnGO.SetActive(true);
    }
    /// <summary>
    /// Tweens the object to unit scale over one second with LeanTween. Each row waits only 0.1 s,
    /// so several row tweens run at the same time.
    /// </summary>
    public void scaleTween(GameObject tweGO)
    {
        LeanTween.scale(tweGO,new Vector3(1, 1, 1), 1);
    }
}
