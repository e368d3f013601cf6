/*
 * Copies Timer's game-time string into this object's TextMesh once per second while the menu is
 * Normal.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimerItem : MonoBehaviour {

    TextMesh text;

	void Start () {
        text =gameObject.GetComponent<TextMesh>();
        InvokeRepeating("checkTime", 0f, 1f);
	}

    private void checkTime()
    {
        if (NGameMenu.Instance.State == NGameMenu.NGameMenuState.Normal)
        {

            text.text = Timer.Instance.ResultTimeGame();
        }
    }
}
