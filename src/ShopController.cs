/*
 * Runs the in-game shop. It reads the bought flags in DDDStoreManager's nonconsumables array to
 * decide which promo and remove-ads buttons to show, unlocks trains in InfoTrain and refreshes
 * SelectionTrainUI. It also starts store purchases, whose success and failure callbacks come back
 * into this class. Awake runs Init and a store restore; Start subscribes Check and OnDonePromo to
 * the restore and purchase events and runs Check once, so button state is recomputed whenever a
 * purchase or restore reports back. Network reachability and the store's inited flag gate the
 * real-money purchases and restores, and a build type of "screenshot" unlocks the selected train
 * without payment.
 */
using LANVILIN;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ShopController : MonoBehaviour
{
    /// <summary>
    /// Static handle to the first ShopController that ran Awake; later copies remove their own
    /// component there.
    /// </summary>
    public static ShopController instance;

    public SelectionTrain _selectionTrain;
    public InfoTrain _infoTrain;
    public SelectionTrainUI _selectionTrainUI;

    public GameObject BuyTrain;

    public GameObject RemoveAdsBtn;
    public GameObject PromoBtn;
    public GameObject RemoveAdsBtnStation;

    public GameObject CheckTrain;
    public GameObject CheckAds;

    public GameObject[] DisconnectButton;
    public GameObject restoreButton;
    public GameObject NoConnect;
    public GameObject loadingImage;

    public int restoreTime = 10;
    int time;

    public GameObject RewardOne;
    public GameObject RewardTwo;

    /// <summary>
    /// Holds the AudioSources found when Start runs; EnableMusic and DisableMusic toggle only
    /// these, so sources created later are not affected.
    /// </summary>
    AudioSource[] audios;

    private void Awake()
    {
        // Init runs before the singleton check, so a duplicate instance still updates its own
        // buttons before its component is destroyed.
        Init();

        if (!instance)
        {
            instance = this;
        }
        else
        {
            // Destroys only this component, not its GameObject, so the duplicate's UI objects stay
            // in the scene.
            Destroy(this);
        }

        // Requests a restore on every Awake, before Start has subscribed Check to
        // DDDStoreUIAP.onRestorePurchases.
        DDDStoreManager.Instance.Restore();

        if (restoreButton != null)
        {
            restoreButton.SetActive(false);
        }
    }
    // Start is called before the first frame update
    private void Start()
    {
        LANVILIN.InappSeller.InappBought += OnDonePromo;
        DDDStoreUIAP.onRestorePurchases += Check;

        // Runs once so the UI reflects flags already loaded, without waiting for a purchase or
        // restore event.
        Check(true);

        audios = FindObjectsOfType<AudioSource>();
    }

    /// <summary>
    /// Maps the three nonconsumable bought flags to button visibility. With none bought, PromoBtn
    /// is shown and RemoveAdsBtn hidden. With index 2 bought, the selected train is unlocked and
    /// both buttons are hidden. With only index 0 bought, the train is unlocked, PromoBtn is hidden
    /// and RemoveAdsBtn shown. With only index 1 bought, both are hidden. Other combinations, such
    /// as 0 and 1 together, leave the buttons as they were. Each UI reference is null-checked, so
    /// the method runs in scenes where some are unassigned.
    /// </summary>
    internal void Init()
    {
        if (DDDStoreManager.Instance.nonconsumables[0].bought == false &&
           DDDStoreManager.Instance.nonconsumables[2].bought == false &&
            DDDStoreManager.Instance.nonconsumables[1].bought == false)
        {
            if (PromoBtn)
            {
                PromoBtn.gameObject.SetActive(true);
            }

            if (RemoveAdsBtn)
            {
                RemoveAdsBtn.gameObject.SetActive(false);
            }
            
        }

        //если полный пакет, то скрыть кнопки и дать текущий поезд.
        if (DDDStoreManager.Instance.nonconsumables[2].bought == true)
        {
            if (_infoTrain != null)
            {
                _infoTrain.allTrainInfo[_selectionTrain.currentTrain].PurchaseTrain = true;

            }

            if (_selectionTrainUI != null)
            {
                _selectionTrainUI.CheckTrain(_selectionTrain.currentTrain);
            }

            if (PromoBtn)
            {
                PromoBtn.gameObject.SetActive(false);
            }

            if (RemoveAdsBtn)
            {
                RemoveAdsBtn.gameObject.SetActive(false);
            }
        }

        //если куплено удаление рекламы без полного пакета, то дать поезд и отключить кнопку промо
        if (DDDStoreManager.Instance.nonconsumables[0].bought == true &&
           DDDStoreManager.Instance.nonconsumables[2].bought == false &&
            DDDStoreManager.Instance.nonconsumables[1].bought == false)
        {
            if (_infoTrain != null)
            {
                _infoTrain.allTrainInfo[_selectionTrain.currentTrain].PurchaseTrain = true;
            }

            if (_selectionTrainUI != null)
            {
                _selectionTrainUI.CheckTrain(_selectionTrain.currentTrain);
            }

            if (PromoBtn)
            {
                PromoBtn.gameObject.SetActive(false);
            }

            if (RemoveAdsBtn)
            {
                RemoveAdsBtn.gameObject.SetActive(true);
            }
        }

        //отключить кнопки
        if (DDDStoreManager.Instance.nonconsumables[0].bought == false &&
           DDDStoreManager.Instance.nonconsumables[2].bought == false &&
            DDDStoreManager.Instance.nonconsumables[1].bought == true)
        {
            if (PromoBtn)
            {
                PromoBtn.gameObject.SetActive(false);
            }

            if (RemoveAdsBtn)
            {
                RemoveAdsBtn.gameObject.SetActive(false);
            }
        }

        // When banner ads are still enabled the cross is turned off; otherwise the banner is
        // disabled again and the no-connection panel is hidden.
        if (AMEvents.Ad.Banner.IsAdDisabled() == false)
        {
            AMEvents.Ad.EnableCross(false);
        }
        else
        {
            AMEvents.Ad.Banner.DisableAd();
            if (NoConnect)
            {
                NoConnect.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Chooses between two purchases: once nonconsumable 0 or 1 is owned it buys the selected
    /// train's own InAppId product, otherwise it pauses the game menu and offers nonconsumable 2
    /// with the promo callbacks. A "screenshot" build type skips payment entirely.
    /// </summary>
    public void Buy()
    {
        if (AMConfigsParser.AMBuildParamsInside.build_type != "screenshot")
        {

            if (DDDStoreManager.Instance.nonconsumables[0].bought || DDDStoreManager.Instance.nonconsumables[1].bought)
            {
                string item = _infoTrain.allTrainInfo[_selectionTrain.currentTrain].InAppId;
                if (DDDStoreManager.Instance.inited)
                {
                    // A purchase needs the store inited and a carrier or LAN connection;
                    // NotReachable falls through to the warning.
                    if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork ||
                        Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
                    {
                        DDDItemBase itemBase = DDDStoreManager.Instance.FindItemByID(item);

                        if (itemBase != null)
                        {
                            DDDStoreManager.Instance.BuyItem(itemBase, OnDone, OnFail);
                        }
                        else
                        {
                            Debug.LogError("Айтемы то назначь сначала");
                        }

                    }
                    else
                    {
                        ShowInternetWarning();
                    }
                }
                else
                {
                    ShowInternetWarning();
                }
            }
            else
            {
                if (NGameMenu.Instance != null)
                    NGameMenu.Instance.OnPauseButton_Click();

                // Only the store's presence and inited flag are tested here; if index 2 is already
                // bought the call does nothing.
                if (DDDStoreManager.Instance != null && DDDStoreManager.Instance.inited)
                {
                    if (!DDDStoreManager.Instance.nonconsumables[2].bought)
                    {
                        DDDItemBase itemBase = DDDStoreManager.Instance.nonconsumables[2];

                        if (itemBase != null)
                        {
                            DDDStoreManager.Instance.BuyItem(itemBase, OnDonePromo, OnFailPromo);
                        }
                    }
                }
                else
                {
                    NoConnect.SetActive(true);
                }
            }
            
        }
        else
        {
            _infoTrain.allTrainInfo[_selectionTrain.currentTrain].PurchaseTrain = true;

            _selectionTrainUI.CheckTrain(_selectionTrain.currentTrain);
        }
    }

    /// <summary>
    /// Success callback for nonconsumable 2 and for LANVILIN.InappSeller.InappBought. A
    /// nonconsumable purchase turns off the banner and re-runs Check and Init to refresh buttons,
    /// except while the "loading" scene is active; then ScoreController is told through
    /// BayFullPackDone.
    /// </summary>
    private void OnDonePromo(DDDItemBase item)
    {
        Voronki.BuyInApp(item.id, item.idGooglePlay);
        if (item is DDDItemNonconsumable)
        {
            AMEvents.Ad.Banner.DisableAd();
            if (SceneManager.GetActiveScene().name != "loading")
            {
                Check(true);
                Init();
            }
        }
        if (instance != null)
        {
            BayFullPackDone();
        }
    }
    private void OnFailPromo(DDDItemBase item)
    {
        LANVILIN.AdsController.Show();
    }
    /// <summary>
    /// The train is unlocked only if the bought product still matches the selected train's InAppId;
    /// if the selection changed before the callback, nothing is unlocked.
    /// </summary>
    private void OnDone(DDDItemBase item)
    {

        if (item.id == _infoTrain.allTrainInfo[_selectionTrain.currentTrain].InAppId)
        {
            Voronki.BuyInApp(item.id, item.idGooglePlay);
            _infoTrain.allTrainInfo[_selectionTrain.currentTrain].PurchaseTrain = true;

            _selectionTrainUI.CheckTrain(_selectionTrain.currentTrain);
        }

        if (item.id == "no_ads")
        {
            AMEvents.Ad.Banner.DisableAd();
            RemoveAdsBtn.SetActive(false);
        }

    }
    /// <summary>
    /// Failed train purchases show the LANVILIN ad panel only in the "menu" scene.
    /// </summary>
    private void OnFail(DDDItemBase item)
    {
        if (SceneManager.GetActiveScene().name == "menu")
        {
            LANVILIN.AdsController.Show();
        }
    }

    /// <summary>
    /// Logs the title, description and price of the store item with the given id; FindItemByID must
    /// return an item, since its fields are read without a null check.
    /// </summary>
    public void GetInfo(string id)
    {

        DDDItemBase IitemBase = DDDStoreManager.Instance.FindItemByID(id);

        string Title = IitemBase.Title;
        string Descriprion = IitemBase.description;
        string price = IitemBase.price;


        if (IitemBase.type == ProductType.Consumable)
        {
            DDDItemConsumable con = IitemBase as DDDItemConsumable;
            string cons = con.value.ToString();

        }
        else if (IitemBase.type == ProductType.NonConsumable)
        {
            DDDItemNonconsumable non = IitemBase as DDDItemNonconsumable;
            string nons = non.bought.ToString();
        }

        Debug.Log("Item " + Title + "\n" + Descriprion + " price = " + price);
    }

    public void ShowInternetWarning()
    {
        NoConnect.SetActive(true);
        if (NGameMenu.Instance != null)
        {
            NGameMenu.Instance.OnPauseButton_Click();
        }
    }

    /// <summary>
    /// Closes the warning opened by ShowInternetWarning; the game is resumed only when the menu is
    /// in Pause, so other menu states are left alone.
    /// </summary>
    public void SetInactiveWarning()
    {
        NoConnect.SetActive(false);
        if (NGameMenu.Instance != null && NGameMenu.Instance.State == NGameMenu.NGameMenuState.Pause)
            NGameMenu.Instance.OnPlayBackButton_Click();
        if (SceneManager.GetActiveScene().name == "menu")
        {
            LANVILIN.AdsController.Show();
        }

    }

    public void Policy()
    {
        Application.OpenURL(AMEvents.Policy.GetPrivacyUrl());
    }

    private void Delay()
    {
        if (NGameMenu.Instance != null)
            NGameMenu.Instance.OnPauseButton_Click();
    }

    /// <summary>
    /// Unhooked from AMEvents.Ad.Interstitial.Closed in OnDisable; sets MusicPlayer volume to 1 and
    /// re-enables the sources cached in Start, so Start must have run first.
    /// </summary>
    private void EnableMusic()
    {
        MusicPlayer.Instance.Volume = 1;
        if (MusicPlayer.Instance.current_track != null)
        {
            MusicPlayer.Instance.current_track.gameObject.GetComponent<AudioSource>().volume = 0;
        }

        for (int i = 0; i < audios.Length; i++)
        {
            audios[i].enabled = true;
        }
    }

    /// <summary>
    /// Unhooked from Interstitial.Impression in OnDisable; sets MusicPlayer volume to 0 and
    /// disables the cached sources.
    /// </summary>
    private void DisableMusic()
    {
        MusicPlayer.Instance.Volume = 0;
        if (MusicPlayer.Instance.current_track != null)
        {
            MusicPlayer.Instance.current_track.gameObject.GetComponent<AudioSource>().volume = 0;
        }

        for (int i = 0; i < audios.Length; i++)
        {
            audios[i].enabled = false;
        }
    }

    /// <summary>
    /// The bool argument is not read; it lets Check be subscribed to onRestorePurchases. Owning
    /// index 1 or 2 hides RemoveAdsBtn and disables the banner.
    /// </summary>
    public void Check(bool value)
    {
        if (DDDStoreManager.Instance)
        {
            if (DDDStoreManager.Instance.nonconsumables[1].bought || DDDStoreManager.Instance.nonconsumables[2].bought)
            {
                if (RemoveAdsBtn)
                    RemoveAdsBtn.SetActive(false);

                AMEvents.Ad.Banner.DisableAd();

            }

            // && binds tighter than ||, so this reads as (NMenu present and index 0 bought) or
            // index 2 bought; either way train 2 is unlocked and the UI refreshed for train 2 and
            // the current selection.
            if (NMenu.Instance != null && DDDStoreManager.Instance.nonconsumables[0].bought || DDDStoreManager.Instance.nonconsumables[2].bought)
            {
                if (_infoTrain != null)
                {
                    _infoTrain.allTrainInfo[2].PurchaseTrain = true;
                    _selectionTrainUI.CheckTrain(2);
                    _selectionTrainUI.CheckTrain(_selectionTrain.currentTrain);
                }
            }
        }

    }

    public void BuyFullPack()
    {
        Buy();
    }

    /// <summary>
    /// Uses the same gate as Buy. The loading image is hidden by closeRestore after 3 seconds
    /// whatever the restore outcome, and Check runs immediately with the flags held at that moment.
    /// </summary>
    public void RestoreButton()
    {
        if (DDDStoreManager.Instance.inited)
        {
            if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork ||
                Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
            {
                DDDStoreManager.Instance.Restore();

                loadingImage.SetActive(true);
                // Invoke finds the method by name, so renaming closeRestore stops the image from
                // being hidden.
                Invoke("closeRestore", 3);
                Check(true);
            }
            else
            {
                NoConnect.SetActive(true);
            }
        }
        else
        {
            NoConnect.SetActive(true);
        }

        
    }
    

    public void ShowFreeOrPaidPanel()
    {
        LANVILIN.AdsController.Show();
    }

    private void OnDisable()
    {
        AMEvents.Ad.Interstitial.Impression -= DisableMusic;
        AMEvents.Ad.Interstitial.Closed -= EnableMusic;
    }

    void closeRestore() {
        loadingImage.SetActive(false);
    }

    /// <summary>
    /// Spends silver coins on the selected train: with 500 coins and a SilverPrice of 300 the check
    /// passes and the train is unlocked, while with 200 nothing happens and no message is shown.
    /// The "screenshot" build unlocks without spending.
    /// </summary>
    public void BuyTrainSilver()
    {
        if (AMConfigsParser.AMBuildParamsInside.build_type == "screenshot")
        {
            _infoTrain.allTrainInfo[_selectionTrain.currentTrain].PurchaseTrain = true;

            _selectionTrainUI.CheckTrain(_selectionTrain.currentTrain);
        }
        else
        {
            if (CoreGame.SilverCoins >= _infoTrain.allTrainInfo[_selectionTrain.currentTrain].SilverPrice)
            {
                Voronki.BuySilverTrain(_infoTrain.allTrainInfo[_selectionTrain.currentTrain].TrainName, _infoTrain.allTrainInfo[_selectionTrain.currentTrain].SilverPrice.ToString());

                CoreGame.SilverCoins = -_infoTrain.allTrainInfo[_selectionTrain.currentTrain].SilverPrice;
                _infoTrain.allTrainInfo[_selectionTrain.currentTrain].PurchaseTrain = true;
                _selectionTrainUI.CheckTrain(_selectionTrain.currentTrain);
            }

        }

    }

    /// <summary>
    /// Called after promo purchases; notifies ScoreController through NoIAP when one exists.
    /// </summary>
    public void BayFullPackDone()
    {
        if (ScoreController.Instance != null)
        {
            ScoreController.Instance.NoIAP();
        }
    }

}
