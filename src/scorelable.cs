/*
 * Shows CoreGame.SilverCoins in the attached Text and refreshes whenever CoreGame.UpgSilver fires
 * while the object is enabled. UpdConis simply reruns Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class scoreLable : MonoBehaviour
{

    public scoreLable()
    {
    }

    void OnEnable()
    {
        CoreGame.UpgSilver += UpdConis;
    }

    void Start()
    {
        int coins = CoreGame.SilverCoins;
        // Amounts of 999999 and above display as 999999.
        if (coins < 999999)
        {
            GetComponent<Text>().text = coins.ToString();
        }
        else
        {
            GetComponent<Text>().text = 999999.ToString();
        }
    }
    void UpdConis()
    {
        Start();
    }
    void OnDisable()
    {
        CoreGame.UpgSilver -= UpdConis;
    }

}
