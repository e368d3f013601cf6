/*
 * The component steps through Unity quality levels by index, applies each with QualitySettings and
 * saves it under "Quality". Start loads the saved level, defaulting to 0. Label i names project
 * level i only if the project's levels are in this order.
 */
using UnityEngine;
using UnityEngine.UI;

public class Quality : MonoBehaviour
{

    public Text nowQualityText;
    private int nowQuality;
    public string[] qualityParameters = new string[6] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
    // Use this for initialization
    void Start()
    {
        nowQuality = PlayerPrefsHelper.GetInt("Quality", 0);
        SetQuality(nowQuality);
        nowQualityText.text = Localizator.Localize(qualityParameters[nowQuality]);
    }

    public void NextQuality()
    {
        // Wraps from the last index to the first. With six labels, 5 becomes 0.
        if (nowQuality < qualityParameters.Length - 1)
            nowQuality++;
        else
            nowQuality = 0;
        SetQuality(nowQuality);
        nowQualityText.text = Localizator.Localize(qualityParameters[nowQuality]);
    }
    public void PreviosQuality()
    {
        // Wraps from the first index to the last. With six labels, 0 becomes 5.
        if (nowQuality > 0)
            nowQuality--;
        else
            nowQuality = qualityParameters.Length - 1;
        SetQuality(nowQuality);
        nowQualityText.text = Localizator.Localize(qualityParameters[nowQuality]);
    }
    public void SetQuality(int value)
    {
        // The index is passed straight through, so it must be a valid level in the project's
        // quality list.
        QualitySettings.SetQualityLevel(value);
        PlayerPrefsHelper.SetInt("Quality", value);
    }

    public void SedDefaultQuality()
    {
        // This applies and saves level 0 and shows its label.
        nowQuality = 0;
        SetQuality(nowQuality);
        nowQualityText.text = Localizator.Localize(qualityParameters[0]);
    }

}
