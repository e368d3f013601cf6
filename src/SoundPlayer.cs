using UnityEngine;

/// <summary>
/// Plays short interface sounds by name at the player's sound volume; nothing plays while sound is
/// off. Made on first use, on its own object that survives scene loads, if no scene holds one.
/// </summary>
public class SoundPlayer : MonoBehaviour
{
    static SoundPlayer instance;

    public static SoundPlayer Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<SoundPlayer>();
                if (instance == null)
                {
                    GameObject go = new GameObject("SoundPlayer");
                    instance = go.AddComponent<SoundPlayer>();
                    DontDestroyOnLoad(go);
                }
            }
            return instance;
        }
    }

    /// <summary>
    /// The button click.
    /// </summary>
    public AudioClip click;

    /// <summary>
    /// The sounds Play finds by clip name.
    /// </summary>
    public AudioClip[] sounds = new AudioClip[0];

    AudioSource source;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void PlayClick()
    {
        PlayClip(click, 1f);
    }

    /// <summary>
    /// volume is 0..1 on top of the sound volume setting. An unknown name is logged.
    /// </summary>
    public void Play(string name, float volume)
    {
        for (int i = 0; i < sounds.Length; i++)
        {
            if (sounds[i] != null && sounds[i].name == name)
            {
                PlayClip(sounds[i], volume);
                return;
            }
        }
        Debug.LogWarning("SoundPlayer: no sound " + name);
    }

    void PlayClip(AudioClip clip, float volume)
    {
        if (clip == null || !UserSettings.SoundEnabled)
        {
            return;
        }
        if (source == null)
        {
            source = GetComponent<AudioSource>();
            if (source == null)
            {
                source = gameObject.AddComponent<AudioSource>();
            }
        }
        source.clip = clip;
        source.volume = Mathf.Clamp01(volume) * UserSettings.SoundVolume;
        source.Play();
    }
}
