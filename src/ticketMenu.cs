/*
 * Fills a ticket view in Start: the train label is the stored currentTrain index plus one, so 0
 * shows "1". Departure and arrival read ScoreController's required DateTimes as HH:mm, so
 * ScoreController.Instance must exist first.
 */
using UnityEngine;
using UnityEngine.UI;

public class TicketMenu : MonoBehaviour
{
    public Text trainName;
    public Text departureTime;
    public Text[] arrivalsTime;
    void OnEnable()
    {
    }
    void OnDisable()
    {
    }
    void Start()
    {
        trainName.text = (PlayerPrefs.GetInt("currentTrain", 0) + 1).ToString();
        DepartureText();
        ArrivalsText();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void DepartureText()
    {
        departureTime.text = string.Empty + ScoreController.Instance.departureNeedTime.Hour.ToString("00") + ":" + ScoreController.Instance.departureNeedTime.Minute.ToString("00");
    }

    public void ArrivalsText()
    {
        // Every arrival label receives the same time.
        foreach (Text item in arrivalsTime)
        {
            item.text = string.Empty + ScoreController.Instance.arrivalsNeedTime.Hour.ToString("00") + ":" + ScoreController.Instance.arrivalsNeedTime.Minute.ToString("00");
        }
    }
}
