/*
 * The component shows leading zeros for the silver coin count, refreshed on enable and on each
 * UpgSilver event. Later checks overwrite earlier ones, so 350 gives "000", 5 gives "00000", and
 * anything above 99999 gives empty text.
 */
using UnityEngine;
using UnityEngine.UI;

public class kostiliwe : MonoBehaviour {

	public Text text;

	private void OnEnable()
	{
		Upd();
		CoreGame.UpgSilver += Upd;
    }

	public void Upd ()
	{
		int silverCoins = CoreGame.SilverCoins;

        if (silverCoins > 99999)
            text.text = string.Empty;

        if (silverCoins <= 99999)
			text.text =		 "0";
		
		if (silverCoins <= 9999)
			text.text =		"00";
		
		if (silverCoins <= 999)
			text.text =	   "000";

		if (silverCoins <= 99)
			text.text =	  "0000";

		if (silverCoins <= 9) 
			text.text = "00000";
    }
	
	private void OnDisable()
	{
		CoreGame.UpgSilver -= Upd;
	}
}
