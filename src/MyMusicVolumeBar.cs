/*
 * Keeps a music volume slider and the music on/off setting in step through UserSettings. Start
 * loads the saved volume and derives the enabled flag from it, and the button toggles the flag.
 * HandleMusicChanged reacts to MusicChanged by muting or restoring the slider. OnValueChange saves
 * slider moves and applies them through GlobalSoundController.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyMusicVolumeBar : MonoBehaviour {

	private Slider bar;

	private bool musicOn = false;

	float prevValue = 0.5f;

	// Use this for initialization
	void Start ()
	{
		bar = GetComponent<Slider>();
		bar.value = UserSettings.MusicVolume;

		// Subscribed on Start and removed on destroy.
		UserSettings.MusicChanged += HandleMusicChanged;

		// Any volume above 0 counts as enabled, so a saved 0 starts with music off.
		if (bar.value > 0.0f)
		{
			UserSettings.SetMusicEnabled(true);
			musicOn = true;
		}
		else
		{
			UserSettings.SetMusicEnabled(false);
			musicOn = false;
		}
	}
	
	  public void OnMusicButton_Click()
    {
        // Taken from UserSettings.MusicEnabled first, so slider moves and other buttons count too.
        musicOn = UserSettings.MusicEnabled;
        if (!musicOn)
        {
            UserSettings.SetMusicEnabled(true);
            musicOn = true;
        }
        else
        {
            musicOn = false;
            UserSettings.SetMusicEnabled(false);
        }
    }
    
    void HandleMusicChanged()
    {
        if (UserSettings.MusicEnabled)
        {
            // Turning music on while at 0 restores the last nonzero value, which is 0.5 before any
            // mute.
            if (bar.value == 0)
            {
                UserSettings.SetMusicVolume(prevValue);
                bar.value = UserSettings.MusicVolume;
            }
        }
        else
        {
            if (bar.value > 0)
            {
                // Saved before muting: a slider at 0.8 is remembered, so turning music back on
                // returns it to 0.8.
                prevValue = bar.value;
                UserSettings.SetMusicVolume(0);
                bar.value = UserSettings.MusicVolume;
            }
        }
    }

    public void OnValueChange()
    {
        UserSettings.SetMusicVolume(bar.value);

        if (UserSettings.MusicEnabled)
        {
            if (bar.value == 0)
            {
                UserSettings.SetMusicEnabled(false);
            }
        }
        else
        {
            if (bar.value > 0)
            {
                UserSettings.SetMusicEnabled(true);
            }
        }
        GlobalSoundController.Instance.ChangeMusicVolume();
    }

    void OnDestroy()
    {
        UserSettings.MusicChanged -= HandleMusicChanged;
    }
}
