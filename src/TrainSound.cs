/*
 * Plays the train's audio: a looping engine source created in Awake, a looping crowd ambience, and
 * sources for horn, doors, the overspeed warning and fines, plus a music track picked at random.
 * Start selects clips by the train id from GameController. Each Update rescales crowd, engine and
 * music by TrainController's speed as a fraction of its maxSpeed. Outside normal play every source
 * is muted, and other scripts trigger horn, doors, warnings and view changes through the static
 * Instance.
 */
using UnityEngine;
using UnityEngine.Audio;

public class TrainSound : MonoBehaviour
{
    public static TrainSound Instance;

    public AudioClip[] clipInside;
    public AudioClip[] clipOutside;
    public AudioClip[] crowd;
    public AudioClip[] horn;
    public AudioClip[] overSpeed;
    public AudioClip[] music;

    public AudioClip doors;
    public AudioClip fine;

    public AudioSource Crowd;
    public AudioSource Horn;
    public AudioSource Doors;
    public AudioSource OverSpeed;
    public AudioSource Fine;
    public AudioSource Music;
    private AudioSource source;

    public int soundTrain;

    public AnimationCurve musicFadeSpeed;
    bool musicPlay = false;
    /// <summary>
    /// While false, the crowd is muted whenever the train is moving; CrowdArrive and CrowdGo switch
    /// it.
    /// </summary>
    bool arrive = true;

    void Awake()
    {
        Instance = this;
        // The engine loop gets its own AudioSource, created at runtime rather than assigned in the
        // inspector.
        source = gameObject.AddComponent<AudioSource>();

    }

    string googleHornAch = "YOUR_ACHIEVEMENT_ID";

    void Start()
    {
        // clipInside, clipOutside and overSpeed are indexed by this id, so each needs an entry for
        // every train id in use.
        soundTrain = GameController.Instance.IDTrain;
        source.clip = clipInside[soundTrain];
        Music.clip = music[UnityEngine.Random.Range(0, music.Length)];
        Crowd.clip = crowd[0];
        Crowd.playOnAwake = false;
        Crowd.loop = true;
        Crowd.volume = UserSettings.SoundVolume;
        Crowd.Play();
        source.playOnAwake = false;
        source.loop = true;
        source.volume = UserSettings.SoundVolume;
        source.Play();
        OverSpeed.clip = overSpeed[soundTrain];
        Fine.clip = fine;
    }

    void Update()
    {
        if (NGameMenu.Instance.State == NGameMenu.NGameMenuState.Normal) //если игра идет
        {
            if (!UserSettings.SoundEnabled)
            {
                source.mute = true;
                Crowd.mute = true;
                OverSpeed.mute = true;
                Fine.mute = true;
                Horn.mute = true;
                Doors.mute = true;
            }
            else
            {
                // The crowd stays audible at standstill or after CrowdArrive, and goes silent
                // while moving after CrowdGo.
                if (TrainController.Instance.speed != 0 && !arrive)
                    Crowd.mute = true;
                else
                    Crowd.mute = false;

                // Speed fraction drives the mix: at half of maxSpeed the crowd plays at half
                // volume, the engine loop at half volume and at pitch 1.5.
                float fadeKoef = TrainController.Instance.speed / TrainController.Instance.maxSpeed;
                Crowd.volume = UserSettings.SoundVolume * (1 - fadeKoef);
                source.volume = (fadeKoef * UserSettings.SoundVolume);
                source.pitch = (1 + fadeKoef);
                source.mute = false;
                OverSpeed.mute = false;
                OverSpeed.volume = UserSettings.SoundVolume;
                Fine.mute = false;
                Fine.volume = UserSettings.SoundVolume;
                Horn.mute = false;
                Doors.mute = false;
            }

            MusicFadeSpeed();
        }
        else
        {
            Crowd.mute = true;
            source.mute = true;
            OverSpeed.mute = true;
            Fine.mute = true;
            Horn.mute = true;
            Doors.mute = true;
            Music.mute = true;
        }
    }

    /// <summary>
    /// Swaps the engine loop between this train's inside and outside clips and the crowd between
    /// crowd[0] and crowd[1]; each loop restarts with its new clip.
    /// </summary>
    public void ChangeView(bool isInside)
    {
        if (isInside)
        {
            source.Stop();
            source.clip = clipInside[soundTrain];
            source.Play();
            Crowd.Stop();
            Crowd.clip = crowd[0];
            Crowd.Play();
        }
        else
        {
            source.Stop();
            source.clip = clipOutside[soundTrain];
            source.Play();
            Crowd.Stop();
            Crowd.clip = crowd[1];
            Crowd.Play();
        }

    }

    public void HornStart()
    {
        // Plays horn[0] at twice the sound volume. The switch sets pitch 1 for ids 0 to 2, and any
        // other id keeps its previous pitch.
        Horn.volume = UserSettings.SoundVolume * 2;
        Horn.clip = horn[0];
        switch(soundTrain)
        {
            case 0:
                Horn.pitch = 1;
            break;
            case 1:
                Horn.pitch = 1;
            break;

            case 2:
                Horn.pitch = 1;
            break;
        }
        Horn.Play();
    }

    public void HornLoop()
    {
       
        // Drops any still-scheduled Invoke of this method before switching to the looping horn[1].
        CancelInvoke("HornLoop");
        Horn.loop = true;
        Horn.clip = horn[1];
        Horn.Play();
    }

    public void HornStop()
    {
        Horn.Stop();
        // Cancelling here keeps a HornLoop scheduled through Invoke from starting after the horn
        // was stopped.
        CancelInvoke("HornLoop");
    }

    public void PlayDoors()
    {
        Doors.clip = doors;
        Doors.volume = UserSettings.SoundVolume;
        Doors.Play();
    }

    public void CrowdArrive()
    {
        arrive = true;
    }
    public void CrowdGo()
    {
        arrive = false;
    }

    public void Peeeeeee()
    {
        // The warning starts only when it is not already playing, so repeated calls don't restart
        // it.
        if (!OverSpeed.isPlaying) OverSpeed.Play();       
    }

    public void FinePlay()
    {
        Fine.Play();
    }

    void MusicFadeSpeed()
    {
        if (UserSettings.MusicEnabled)
        {
            Music.mute = false;
            float spd = TrainController.Instance.speed;
            float max = TrainController.Instance.maxSpeed;
            // InverseLerp clamps to 0..1, so the curve is sampled from 0 at standstill up to 1 at
            // maxSpeed.
            float normalValSpeed = Mathf.InverseLerp(0, max, spd);

            // Music.Play runs only on the first frame with music enabled; later frames change only
            // volume and mute.
            if (!musicPlay)
            {
                Music.Play();
                musicPlay = true;
            }
            Music.volume = musicFadeSpeed.Evaluate(normalValSpeed) * UserSettings.MusicVolume;
        }
        else Music.mute = true;
    }
}
