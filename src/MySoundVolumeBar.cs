/*
 * Ties an effects volume slider to the sound on/off setting in UserSettings. Start loads the saved
 * volume and derives the flag from it, and the button flips the flag. HandleSoundChanged answers
 * SoundChanged by zeroing or restoring the slider. OnValueChange stores each slider move, syncs
 * the flag and applies it through GlobalSoundController.
 */
using UnityEngine;
using UnityEngine.UI;

public class MySoundVolumeBar : MonoBehaviour {

	private Slider bar;

	private bool soundOn = false;

	float prevValue = 0.5f;
    // Use this for initialization
    void Start()
    {
        bar = GetComponent<Slider>();
        bar.value = UserSettings.SoundVolume;

        // Subscribed on Start and removed on destroy.
        UserSettings.SoundChanged += HandleSoundChanged;

        if (bar.value > 0.0f)
        {
            UserSettings.SetSoundEnabled(true);
            soundOn = true;            
        }
        else
        {
            UserSettings.SetSoundEnabled(false);
            soundOn = false;            
        }       
    }
    
	public void OnSoundButton_Click()
    {
        // Taken from UserSettings.SoundEnabled first, so slider moves and other buttons count too.
        soundOn = UserSettings.SoundEnabled;
        if (!soundOn)
        {
            UserSettings.SetSoundEnabled(true);
            soundOn = true;
            
        }
        else
        {
            soundOn = false;
            UserSettings.SetSoundEnabled(false);
            
        }
    }
	
	void HandleSoundChanged()
    {
        if (UserSettings.SoundEnabled)
        {
            // Enabling at 0 brings back prevValue, which is 0.5 until a mute records another
            // value.
            if (bar.value == 0)
            {
                UserSettings.SetSoundVolume(prevValue);
                bar.value = UserSettings.SoundVolume;
            }
        }
        else
        {
            if (bar.value > 0)
            {
                // Kept so a later enable can restore it: a slider at 0.3 muted to 0 comes back as
                // 0.3.
                prevValue = bar.value;
                UserSettings.SetSoundVolume(0);
                bar.value = UserSettings.SoundVolume;
            }
        }
    }

    public void OnValueChange()
    {
        UserSettings.SetSoundVolume(bar.value);

        // Keeps the flag tied to the value: dragging to 0 turns sound off, and any value above 0
        // turns it on.
        if (UserSettings.SoundEnabled)
        {
            if (bar.value == 0)
            {
                UserSettings.SetSoundEnabled(false);
            }
        }
        else {
            
			if (bar.value > 0) {
                UserSettings.SetSoundEnabled(true);	
			}
        }
        GlobalSoundController.Instance.ChangeEffectsVolume();
    }

    void OnDestroy()
    {
        UserSettings.SoundChanged -= HandleSoundChanged;
    }
}
