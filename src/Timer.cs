/*
 * Counts elapsed play time while the menu is Normal, accumulating it in a DateTime and showing
 * mm:ss:cc on this object's Text. It also builds a string of the wall-clock time plus the elapsed
 * mm:ss, which ResultTimeGame returns and CheckTimeFinal copies to the result label.
 */
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour
{
    public static Timer Instance;
    public Text TimerWinLoose;
    public int millisecondLeft;
    public int secondLeft;
    public int minuteLeft;

    int millisecond;
    int second;
    int minute;
    float finalSec;

    System.DateTime timer;
    private Text text;
    string textGame;

    void Start()
    {
        Instance = this;
        text = GetComponent<Text>();
    }
    void FixedUpdate()
    {
        if (NGameMenu.Instance.State == NGameMenu.NGameMenuState.Normal)
        {
            text.enabled = true;
            finalSec += Time.deltaTime;
            timer = timer.AddSeconds(Time.deltaTime);
            // millisecond, second and minute are never assigned here, so they add zero. Dividing
            // by 10 turns milliseconds 0 to 999 into hundredths 0 to 99.
            millisecondLeft = millisecond + timer.Millisecond;
            millisecondLeft = millisecondLeft / 10;
            secondLeft = second + timer.Second;
            minuteLeft = minute + timer.Minute;

            text.text = "" + minuteLeft.ToString("00") + ":" + secondLeft.ToString("00") + ":" + millisecondLeft.ToString("00");
            textGame = "" + System.DateTime.Now.Hour.ToString("00") + ":" + System.DateTime.Now.Minute.ToString("00") + ":" + System.DateTime.Now.Second.ToString("00") + "  " + minuteLeft.ToString("00") + ":" + secondLeft.ToString("00");
        }
    }

    public string ResultTimeGame()
    {
        return textGame;
    }

    public void CheckTimeFinal()
    {
        TimerWinLoose.text = "" + minuteLeft.ToString("00") + ":" + secondLeft.ToString("00") + ":" + millisecondLeft.ToString("00");
    }
}
