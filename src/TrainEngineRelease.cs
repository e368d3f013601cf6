/*
 * Drives the player's train each physics step: the slider sets a target speed that the current
 * speed eases toward, and every carriage is turned toward its own target and pushed forward at
 * that speed through its Rigidbody. While the route's current point is a station block, it
 * measures how far the train's front marker is from the platform's stop marker. Inside the stop
 * zone it shows a progress bar, and once the train halts there it scores the stop by where the
 * train landed. WayController fills in the station fields (platformFrontPoints,
 * currentStationTransform, noPenalty) as stations spawn. Score multiplier changes go to
 * ScoreController.Instance.koefMg.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TrainEngineRelease : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so other scripts reach whichever instance woke last through it.
    /// </summary>
    public static TrainEngineRelease Instance;


    public bool isEventTrain;
    public string speedometer;
    public RouteController follower;
    public Slider Slider;

    /// <summary>
    /// Multiplier from internal speed units to the speedometer text; Awake overwrites this default
    /// with 2.34 when the "metric" preference is 0, else with 3.9.
    /// </summary>
    public float koefSpeed = 3.9f;

    /// <summary>
    /// True while the train is inside a station's stop zone or after StopTrain; the halt check in
    /// FixedUpdate scores a stop only while this is set.
    /// </summary>
    public bool Stop = false;
    /// <summary>
    /// Set when the train stops at the last station or the fail timer runs out; it also keeps the
    /// fail branch from ending the run twice.
    /// </summary>
    public bool isFinish = false;
    public bool manualStop = false;

    [Header("Для остановки в нужном месте")]

    public GameObject progressBar;
    public RectTransform trainIcon;
    public Transform platformFrontPoints;
    public Transform currentStationTransform;
    public Transform[] platformFrontForWagonPoints;
    public Transform platformFrontForCurrentTrain;
    /// <summary>
    /// Full width of the stop zone, which reaches stopAreaRange / 2 to either side of the platform
    /// marker.
    /// </summary>
    public float stopAreaRange;
    /// <summary>
    /// Offset from the platform marker to the train's front marker. Its length decides whether the
    /// train is in the zone, and its direction along the station's forward axis decides on which
    /// side.
    /// </summary>
    public Vector3 stopDistInRange;

    /// <summary>
    /// Train position within the stop zone from 0 to 1, or -1 before it has been measured; the halt
    /// check scores only when the value lies in 0..1.
    /// </summary>
    float stopProgressLerp = -1;

    /// <summary>
    /// Set once the train has been scored or penalised at the current station, so the overshoot
    /// penalty applies once; WayController clears it when a new station is spawned.
    /// </summary>
    public bool noPenalty = false;
    /// <summary>
    /// Raised when the train overshoots the last station; FixedUpdate then counts failTimer down
    /// and ends the run.
    /// </summary>
    public bool epicFail = false;
    private float failTimer = 2f;

    /// <summary>
    /// Replaced in Start by the selected train's MaxSpeed divided by 3.9, so it is in internal
    /// units.
    /// </summary>
    public float maxSpeed = 40;
    public string displaySpeed = string.Empty;
    public float speed;
    public float angularSpeed;

    public float acceleration;
    public float Duration;

    [Header("ускорение поезда")]
    public float userAcceleration = 1f;
    [Header("тормоз поезда")]
    public float userDrag = 1f;


    float val;
    public Transform[] carriages;
    public Transform[] carriageTargets;
    public Transform target;

    public Transform stopPoint;
    float dist;

    public TrainInformation[] allTrainInfo;

    /// <summary>
    /// When set, carriages steer only in the horizontal plane and keep the height of the first
    /// carriage recorded in Start.
    /// </summary>
    public bool fixY;
    float fixedY;
    /// <summary>
    /// When set, MoveRotation forces each carriage's rotation to identity instead of turning it
    /// toward its target.
    /// </summary>
    public bool resp;

    Vector3 t;
    Vector3 pos;
    Quaternion toRot;
    Quaternion rot;

    /// <summary>
    /// Filled in Start in the same order as carriages; carriages, carriageTargets and this list are
    /// indexed together, so their lengths have to match.
    /// </summary>
    public List<Rigidbody> rbCarriages = new List<Rigidbody>();

    float lastSpeed;
    /// <summary>
    /// Speed is divided by this to get the follower's damper in FixedUpdate.
    /// </summary>
    private float dumperDistanceKoef = 13;

    float distanceForStop;
    float startSpeed;

    public Text koefTextMiniGames;
    public GameObject rootkoefTextMiniGames;

    void Awake()
    {
        TrainEngineRelease.Instance = this;

        // The stored "metric" setting defaults to 1 when missing, which selects 3.9.
        if(PlayerPrefsHelper.GetInt("metric", 1) == 0){
            koefSpeed = 2.34f;
        }else{
            koefSpeed = 3.9f;
        }
        if (follower)
        {
            target = follower.target;
        }
    }

      void Start()
    {
        EventAgregator.Invoke("TrainEngineInstance");
        // Height used by fixY, taken from the first carriage, so carriages needs at least one
        // entry.
        fixedY = carriages[0].transform.position.y;
        for (int i = 0; i < carriages.Length; i++)
        {
            rbCarriages.Add(carriages[i].GetComponent<Rigidbody>());
        }

        val = acceleration;
        // E.g. a listed MaxSpeed of 78 gives an internal maxSpeed of 20, which the speedometer
        // shows as 78.0 with koefSpeed 3.9 or as 46.8 with 2.34.
        maxSpeed = allTrainInfo[GamePlayController.Instance.trainNumber].MaxSpeed / 3.9f;
        
        // In test mode the wagon marker is picked by the gameplay train number, otherwise by the
        // selected train; either index has to lie within platformFrontForWagonPoints.
        if(GamePlayController.Instance.TestTrains)
        {
            platformFrontForCurrentTrain = platformFrontForWagonPoints[GamePlayController.Instance.trainNumber];
        }
        else
        {
            platformFrontForCurrentTrain = platformFrontForWagonPoints[CoreGame.SelectTrains];
        }

        stopProgressLerp = -1;
    }

    internal int stationCount = 0;

    public void FixedUpdate()

    {
        // Station logic runs only when a platform marker is known and the route's current point is
        // an itemWay whose block is a station; otherwise the progress bar is just hidden.
        if (platformFrontPoints != null && RouteController.Instance.currentPoint.GetComponent<itemWay>() != null && RouteController.Instance.currentPoint.GetComponent<itemWay>().tb.ItemType == TileBlock.TypeBlock.Station)
        {
            //progress bar
            stopDistInRange = platformFrontForCurrentTrain.position - platformFrontPoints.position;
            // Inside the zone, the first step only shows the bar, unless this station was already
            // scored. Later steps move the train icon along it.
            if (stopDistInRange.magnitude <= stopAreaRange / 2)
            {
                if (!progressBar.activeSelf)
                {
                    if (!platformFrontPoints.transform.GetComponentInParent<TileBlock>().checkedStantion)
                        progressBar.SetActive(true);
                }
                else if (currentStationTransform != null)
                {
                    // Maps the signed offset onto 0..1 across the zone: with stopAreaRange 10 and
                    // an offset of length 3, a dot of 1 gives (5 + 3) / 10 = 0.8 and a dot of -1
                    // gives 0.2.
                    stopProgressLerp = (stopAreaRange / 2 + stopDistInRange.magnitude * Vector3.Dot(currentStationTransform.forward, stopDistInRange.normalized)) / stopAreaRange;
                    trainIcon.anchoredPosition = new Vector2(stopProgressLerp * progressBar.GetComponent<RectTransform>().rect.width, 0);
                }

                if (!Stop)
                    Stop = true;
            }
            else
            {
                // Outside the zone, a positive dot means the front marker lies ahead of the
                // platform along the station's forward axis, so the train has run past it.
                if (Vector3.Dot(currentStationTransform.forward, stopDistInRange.normalized) > 0)
                {
                    // An overshoot costs -0.5 once per station, and none while StationsCount is 1
                    // or less.
                    if (!noPenalty && WayController.Instance.StationsCount > 1)
                    {
                        koefScoreMultiply(-0.5f);
                        noPenalty = true;
                    }
                    // Overshooting once StationsCount has reached the number of station blocks
                    // hides the slider and starts the fail countdown.
                    if (WayController.Instance.StationsCount >= WayController.Instance.StationBlock.Count)
                    {
                        Slider.value = 0;
                        Slider.gameObject.SetActive(false);
                        epicFail = true;
                    }
                }

                if (progressBar.activeSelf)
                    progressBar.SetActive(false);
                // Leaving the zone clears Stop unless the current block has _needProgressCheck
                // set.
                if (Stop && !RouteController.Instance.currentPoint.GetComponent<itemWay>().tb._needProgressCheck)
                    Stop = false;
            }
        }
        else
        {
            if (progressBar.activeSelf)
                progressBar.SetActive(false);
        }

        // Everything below runs only while the menu reports normal play.
        if (NGameMenu.Instance.State == NGameMenu.NGameMenuState.Normal) //если игра идет
        {
            // Holding Q, Z or 0 overrides the speed: Q jumps to maxSpeed, Z sets it to 1, and 0
            // raises maxSpeed to 400 for the rest of the run.
            if (Input.GetKey(KeyCode.Q))
            {
                speed = maxSpeed;
            }

            if (Input.GetKey(KeyCode.Z))
            {
                speed = 1;
            }

            if (Input.GetKey(KeyCode.Alpha0))
            {
                maxSpeed = 400;
            }

            // Eases toward maxSpeed × slider. When accelerating, the rate is userAcceleration.
            // When braking, the rate is userDrag + (speed / maxSpeed) × (1 - userDrag): with
            // userDrag 0.5 that is 1 at full speed and 0.5 near standstill.
            if (Slider.value > 0.01f)
                speed = Mathf.Lerp(speed, maxSpeed * Slider.value, Time.deltaTime * userAcceleration);
            else
                speed = Mathf.Lerp(speed, maxSpeed * Slider.value, Time.deltaTime * (userDrag + (speed / maxSpeed) * (1 - userDrag)));
            
            // A halt (speed at most 0.1) inside the zone of a station not yet scored counts as the
            // stop. checkedStantion is set first, so this block runs once per station.
            if (speed <= 0.1f && Stop && platformFrontPoints != null && !platformFrontPoints.transform.GetComponentInParent<TileBlock>().checkedStantion)
            {
                platformFrontPoints.transform.GetComponentInParent<TileBlock>().checkedStantion = true;
                speed = 0;
                // Scoring by landing position: the outer 10% on either side gives -0.25, 0.4 to
                // 0.6 gives +0.25, and anything else leaves the multiplier as it is. E.g. 0.55
                // earns +0.25 and 0.95 loses 0.25.
                if (stopProgressLerp >= 0 && stopProgressLerp <= 1 && progressBar.gameObject.activeSelf)
                {
                    if (stopProgressLerp <= 0.1f || stopProgressLerp >= 0.9f)
                    {
                        koefScoreMultiply(-0.25f);
                    }
                    else if (stopProgressLerp >= 0.4f && stopProgressLerp <= 0.6f)
                    {
                        koefScoreMultiply(0.25f);
                    }
                    else { }
                    // Marks the station as handled so a later overshoot check does not penalise it
                    // as well.
                    if (!noPenalty)
                        noPenalty = true;
                }

                if (progressBar.gameObject.activeSelf) progressBar.gameObject.SetActive(false);
                Stop = false;
                Slider.value = 0;
                // Stopping when StationsCount has reached the number of station blocks ends the
                // line.
                if (WayController.Instance.StationsCount >= WayController.Instance.StationBlock.Count)
                    isFinish = true;


                // Only while the slider is still shown, control passes to StationController with
                // this station's cameras and the slider is hidden.
                if (Slider.gameObject.activeSelf)
                {
                    StationController.Instance.ActiveBttnOpnDr();
                    StationController.Instance.StationCameras = platformFrontPoints.transform.GetComponentInParent<TileBlock>().stationCameras;
                    Slider.gameObject.SetActive(false);
                }
            }

            if (epicFail)
            {
                // failTimer starts at 2, so the run ends about two seconds after the overshoot;
                // isFinish keeps it from firing again.
                failTimer -= Time.deltaTime;

                if(failTimer < 0 && !isFinish)
                {
                    ScoreController.Instance.arrivalsPlayerTimeInSeconds = TimeTable.Instance.myNowTime;
                    Debug.Log("BAD FINISH!!!!");
                    isFinish = true;
                    NGameMenu.Instance.OnWon();
                    ScoreController.Instance.Scoring(true);
                }
            }

            // E.g. an internal speed of 20 with koefSpeed 3.9 reads "78.0" followed by
            // displaySpeed.
            speedometer = ((speed * koefSpeed).ToString("0.0") + displaySpeed);
            if (follower)
            {
                // The damper grows with speed but never drops below 5: speed 130 gives 10, while
                // speed 40 gives about 3.08 and is raised to 5.
                follower.damper = speed / dumperDistanceKoef;
                if (follower.damper < 5)
                {
                    follower.damper = 5;
                }
            }

            // The turning rate has a floor of 10 so carriages still steer when nearly stopped.
            angularSpeed = speed;
            if (angularSpeed < 10)
            {
                angularSpeed = 10;
            }

            // Within 5 units of stopPoint while Stop is set, acceleration is set to 1.
            if (Stop && stopPoint != null)
            {
                dist = Vector3.Distance(carriages[0].transform.position, stopPoint.transform.position);
                if (dist < 5)
                {
                    acceleration = 1;
                }
            }

            // Each carriage steers toward its own target, so the train follows the path as a
            // chain.
            for (int i = 0; i < carriages.Length; i++)
            {
                MoveRotation(carriages[i], carriageTargets[i], rbCarriages[i]);
            }
        }

    }


    /// <summary>
    /// Turns a carriage toward its target, then advances it along its new forward direction by
    /// speed × deltaTime through its Rigidbody.
    /// </summary>
    private void MoveRotation(Transform tr, Transform targ, Rigidbody rb)
    {
        t = targ.position - tr.position;
        if (fixY)
        {
            t.y = 0;
        }

        toRot = Quaternion.LookRotation(t);

        if (follower)
        {
            // Leans the carriage by the follower's Roll scaled with the square of the speed
            // fraction: at half of maxSpeed the factor is 0.25, so z = Roll × -375.
            toRot = Quaternion.Euler(toRot.eulerAngles.x, toRot.eulerAngles.y, follower.Roll * ((speed * speed) / (maxSpeed * maxSpeed)) * -1500);
        }

        if (resp)
        {
            rot = Quaternion.identity;
        }
        else
        {
            // Quaternion.Lerp clamps its factor to 1. With a step of 0.02 and the minimum
            // angularSpeed of 10, the factor is already 1, so the carriage snaps straight onto
            // toRot.
            rot = Quaternion.Lerp(tr.rotation, toRot, Time.deltaTime * 5 * angularSpeed);
        }

        tr.rotation = rot;

        // The move uses the rotation just applied, so the carriage travels along its updated
        // heading.
        pos = tr.position + tr.forward * speed * Time.deltaTime;
        if (fixY)
        {
            pos.y = fixedY;
        }
        rb.MovePosition(pos);
    }

    /// <summary>
    /// Stops the conductor, counts the station in stationCount and sets Stop so the next halt can
    /// be scored.
    /// </summary>
    public void StopTrain()
    {
        Konductor_Controller.Instance.StopKonductorPlay();
        stationCount++;
        Stop = true;
    }

    /// <summary>
    /// Adds mul to ScoreController's multiplier and flashes the change in green for a gain or red
    /// for a loss. E.g. 0.25 shows "+0.25x!", and -0.5 shows "-0.5x!" because ToString supplies the
    /// minus.
    /// </summary>
    private void koefScoreMultiply(float mul)
    {
        if (mul > 0) koefTextMiniGames.color = Color.green;
        else if (mul < 0) koefTextMiniGames.color = Color.red;
        else { }

        koefTextMiniGames.text = mul > 0 ? "+" + mul.ToString() + "x!" : "" + mul.ToString() + "x!";
        ScoreController.Instance.koefMg += mul;
        rootkoefTextMiniGames.gameObject.SetActive(true);
        
        // Fades the label's CanvasGroup in over 2 seconds, then out over 2 seconds, and then hides
        // it.
        LeanTween.alphaCanvas(rootkoefTextMiniGames.GetComponent<CanvasGroup>(), 1, 2).setOnComplete(x =>
        {
            LeanTween.alphaCanvas(rootkoefTextMiniGames.GetComponent<CanvasGroup>(), 0, 2).setOnComplete(y => 
            {
                rootkoefTextMiniGames.gameObject.SetActive(false);
            });
        });
    }
}
