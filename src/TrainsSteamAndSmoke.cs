/*
 * Animates a locomotive's steam jets and chimney smoke from its speed and throttle. Awake caches
 * the particle modules. FixedUpdate derives a speed share and sets the smoke's rate, lifetime and
 * start speed from it. While gas is on, a puff phase toggles every half wheel revolution, and in
 * that phase the steam emits and the smoke is bigger, white and faster. With gas off, the steam
 * stops and the smoke stays small and grey.
 */
using UnityEngine;

public class TrainsSteamAndSmoke : MonoBehaviour {
    [Header("Пар")]
    [SerializeField] public ParticleSystem[] steamPSs;
    [Header("Дым")]
    [SerializeField] public ParticleSystem smokeGO;
    [Header("Скрипт вращения колес паровоза")]
    [SerializeField] public WheelRollRoll whelRollScript;

    [SerializeField] public float steamDelay = 0.5f;
    [SerializeField] public float minTime = 0.05f;

    [SerializeField] public float powEmissionMultiply = 1f;
    [SerializeField] public float powLifetimeMultiply = 2f;
    [SerializeField] public float powStartSpeedMultiply = 2f;

    [SerializeField] public float delayMul = 0.8f;

    [SerializeField] public float minLifeTimeOfSmoke = 0.1f;
    [SerializeField] public float maxLifeTimeOfSmoke = 2f;
    [SerializeField] public float minEmissionRateOfSmoke = 100f;
    [SerializeField] public float maxEmissionRateOfSmoke = 1000f;
    [SerializeField] public float minStartSpeedOfSmoke = 6f;
    [SerializeField] public float maxStartSpeedOfSmoke = 10f;

    [SerializeField] public float minLifeTimeOfSteam = 0.06f;
    [SerializeField] public float maxLifeTimeOfSteam = 0.3f;
    [SerializeField] public float minEmissionRateOfSteam = 50f;
    [SerializeField] public float maxEmissionRateOfSteam = 250f;

    [SerializeField] public float startSizeOfSmokeBig = 5f;
    [SerializeField] public float startSizeOfSmokeSmall = 4f;


    ParticleSystem.EmissionModule emissionSmoke;
    ParticleSystem.MainModule mainSmoke;

    ParticleSystem.EmissionModule[] emissionSteams;
    ParticleSystem.MainModule[] mainSteams;

    int i,j;

    public float realSpeed;
    public float speedShare;

    public bool needSteamRealtimeUpdate;
    public bool switchingOn;

    public float timer;
    public bool steamAndSmokePinPong;
    float particlesStartSpeed;

    void Awake() {
        needSteamRealtimeUpdate = false;
        steamAndSmokePinPong = true;
        switchingOn = false;
        // Falls back to a WheelRollRoll on the same object, whose rps drives the puff timing.
        if (whelRollScript == null) whelRollScript = gameObject.GetComponent<WheelRollRoll>();

        // Module structs act as handles: writing their properties changes the particle system, so
        // they are fetched once and written on every step.
        emissionSmoke = smokeGO.emission;
        mainSmoke = smokeGO.main;

        emissionSteams = new ParticleSystem.EmissionModule[steamPSs.Length];
        mainSteams = new ParticleSystem.MainModule[steamPSs.Length];

        for (j = 0; j < steamPSs.Length; j++) {
            emissionSteams[j] = steamPSs[j].emission;
            mainSteams[j] = steamPSs[j].main;
        }

        timer = 0f;
    }

