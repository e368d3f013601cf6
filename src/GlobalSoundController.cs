/*
 * Holds the scene's audio mixer and audio sources as a singleton. Start pushes the saved music and
 * effects volumes into the mixer. The play methods start individual sounds, and the two
 * random-music methods report the chosen clip's length.
 */
using UnityEngine;
using UnityEngine.Audio;

public class GlobalSoundController : MonoBehaviour
{
    //Синглтон
    public static GlobalSoundController Instance;

    [Header("Микшер")]
    public AudioMixer mixer;
    [Header("Музыка")]
    public AudioSource[] menuMusic;
    public AudioSource[] gameMusic;

    [Header("Эффекты")]
    public AudioSource MusicVolumeTestSound;
    public AudioSource EffectsVolumeTestSound;
    public AudioSource buttonSound;
    public AudioSource switchSound;
    public AudioSource tutorialStepSound;
    public AudioSource winWindowSound;
    public AudioSource failWindowSound;
    public AudioSource endGameInformationSound;
    public AudioSource ticketSound;
    public AudioSource starSound;

    void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        ChangeMusicVolume();
        ChangeEffectsVolume();
    }
    public void ChangeMusicVolume()
    {
        // The linear setting is converted to decibels and written to the mixer parameter
        // "MusicVolume".
        mixer.SetFloat("MusicVolume", LinearToDeciBells(UserSettings.MusicVolume));
    }
    public void ChangeEffectsVolume()
    {
        mixer.SetFloat("EffectsVolume", LinearToDeciBells(UserSettings.SoundVolume));
    }

    public float LinearToDeciBells(float linearVolume)
    {
        // 20·log10 maps 1 to 0 dB, 0.5 to about -6 dB and 0.1 to -20 dB.
        float dbVolume = 20.0f * Mathf.Log10(linearVolume);
        // A volume of 0 gives negative infinity, which fails this check and is floored at -80 dB,
        // as is anything below 0.0001.
        if (dbVolume > -80.0f) return dbVolume;
        else return -80f;
    }

    public void PlayButtonSound()
    {
        buttonSound.Play();
    }
    public void PlaySwitchSound()
    {
        switchSound.Play();
    }
    public void PlayTutorialStepSound()
    {
        tutorialStepSound.Play();
    }
    public void PlayWinWindowSound()
    {
        winWindowSound.Play();
    }
    public void PlayFailWindowSound()
    {
        failWindowSound.Play();
    }
    public void PlayEndGameInformationSound()
    {
        endGameInformationSound.Play();
    }
    public void PlayTicketSound()
    {
        ticketSound.Play();
    }
    public void PlayStarSound()
    {
        starSound.Play();
    }
    public void PlayMusicVolumeTestSound()
    {
        MusicVolumeTestSound.Play();
    }
    public void PlayEffectsVolumeTestSound()
    {
        EffectsVolumeTestSound.Play();
    }

    public float PlaySomeMenuMusic()
    {
        // Picks one source at random and returns its clip length in seconds. The array needs at
        // least one entry, since index 0 is used even when it is empty.
        int i = Random.Range(0, menuMusic.Length);
        menuMusic[i].Play();
        return menuMusic[i].clip.length;
    }                

    public float PlaySomeGameMusic()
    {
        int i = Random.Range(0, gameMusic.Length);
        gameMusic[i].Play();
        return gameMusic[i].clip.length;
    }              

    
}
