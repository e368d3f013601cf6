/*
 * Displays the train speed and speed limit and charges speeding fines. Every 0.1 s, UpdateNowSpeed
 * reads the engine speed into nowSpeed, whose setter converts it by koefSpeed, rewrites each speed
 * label and notifies updSpeed. Update then compares the converted speed with speedLimit and either
 * runs the speeding effects and fine timer or restores the normal look. switchColorSpeed receives
 * 1 on entering and 0 on leaving the speeding state, once per change. Start chooses mph or km/h
 * from the metric preference, which defaults to metric.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Speedometr : MonoBehaviour {

    public static Speedometr Instance;

	private TweenScale nowSpeedTween;
    public Text speedLimitText;
    public List<Text> nowSpeedText = new List<Text>();
    private float _nowSpeed;
	public delegate void UpdSpeed (float vat);
	public UpdSpeed updSpeed;
    public string displaySpeed = "Kp/h";
    public float koefSpeed = 3.9f;
    float col;
    bool switchSpeedCol;
    public delegate void SpeedColor(int id);
    public SpeedColor switchColorSpeed;

    public GameObject UpArrow;
    public GameObject DownArrow;

    /// <summary>
    /// Set with the raw engine speed but stores and returns the converted value, so a read after a
    /// write does not return the written number. Writing 30 with koefSpeed 3.9 stores 117 and shows
    /// "117.0" plus displaySpeed.
    /// </summary>
    public float nowSpeed {
		get { return _nowSpeed; }
        set {
            _nowSpeed = value*koefSpeed;
            foreach (var item in nowSpeedText)
            {
                item.text =(value*koefSpeed).ToString("0.0") + displaySpeed;
            }
           
			if (updSpeed!=null)updSpeed(_nowSpeed);
        }
	}

    private float _speedLimit;

	/// <summary>
	/// Stored as given, without koefSpeed, and compared with the converted nowSpeed. The label is
	/// rewritten only when its formatted string differs.
	/// </summary>
	public float speedLimit {
		get { return _speedLimit; }
		set {
			_speedLimit = value;
            if (speedLimitText.text != value.ToString("0.0") + displaySpeed)
            {
                speedLimitText.text = value.ToString("0.0") + displaySpeed;
            }
		}
	}



    private string speedMoveIOS = "runningwild";
    private string speedMoveGoogle = "YOUR_GOOGLE_ACHIEVEMENT_ID_3";

    public Image handle;
    public GameObject alert;
    public Text alertText;
    private float fineTimer;

    void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        // nowSpeedText needs at least one entry. The first label's TweenScale is the one Update
        // enables while speeding.
        nowSpeedTween = nowSpeedText[0].GetComponent<TweenScale>();
        if (PlayerPrefsHelper.GetInt("metric",1) == 0)
        {
            displaySpeed = Localizator.Localize("[mph]");
            koefSpeed = 2.3400002f;
            speedLimitText.text = 120 + displaySpeed;
        }
        else
        {
            displaySpeed = Localizator.Localize("[kph]");
            koefSpeed = 3.9f;
            speedLimitText.text = 200 + displaySpeed;
        }
        // UpdateNowSpeed is invoked by name every 0.1 s from the first frame, so renaming the
        // method stops the speed updates.
        InvokeRepeating("UpdateNowSpeed", 0f, 0.1f);
    }

    void Update()
    {
        
        // Speeding means more than 5 over the limit, and a limit of 0 never counts. For example, a
        // limit of 100 flags 105.1 but not 105.
        if (nowSpeed > speedLimit + 5 && speedLimit != 0)
        {
            speedLimitText.color = new Color(254f / 255f, 90f / 255f, 53f / 255f);
            // col climbs with frame time and wraps at 1, so the first label and the handle pulse
            // from white to red once a second.
            col += Time.deltaTime;
            if (col >= 1f) col = 0f;

            nowSpeedText[0].color = Color.Lerp(Color.white, Color.red, col);
            if (handle)
            {
                handle.color = Color.Lerp(Color.white, Color.red, col);
            }


            nowSpeedTween.enabled = true;

            fineTimer += Time.deltaTime;

            // A fine is charged and its alert fires after overSpeedTimeToFine seconds of
            // continuous speeding, then the timer restarts.
            if (fineTimer >= GamePlayController.Instance.overSpeedTimeToFine)
            {
                ScoreController.Instance.AddFine(1);
                alert.SetActive(true);
                alertText.text = "x " + CoreGame.FinesCount.ToString();
                TrainSound.Instance.FinePlay();
                fineTimer = 0;
            }
            if (switchSpeedCol == true)
            {
                switchColorSpeed(1);
                switchSpeedCol = false;

            }
        }
        else
        {
            alert.SetActive(false);
            nowSpeedText[0].color = Color.white;
            if (handle)
            {
                handle.color = Color.white;
            }
            nowSpeedTween.enabled = false;
            speedLimitText.color = new Color(128f / 255f, 219f / 255f, 99f / 255f);

            // Leaving the speeding zone discards any partial progress toward the next fine.
            fineTimer = 0;

            // switchSpeedCol true means the next change to report is entering the speeding state.
            // It starts false, so the first non-speeding frame sends 0.
            if (switchSpeedCol == false && switchColorSpeed != null)
            {
                switchColorSpeed(0);
                switchSpeedCol = true;
            }
        }
    }

    /// <summary>
    /// Hides the fine alert and re-enables its TweenScale, which must exist on the alert object.
    /// </summary>
    public void ResetAlertImage()
    {
        alert.SetActive(false);
        alert.GetComponent<TweenScale>().enabled = true;
    }
    /// <summary>
    /// With a limit of 100, at 40 only the up arrow shows, at 80 neither shows, and at 110 only the
    /// down arrow shows. At a standstill the up arrow shows whatever the limit.
    /// </summary>
    void UpdateNowSpeed()
    {
        nowSpeed = TrainEngineRelease.Instance.speed;
        if (nowSpeed == 0)
        {
            UpArrow.SetActive(true);
            DownArrow.SetActive(false);
        }
        else
        {
            if (nowSpeed <= speedLimit - 50)
            {
                UpArrow.SetActive(true);
                DownArrow.SetActive(false);
            }
            else
            {
                UpArrow.SetActive(false);
            }

            if (speedLimit != 0)
            {
                if (nowSpeed > speedLimit+5)
                {
                    UpArrow.SetActive(false);
                    DownArrow.SetActive(true);
                }
                else
                {
                    DownArrow.SetActive(false);
                }
            }
        }
    }
}
