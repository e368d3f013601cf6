using UnityEngine;

/// <summary>
/// Holds the music track that is playing and a master volume for it. Made on first use, on its own
/// object that survives scene loads, if no scene holds one.
/// </summary>
public class MusicPlayer : MonoBehaviour
{
    static MusicPlayer instance;

    public static MusicPlayer Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<MusicPlayer>();
                if (instance == null)
                {
                    GameObject go = new GameObject("MusicPlayer");
                    instance = go.AddComponent<MusicPlayer>();
                    DontDestroyOnLoad(go);
                }
            }
            return instance;
        }
    }

    /// <summary>
    /// The track playing now; null when none.
    /// </summary>
    public AudioSource current_track;

    float volume = 1f;

    /// <summary>
    /// 0..1. Setting it applies it, times the music volume setting (0 while music is off), to the
    /// current track.
    /// </summary>
    public float Volume
    {
        get
        {
            return volume;
        }
        set
        {
            volume = Mathf.Clamp01(value);
            if (current_track != null)
            {
                current_track.volume = volume * (UserSettings.MusicEnabled ? UserSettings.MusicVolume : 0f);
            }
        }
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }
}
