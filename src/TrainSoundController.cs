/*
 * Drives the train's audio from the shared TrainController state and the player's position. Update
 * switches the mixer between the inside and outside groups when playerIs changes. It then fades
 * the brake and horn loops in and out, and scales the rolling sounds' volume and pitch with speed.
 * Other scripts fire one-shot sounds through the public Start and Play methods, and they switch
 * the horn by way of the horn flag that Update reads. Instance is set in Awake, so callers reach
 * this component only after it has woken.
 */
using UnityEngine.Audio;
using UnityEngine;

public class TrainSoundController : MonoBehaviour {
    /// <summary>
    /// Holds whichever instance ran Awake last, so with several controllers in a scene only that
    /// one is reachable.
    /// </summary>
    public static TrainSoundController Instance;

    [Header("Микшер и слайдеры")]
    [SerializeField] public AudioMixer mixer;


    [Header("Что это у нас за поезд?")]
    public TrainType thisTrainIs;

    [Header("Где игрок?")]
    public PlayerState playerIs;

    [Header("Для скриптов:")]
    public bool outsideTemp;
    /// <summary>
    /// Update reads this every frame, and StartHornSound and EndHornSound set it; the horn then
    /// fades in or out from there.
    /// </summary>
    public bool horn;

    /// <summary>
    /// One loop counter shared by every loop in Update.
    /// </summary>
    int k;
    /// <summary>
    /// A multiplier on the rolling sounds that eases toward 0 while extraBrake is on and toward 1
    /// otherwise. It starts at 0, so the rolling sounds fade in after load.
    /// </summary>
    float globalWayVolumeForBrake;

    [Header("Все звуки поезда:")]
    [SerializeField] public AudioSource[] waySounds;
    [SerializeField] public AudioSource[] EngineSounds;
    [SerializeField] public AudioSource[] TransformatorSounds;
    [SerializeField] public AudioSource[] KompressorSounds;
    [SerializeField] public AudioSource[] BreakSounds;
    [SerializeField] public AudioSource[] ChuhChuhSounds;
    [SerializeField] public AudioSource[] SteamSounds;
    [SerializeField] public AudioSource[] HornSounds;
    [SerializeField] public AudioSource[] TootSounds;
    [SerializeField] public AudioSource[] DoorsOpenSounds;
    [SerializeField] public AudioSource[] DoorsCloseSounds;
    [SerializeField] public AudioSource CrashSound;

    /// <summary>
    /// This is the fraction of maxSpeed below which rolling volume scales with speed. With maxSpeed
    /// 50, 0.1 gives a threshold of 5.
    /// </summary>
    [SerializeField] public float velocityMaxShareForWaySound = 0.1f;
    [SerializeField] public float velocityMaxShareForBreakSound = 0.05f;
    /// <summary>
    /// The pitch range for the rolling sounds; Mathf.Lerp clamps its factor, so pitch stays inside
    /// it.
    /// </summary>
    [SerializeField] public float pitchMin = 0.1f;
    [SerializeField] public float pitchMax = 2f;
    /// <summary>
    /// Used as Time.deltaTime times rate in Lerp, so each frame closes that share of the remaining
    /// gap. At 5 and 0.02 s per frame, the gap closes by 10%.
    /// </summary>
    [SerializeField] public float speedOfBrakeVolumeFade = 5;
    [SerializeField] public float speedOfHornVolumeFade = 5;
    [SerializeField] public float speedOfWayVolumeFade = 5;


    void Awake() {
        Instance = this;
    }

    // Use this for initialization
    void Start() {
        horn = false;

        // -80 dB silences a mixer group and 0 dB leaves it at its set level, so only one of inside
        // and outside is audible. The names must match parameters exposed on the mixer.
        switch (playerIs) {
            case PlayerState.Inside:
                mixer.SetFloat("InsideVolume", 0f);
                mixer.SetFloat("OutsideVolume", -80f);
                outsideTemp = false;
                break;

            case PlayerState.Outside:
                mixer.SetFloat("InsideVolume", -80f);
                mixer.SetFloat("OutsideVolume", 0f);
                outsideTemp = true;
                break;
        }
    }

