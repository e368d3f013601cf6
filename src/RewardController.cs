/*
 * Drives the rewarded-video button and the reward panel. Every 5 s a check shows the enabled or
 * disabled button, based on ad readiness and a cap of 20 views. A click counts the view, logs it
 * and shows the ad. A success event opens the panel, and claiming it grants silver and raises the
 * next bonus. Event subscriptions follow OnEnable and OnDisable.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardController : MonoBehaviour
{
    public kostiliwe kostil;
    public GameObject EnabledRewardButton;
    public GameObject DisabledRewardButton;
    public GameObject rewardPanel;
    public Text rewText;
    public Text rewss;
    public int rewardPrice = 100;

    [Header("Модификатор за покупку фулл пака")]
    int inAppModif = 1;

    void OnEnable()
    {
        AMEvents.Ad.RewardedVideo.Success += succesRewardVideo;
        AMEvents.Ad.RewardedVideo.Closed += Closed;
    }

    void Start()
    {
        // inAppModif becomes 2 when the third nonconsumable is owned, which doubles the payout in
        // ClosePanels.
        if (DDDStoreManager.Instance != null && DDDStoreManager.Instance.nonconsumables [2].bought == true) {
            inAppModif = 2;
        }
        InvokeRepeating("checkReward", 0f, 5f);

    }

    void checkReward()
    {
        if (AMEvents.Ad.RewardedVideo.IsReady() && CoreGame.countReward < 20)
        {
            readyReward();
        }
        else {
            notReadyReward();
        }
    }

    public void rewardShowBtnClick()
    {
        CoreGame.countReward++;
        Voronki.ShowReward(CoreGame.addCount);
        AMEvents.Ad.RewardedVideo.Show();
        // Hides the button at once; the next checkReward, up to 5 s later, may show it again.
        notReadyReward();

    }

    void readyReward()
    {
        EnabledRewardButton.SetActive(true);
        DisabledRewardButton.SetActive(false);
    }

    void notReadyReward()
    {
        EnabledRewardButton.SetActive(false);
        DisabledRewardButton.SetActive(true);
    }

    void succesRewardVideo(int i)
    {
        ShowRewPanel();
    }

    void ShowRewPanel()
    {
        rewardPanel.SetActive(true);
        if (CoreGame.addCount == 0)
        {
            rewText.text = Localizator.GetString("RewNav") + " " + rewardPrice.ToString() + " " + inAppModif.ToString() + "X";
        }
        else
        {
            // Shows the base and the bonus separately, then visib replaces the text with their sum
            // half a second later: price 100 and addCount 50 show "100 + 50", then "150".
            rewText.text = Localizator.GetString("RewNav") + " " + rewardPrice.ToString() + " + " + CoreGame.addCount.ToString() + " " + inAppModif.ToString() + "X";
            Invoke("visib", 0.5f);
        }

    }
    void visib()
    {
        rewText.text = Localizator.GetString("RewNav") + " " + (rewardPrice + CoreGame.addCount).ToString() + " " + inAppModif.ToString() + "X";
    }


    void OnDisable()
    {
        AMEvents.Ad.RewardedVideo.Success -= succesRewardVideo;
        AMEvents.Ad.RewardedVideo.Closed -= Closed;
        AMEvents.Ad.RewardedVideo.Ready -= readyReward;

    }

    void Closed()
    {
    }

    public void ClosePanels()
    {
        // Example: with modifier 2, price 100 and addCount 50, SilverCoins is set to 300; addCount
        // then grows to 100, so the next reward pays more.
        CoreGame.SilverCoins = inAppModif * (rewardPrice + CoreGame.addCount);
        rewardPanel.SetActive(false);
        CoreGame.addCount += 50;
        kostil.Upd();
    }

    public void GetReward()
    {
        ClosePanels();

    }
}
