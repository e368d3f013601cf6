/*
 * Drives a train cab's dashboard: speed and progress text plus lamp groups. Awake subscribes to
 * the Speedometr and ProgressWay events when those references are set, so their callbacks switch
 * lamps and write text. Update also rewrites both texts every frame while NGameMenu is in Normal
 * state, using TrainController speed and GameController progress. EnableDisableLights toggles the
 * spotlight.
 */
using UnityEngine;

public class LightTrain : MonoBehaviour
{
    public Speedometr spedSC;
    public ProgressWay progreWay;

    public GameObject spotlight;

    [Header("Text для спид")]
    public TextMesh speedText;
    public TextMesh distanceText;


    [Header("Скоростемер")]
    public bool VisibleSpeed;
    public Light[] redSpeed;
    public Light[] yellowSpeed;
    public Light[] greenSpeed;


    [Header("Лампа прогресса")]
    public bool VisibleProgress;
    public Light[] redWay;
    public Light[] yellowWay;
    public Light[] greenWay;
    /// <summary>
    /// Starts false, so the first EnableDisableLights call turns the spotlight on.
    /// </summary>
    private bool enableLigths;

    void Awake()
    {
        if (spedSC != null) { spedSC.updSpeed += UpdateSpeed; spedSC.switchColorSpeed += SwitchSpeedLight; }
        if (progreWay != null) { progreWay.updProgress += UpdateProg; progreWay.updColorProgress += SwitchWayLight; }
    }


    // Update is called once per frame
    void Update()
    {
        // In Normal state these writes come every frame and replace whatever UpdateSpeed and
        // UpdateProg wrote.
        if (NGameMenu.Instance.State == NGameMenu.NGameMenuState.Normal)
        {
            if (speedText != null)
            {
                // Speed is divided by velocityMultiplier, rounded, and followed by the unit
                // string: speed 50 with multiplier 2 shows 25 plus the units.
                speedText.text = Mathf.Round(TrainController.Instance.speed / GlobalValues.Instance.velocityMultiplier).ToString() + string.Empty + GlobalValues.Instance.velocityUnitsString;
            }

            if (distanceText != null)
            {
                if (!TutorialScript.Instance.doNotShowProgressOnMotormansPanel)
                {
                    // Progress scale is a fraction: 0.456 becomes Mathf.Round(45.6) and is shown
                    // as 46%.
                    distanceText.text = Mathf.Round(GameController.Instance.playerProgressScale * 100) + "%";
                }
                else
                {
                    distanceText.text = string.Empty;
                }
            }
        }
    }


    /// <summary>
    /// Returns the new state, true when the spotlight is now on; the activeSelf checks skip
    /// SetActive calls that would change nothing.
    /// </summary>
    public bool EnableDisableLights()
    {
        if (enableLigths)
        {
            if (spotlight.activeSelf)
            {
                spotlight.SetActive(false);
            }
            enableLigths = false;
        }
        else
        {
            if (!spotlight.activeSelf)
            {
                spotlight.SetActive(true);
            }
            enableLigths = true;
        }

        return enableLigths;
    }

    //Switch And dissable SpeedLight
    void SwitchSpeedLight(int id)
    {
        // Id 0 lights the green speed lamps and darkens the red ones, and id 1 does the reverse.
        // Other ids change nothing, and this method never touches the yellow speed lamps.
        switch (id)
        {
            case 0:
                DisableSpeedLight(0, true);
                DisableSpeedLight(1, false);

                break;

            case 1:
                DisableSpeedLight(0, false);
                DisableSpeedLight(1, true);
                break;
        }
    }

    void DisableSpeedLight(int id, bool en)
    {
        // Despite the name, en decides on or off: true enables the chosen group.
        if (id == 0)
        {
            if (greenSpeed.Length > 0)
            {
                for (int i = 0; i < greenSpeed.Length; i++)
                {
                    greenSpeed[i].enabled = en;
                }
            }
        }

        if (id == 1)
        {
            if (redSpeed.Length > 0)
            {
                for (int i = 0; i < redSpeed.Length; i++)
                {
                    redSpeed[i].enabled = en;
                }
            }
        }
    }


    //Switch And dissable ProgressLight
    void SwitchWayLight(int id)
    {
        // Exactly one of the three progress groups ends lit: 0 green, 1 yellow, 2 red. Any other
        // id leaves all lamps as they were.
        switch (id)
        {
            case 0:
                DisableWayLight(0, true);
                DisableWayLight(1, false);
                DisableWayLight(2, false);
                break;

            case 1:
                DisableWayLight(0, false);
                DisableWayLight(1, true);
                DisableWayLight(2, false);
                break;

            case 2:
                DisableWayLight(0, false);
                DisableWayLight(1, false);
                DisableWayLight(2, true);
                break;
        }
    }

    void DisableWayLight(int id, bool en)
    {
        if (id == 0)
        {
            if (greenWay.Length > 0)
            {
                for (int i = 0; i < greenWay.Length; i++)
                {
                    greenWay[i].enabled = en;
                }
            }
        }

        if (id == 1)
        {
            if (yellowWay.Length > 0)
            {
                for (int i = 0; i < yellowWay.Length; i++)
                {
                    yellowWay[i].enabled = en;
                }
            }
        }

        if (id == 2)
        {
            if (redWay.Length > 0)
            {
                for (int i = 0; i < redWay.Length; i++)
                {
                    redWay[i].enabled = en;
                }
            }
        }
    }

    void UpdateSpeed(float sped)
    {
        // The int cast truncates, so 59.9 shows as 59, unlike the rounding in Update, and no unit
        // is added.
        speedText.text = (int)sped + "";
    }

    void UpdateProg(float prog)
    {
        distanceText.text = (int)prog + "%";
    }
}