    // Update is called once per frame
    void Update() {
        switch (playerIs) {
            case PlayerState.Inside:
                if (outsideTemp) {
                    mixer.SetFloat("InsideVolume", 0f);
                    mixer.SetFloat("OutsideVolume", -80f);
                    outsideTemp = false;
                }
                break;

            case PlayerState.Outside:
                if (!outsideTemp) {
                    mixer.SetFloat("InsideVolume", -80f);
                    mixer.SetFloat("OutsideVolume", 0f);
                    outsideTemp = true;
                }
                break;
        }

        // The first source's isPlaying stands for the whole array, because all brake sources start
        // and stop together.
        if (BreakSounds.Length > 0) {
            if (TrainController.Instance.extraBrake && TrainController.Instance.speed > 0) {
                // The sources start at volume 0 and fade up over the following frames, so braking
                // does not begin with a jump in loudness.
                if (!BreakSounds[0].isPlaying) {
                    for (k = 0; k < BreakSounds.Length; k++) {
                        BreakSounds[k].volume = 0f;
                        BreakSounds[k].Play();
                    }
                } else {
                    for (k = 0; k < BreakSounds.Length; k++) {
                        // Above the speed threshold the brake sound eases toward full volume.
                        if (TrainController.Instance.speed > TrainController.Instance.maxSpeed * velocityMaxShareForBreakSound) {
                            BreakSounds[k].volume = Mathf.Lerp(BreakSounds[k].volume, 1f, Time.deltaTime * speedOfBrakeVolumeFade);
                        } else {
                            // Below the threshold the volume fades toward a level scaled by speed.
                            // Example with share 0.05 and maxSpeed 50: threshold 2.5, speed 1.25
                            // gives 0.5.
                            BreakSounds[k].volume = Mathf.Lerp(BreakSounds[k].volume, TrainController.Instance.speed / (TrainController.Instance.maxSpeed * velocityMaxShareForBreakSound), Time.deltaTime * speedOfBrakeVolumeFade);
                        }
                    }
                }
            } else if (BreakSounds[0].isPlaying) {
                // Once the brake is released, volume eases toward 0, and below the threshold it is
                // also scaled by speed, so a nearly stopped train goes quiet faster.
                for (k = 0; k < BreakSounds.Length; k++) {
                    if (TrainController.Instance.speed > TrainController.Instance.maxSpeed * velocityMaxShareForBreakSound) {
                        BreakSounds[k].volume = Mathf.Lerp(BreakSounds[k].volume, 0f, Time.deltaTime * speedOfBrakeVolumeFade);
                    } else {
                        BreakSounds[k].volume = Mathf.Lerp(BreakSounds[k].volume, 0f, Time.deltaTime * speedOfBrakeVolumeFade) * TrainController.Instance.speed / (TrainController.Instance.maxSpeed * velocityMaxShareForBreakSound);
                    }
                }
                // When the first source is nearly silent, every brake source stops together.
                if (BreakSounds[0].volume < 0.05f) {
                    for (k = 0; k < BreakSounds.Length; k++) {
                        BreakSounds[k].Stop();
                    }
                }
            }
        }

        if (HornSounds.Length > 0) {
            if (horn) {
                if (!HornSounds[0].isPlaying) {
                    for (k = 0; k < HornSounds.Length; k++) {
                        HornSounds[k].volume = 0f;
                        HornSounds[k].Play();
                    }
                } else {
                    for (k = 0; k < HornSounds.Length; k++) {
                        // The horn fades in at twice the rate it fades out.
                        HornSounds[k].volume = Mathf.Lerp(HornSounds[k].volume, 1f, Time.deltaTime * speedOfHornVolumeFade * 2f);
                    }
                }
            } else if (HornSounds[0].isPlaying) {
                for (k = 0; k < HornSounds.Length; k++) {
                    HornSounds[k].volume = Mathf.Lerp(HornSounds[k].volume, 0f, Time.deltaTime * speedOfHornVolumeFade);
                }
                if (HornSounds[0].volume < 0.05f) {
                    for (k = 0; k < HornSounds.Length; k++) {
                        HornSounds[k].Stop();
                    }
                }
            }
        }

        if (waySounds.Length > 0) {
            if (TrainController.Instance.extraBrake) {
                globalWayVolumeForBrake = Mathf.Lerp(globalWayVolumeForBrake, 0f, Time.deltaTime * speedOfWayVolumeFade);
            } else {
                globalWayVolumeForBrake = Mathf.Lerp(globalWayVolumeForBrake, 1f, Time.deltaTime * speedOfWayVolumeFade);
            }

            // Above the threshold the rolling sounds play at the multiplier's volume, with pitch
            // set by the speed share. With maxSpeed 50, speed 25 and a multiplier of 1, the factor
            // is 0.5 and pitch is 0.1 + 0.5 × 1.9 = 1.05.
            if (TrainController.Instance.speed > TrainController.Instance.maxSpeed * velocityMaxShareForWaySound) {
                for (k = 0; k < waySounds.Length; k++) {
                    if (!waySounds[k].isPlaying) {
                        waySounds[k].Play();
                    }
                    waySounds[k].volume = globalWayVolumeForBrake;
                    waySounds[k].pitch = Mathf.Lerp(pitchMin, pitchMax, TrainController.Instance.speed / TrainController.Instance.maxSpeed * globalWayVolumeForBrake);
                }
            } else if (TrainController.Instance.speed > 0) {
                for (k = 0; k < waySounds.Length; k++) {
                    if (!waySounds[k].isPlaying) {
                        waySounds[k].Play();
                    }
                    waySounds[k].volume = TrainController.Instance.speed /
                        (TrainController.Instance.maxSpeed * velocityMaxShareForWaySound) *
                    globalWayVolumeForBrake;
                    waySounds[k].pitch = Mathf.Lerp(pitchMin, pitchMax, TrainController.Instance.speed / TrainController.Instance.maxSpeed * globalWayVolumeForBrake);
                }
            } else if (waySounds[0].isPlaying) {
                for (k = 0; k < waySounds.Length; k++) {
                    waySounds[k].Stop();
                }
            }
        }
    }

