/*
 * The component cycles through the density labels, saves the chosen index under "Density" and
 * shows the localized label. Start loads the saved index, defaulting to 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class Passengers_Density : MonoBehaviour {

    public Text nowDensityText;
    private int nowDensity;
    public string[] densityParameters = new string[3] { "Low", "Medium", "High" };


    void Start () {
        nowDensity = PlayerPrefsHelper.GetInt("Density", 0);
    
        SetDensity(nowDensity);
        nowDensityText.text = Localizator.Localize(densityParameters[nowDensity]);
    }
	
	void Update () {
	
	}
    public void NextDensity()
    {
        // Wraps from the last index to the first. With three labels, 2 becomes 0.
        if (nowDensity < densityParameters.Length - 1)
            nowDensity++;
        else
            nowDensity = 0;
        SetDensity(nowDensity);
        nowDensityText.text = Localizator.Localize(densityParameters[nowDensity]);
    }
    public void PreviosDensity()
    {
        // Wraps from the first index to the last. With three labels, 0 becomes 2.
        if (nowDensity > 0)
            nowDensity--;
        else
            nowDensity = densityParameters.Length - 1;
        SetDensity(nowDensity);
        nowDensityText.text = Localizator.Localize(densityParameters[nowDensity]);
    }
    public void SetDensity(int value)
    {
        PlayerPrefsHelper.SetInt("Density", value);
    }
    public void SetDefaultDensity()
    {
        // Writes index 2 directly, which has the same effect as SetDensity(2).
        PlayerPrefsHelper.SetInt("Density", 2);
        nowDensity = 2;
        nowDensityText.text = Localizator.Localize(densityParameters[2]);
    }

}