    void FixedUpdate() {

        // During a crash, speed comes from the first wagon's rigidbody velocity in place of the
        // controller's speed.
        if (TrainController.Instance.epicCrash) {
            realSpeed = TrainController.Instance.wagonsRB[0].velocity.magnitude;
        } else {
            realSpeed = TrainController.Instance.speed;
        }

        // This reads speedShare before the next line updates it, so the value is from the previous
        // step (0 on the first step).
        particlesStartSpeed = (maxStartSpeedOfSmoke - minStartSpeedOfSmoke) * Mathf.Pow(1 - speedShare, powStartSpeedMultiply) + minStartSpeedOfSmoke;
        speedShare = (realSpeed) / TrainController.Instance.maxSpeed;

        // Half a wheel revolution: at rps 2 the phase toggles every 0.25 s.
        steamDelay = 1f / whelRollScript.rps / 2f;
        // Rate runs from min at rest to max at maxSpeed, while lifetime and start speed run the
        // other way. With the defaults and share 0.5, rate is 100 + 900 × 0.5 = 550 and lifetime
        // is 0.1 + 1.9 × 0.25 = 0.575.
        emissionSmoke.rateOverTime = (int)((maxEmissionRateOfSmoke - minEmissionRateOfSmoke) * Mathf.Pow(speedShare, 1 / powEmissionMultiply) + minEmissionRateOfSmoke);
        mainSmoke.startLifetime = (maxLifeTimeOfSmoke - minLifeTimeOfSmoke) * Mathf.Pow(1 - speedShare, powLifetimeMultiply) + minLifeTimeOfSmoke;

        // This value lasts only when gas is on and the off phase is skipped; every other branch
        // overwrites startSpeed.
        mainSmoke.startSpeed = (maxStartSpeedOfSmoke - minStartSpeedOfSmoke) * Mathf.Pow(1 - speedShare, powStartSpeedMultiply) + minStartSpeedOfSmoke;

        if (TrainController.Instance.gas) {
            // Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so the timer advances
            // in physics steps.
            timer += Time.deltaTime;
            if (timer > steamDelay) {
                timer = 0f;
                if (steamAndSmokePinPong) {
                    steamAndSmokePinPong = false;
                } else {
                    steamAndSmokePinPong = true;
                }
            }

            // In the puff phase, steam rate rises and steam lifetime falls with speed, and smoke
            // start speed gains up to 50% extra at maxSpeed.
            if (steamAndSmokePinPong) {
                for (j = 0; j < steamPSs.Length; j++) {
                    emissionSteams[j].rateOverTime = (int)((maxEmissionRateOfSteam - minEmissionRateOfSteam) * Mathf.Pow(speedShare, 1 / powEmissionMultiply) + minEmissionRateOfSteam);
                    mainSteams[j].startLifetime = (maxLifeTimeOfSteam - minLifeTimeOfSteam) * Mathf.Pow(1 - speedShare, powLifetimeMultiply) + minLifeTimeOfSteam;
                }

                mainSmoke.startSize = startSizeOfSmokeBig;
                mainSmoke.startColor = new Color(1, 1, 1, 1);
                mainSmoke.startSpeed = particlesStartSpeed * (1 + speedShare / 2f);
            } else {
                // When half a revolution is no longer than one step, the off phase is not applied,
                // so the steam keeps its puff settings.
                if (steamDelay > Time.deltaTime) {
                    for (j = 0; j < steamPSs.Length; j++) {
                        emissionSteams[j].rateOverTime = 0;
                    }
                    mainSmoke.startSize = startSizeOfSmokeSmall;
                    mainSmoke.startColor = new Color(0.5f, 0.5f, 0.5f, 1f);
                    mainSmoke.startSpeed = particlesStartSpeed;
                }
            }
        } else {
            // Resetting the timer and the phase means the next throttle-up begins on a puff.
            timer = 0f;
            steamAndSmokePinPong = true;
            for (j = 0; j < steamPSs.Length; j++) {
                emissionSteams[j].rateOverTime = 0;
            }
            mainSmoke.startSize = startSizeOfSmokeSmall;
            mainSmoke.startColor = new Color(0.5f, 0.5f, 0.5f, 1f);
            mainSmoke.startSpeed = particlesStartSpeed;
        }

    }
}