    /// <summary>
    /// Silences the game effects and music groups, which Start and Update never set;
    /// UnmuteGameEffects puts both back to 0 dB.
    /// </summary>
    public void MuteGameEffects() {
        mixer.SetFloat("GameEffectsVolume", -80f);
        mixer.SetFloat("GameMusicVolume", -80f);
    }

    public void UnmuteGameEffects() {
        mixer.SetFloat("GameEffectsVolume", 0f);
        mixer.SetFloat("GameMusicVolume", 0f);
    }

    /// <summary>
    /// Starts every toot source at once, and AudioSource.Play restarts any source that is already
    /// playing.
    /// </summary>
    public void StartTootSound() {
        if (TootSounds.Length > 0) {
            for (int i = 0; i < TootSounds.Length; i++) {
                TootSounds[i].Play();
            }
        }
    }

    public void StartDoorsOpenSound() {
        if (DoorsOpenSounds.Length > 0) {
            for (int i = 0; i < DoorsOpenSounds.Length; i++) {
                DoorsOpenSounds[i].Play();
            }
        }
    }

    public void StartDoorsCloseSound() {
        if (DoorsCloseSounds.Length > 0) {
            for (int i = 0; i < DoorsCloseSounds.Length; i++) {
                DoorsCloseSounds[i].Play();
            }
        }
    }

    /// <summary>
    /// Only sets the flag; the horn sources start on the next Update and fade in.
    /// </summary>
    public void StartHornSound() {
        horn = true;
    }

    public void EndHornSound() {
        horn = false;
    }
    /// <summary>
    /// CrashSound has to be assigned before this is called.
    /// </summary>
    public void PlayCrashSound() {
        CrashSound.Play();
    }

    public enum PlayerState {
        Inside,
        Outside
    }

    public enum TrainType {
        SNCF,
        Sapsan,
        Mercury,
        Shinkansen,
        ER2
    }
}
