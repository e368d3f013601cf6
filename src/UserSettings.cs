using System;
using UnityEngine;

/// <summary>
/// The player's sound and music settings, saved in PlayerPrefs. The values load from the prefs on
/// first use (or by ReadPrefs); every setter saves at once.
/// </summary>
public static class UserSettings
{
    const string MusicVolumeKey = "MusicVolume";
    const string SoundVolumeKey = "SoundVolume";
    const string MusicEnabledKey = "MusicEnabled";
    const string SoundEnabledKey = "SoundEnabled";

    /// <summary>
    /// Raised by SetMusicEnabled and SetSoundEnabled, also when the value does not change.
    /// </summary>
    public static event Action MusicChanged;
    public static event Action SoundChanged;

    /// <summary>
    /// Which test level WayController builds: NGameMenu's next level button toggles it between
    /// 0 and 1. It is not saved, so every app run starts with 0.
    /// </summary>
    public static int levelLoad = 0;

    static bool loaded;
    static float musicVolume = 1f;
    static float soundVolume = 1f;
    static bool musicEnabled = true;
    static bool soundEnabled = true;

    /// <summary>
    /// 0..1; a first start has full volume.
    /// </summary>
    public static float MusicVolume
    {
        get
        {
            Load();
            return musicVolume;
        }
    }

    public static float SoundVolume
    {
        get
        {
            Load();
            return soundVolume;
        }
    }

    /// <summary>
    /// A first start has music and sound on.
    /// </summary>
    public static bool MusicEnabled
    {
        get
        {
            Load();
            return musicEnabled;
        }
    }

    public static bool SoundEnabled
    {
        get
        {
            Load();
            return soundEnabled;
        }
    }

    /// <summary>
    /// Loads the saved values again, replacing the ones in memory.
    /// </summary>
    public static void ReadPrefs()
    {
        musicVolume = Mathf.Clamp01(PlayerPrefs.GetFloat(MusicVolumeKey, 1f));
        soundVolume = Mathf.Clamp01(PlayerPrefs.GetFloat(SoundVolumeKey, 1f));
        musicEnabled = PlayerPrefs.GetInt(MusicEnabledKey, 1) != 0;
        soundEnabled = PlayerPrefs.GetInt(SoundEnabledKey, 1) != 0;
        loaded = true;
    }

    public static void SetMusicEnabled(bool value)
    {
        Load();
        musicEnabled = value;
        PlayerPrefsHelper.SetBool(MusicEnabledKey, value);
        Raise(true);
    }

    public static void SetSoundEnabled(bool value)
    {
        Load();
        soundEnabled = value;
        PlayerPrefsHelper.SetBool(SoundEnabledKey, value);
        Raise(false);
    }

    /// <summary>
    /// Sets and saves the volume only; no event, because the volume bars call it from their own
    /// change handlers.
    /// </summary>
    public static void SetMusicVolume(float value)
    {
        Load();
        musicVolume = Mathf.Clamp01(value);
        PlayerPrefs.SetFloat(MusicVolumeKey, musicVolume);
        PlayerPrefs.Save();
    }

    public static void SetSoundVolume(float value)
    {
        Load();
        soundVolume = Mathf.Clamp01(value);
        PlayerPrefs.SetFloat(SoundVolumeKey, soundVolume);
        PlayerPrefs.Save();
    }

    static void Load()
    {
        if (!loaded)
        {
            ReadPrefs();
        }
    }

    /// <summary>
    /// The volume bars subscribe in Start and unsubscribe on destroy.
    /// </summary>
    static void Raise(bool music)
    {
        Action handlers = music ? MusicChanged : SoundChanged;
        if (handlers != null)
        {
            handlers();
        }
    }
}
