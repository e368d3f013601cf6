/*
 * Persistent singleton that coordinates offer windows, banner ads and purchases started from the
 * banner cross or the no-ads button. The first instance survives scene loads, counts sessions in
 * player prefs, and shows a loading overlay while an interstitial is up; later copies destroy
 * themselves. ShowOffer chooses between the start offer, the regular offer and a plain
 * interstitial. CheckAdsBanner times the banner and its cross against AdsController.StartUpTime.
 * Purchases go CallInnap, then CallGetProInapp, then InappSeller, with analytics tagged by
 * inappSource.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using CustomCode;

namespace LANVILIN
{
    public class OffersController : MonoBehaviour
    {
        /// <summary>
        /// Raised with true when an offer or loading overlay opens and false when it closes. It is
        /// null until something subscribes.
        /// </summary>
        public static Action<bool> HP5WindowSwitched;

        public static OffersController Instance;

        #region constants
        private const string FIRST_START_CHECK = "LANVILIN_first_start_check";
        #endregion
        [SerializeField] NoConnectPanel noInternetPanel;
        [SerializeField] Offer offer;
        [SerializeField] Offer startOffer;
        [SerializeField] GameObject RestoreLoading;

        [Space(10)]
        public string StartOfferInappId;
        public string OfferInappId;
        [Space(10)]
        public string CrossNoAdsId;
        public string CrossGetProId;
        [Space(10)]
        public string NoAdsButtonInappId;

        /// <summary>
        /// Shared by the asynchronous callbacks and onBuyError. A later purchase overwrites it.
        /// </summary>
        private string inappSource;

        /// <summary>
        /// Stored in player prefs, so it persists across launches. Awake increments it once per
        /// launch.
        /// </summary>
        public int SessionCounter
        {
            get { return PlayerPrefsHelper.GetInt("SessionCounter", 0); }
            set { PlayerPrefsHelper.SetInt("SessionCounter", value); }
        }

        /// <summary>
        /// Needs Instance to be set.
        /// </summary>
        public static bool IsHP5Active
        {
            get { return Instance.offer.gameObject.activeSelf || Instance.startOffer.gameObject.activeSelf; }
        }

        /// <summary>
        /// Static, so the start offer appears only on the first offer shown in each app run.
        /// </summary>
        private static bool startOfferShown;

        void Awake()
        {
            // Every instance hides its offers, including a duplicate that is about to destroy
            // itself.
            offer.gameObject.SetActive(false);
            startOffer.gameObject.SetActive(false);
            if (Instance == null)
            {
                DontDestroyOnLoad(gameObject);
                Instance = this;

                SessionCounter++;

                CustomResourcesManager.Instance.amEventsInterstitialDelay = BalanceConfig.AdsSettings.BetweenAdsTime;

                AMEvents.Ad.CrossClicked += OnBannerCrossClick;
                // These handlers are never removed. That matches an object that lives for the
                // whole run.
                AMEvents.Ad.Interstitial.Impression += () => RestoreLoading.SetActive(true);
                AMEvents.Ad.Interstitial.Closed += () => RestoreLoading.SetActive(false);
                CheckAdsBanner();
            }
            else
            {
                Destroy(gameObject);
            }
        }

        public static bool HasConnection
        {
            // True for any reachability other than NotReachable.
            get {return Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork || Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        /// <summary>
        /// Online with offers on: the start offer the first time, then the regular offer. Online
        /// with offers off: an interstitial. Offline: an interstitial only if none of the five
        /// items is owned.
        /// </summary>
        public void ShowOffer()
        {
            if (HasConnection)
            {
                if (BalanceConfig.Offer.IsActive)
                {
                    if (!startOfferShown)
                    {
                        startOfferShown = true;
                        startOffer.Activate();
                    }
                    else
                    {
                        offer.Activate();
                    }
                }
                else
                {
                    AMEvents.Ad.Interstitial.Show();
                }
            }
            else if (!DDDStoreManager.Instance.FindItemByID(StartOfferInappId).bought &&
                 !DDDStoreManager.Instance.FindItemByID(OfferInappId).bought &&
                 !DDDStoreManager.Instance.FindItemByID(CrossNoAdsId).bought &&
                 !DDDStoreManager.Instance.FindItemByID(CrossGetProId).bought &&
                 !DDDStoreManager.Instance.FindItemByID(NoAdsButtonInappId).bought)
            {
                CheckAdsBanner();
                AMEvents.Ad.Interstitial.Show();
            }
        }

        public void CheckAdsBanner()
        {
            if (BalanceConfig.AdsSettings.StandartBanner.IsVisible)
            {
                // Cancels any pending schedule so repeated calls do not stack banner coroutines.
                StopAllCoroutines();
                StartCoroutine(EnableBannerAndCross());
            }
            else
            {
                AMEvents.Ad.Banner.SetBannerVisible(false);
            }
        }

        private IEnumerator EnableBannerAndCross()
        {
            // Example: AppearTime 30 at StartUpTime 12 waits 18 seconds. A time already passed
            // waits 0.
            float delayForBanner = BalanceConfig.AdsSettings.StandartBanner.AppearTime - AdsController.StartUpTime;
            yield return new WaitForSecondsRealtime(delayForBanner > 0 ? delayForBanner : 0);
            AMEvents.Ad.Banner.SetBannerVisible(BalanceConfig.AdsSettings.StandartBanner.IsVisible);
            // Measured after the first wait, so this is the time left until CrossTime on the same
            // scale.
            float delayForCross = BalanceConfig.AdsSettings.StandartBanner.CrossTime - AdsController.StartUpTime;
            yield return new WaitForSecondsRealtime(delayForCross > 0 ? delayForCross : 0);
            AMEvents.Ad.EnableCross(false);
        }

        private void OnBannerCrossClick()
        {
            CallInnap("cross");
        }

        public void NoAdsButtonClick()
        {
            CallInnap("getpro");
        }

        private void CallGetProInapp(string source)
        {
            // Subscribed on every call and removed only by the first error.
            DDDStoreUIAP.BuyError += onBuyError;
            switch (source)
            {
                case "getpro":
                    inappSource = source;
                    var item = DDDStoreManager.Instance.FindItemByID(NoAdsButtonInappId);
                    AmplitudeAnalytics.IAPBuy(inappSource, item.idIOS);
                    RestoreLoading.SetActive(true);
                    InappSeller.BuyItem(item,
                (i) =>
                        {
                            RestoreLoading.SetActive(false);
                            AmplitudeAnalytics.IAPSuccsess(inappSource, i.idIOS);
                        },
                (i) =>
                        {
                            RestoreLoading.SetActive(false);
                            AmplitudeAnalytics.IAPCancel(inappSource, i.idIOS);
                            // If the purchase is cancelled, AdsController.Show is tried instead.
                            AdsController.Show();
                        });
                    break;
                case "cross":

                    // Chosen by config. A value other than no_ads or get_pro starts no purchase.
                    switch (BalanceConfig.AdsSettings.StandartBanner.CrossAction)
                    {
                        case "no_ads":
                            inappSource = source;
                            item = DDDStoreManager.Instance.FindItemByID(CrossNoAdsId);
                            AmplitudeAnalytics.IAPBuy(inappSource, item.idIOS);
                            RestoreLoading.SetActive(true);
                            InappSeller.BuyItem(item,
                            (i) =>
                            {
                                RestoreLoading.SetActive(false);
                                AmplitudeAnalytics.IAPSuccsess(inappSource, i.idIOS);
                            },
                            (i) =>
                            {
                                RestoreLoading.SetActive(false);
                                AmplitudeAnalytics.IAPCancel(inappSource, i.idIOS);
                                AdsController.Show();
                            });
                            break;
                        case "get_pro":
                            inappSource = source;
                            item = DDDStoreManager.Instance.FindItemByID(CrossGetProId);
                            AmplitudeAnalytics.IAPBuy(inappSource, item.idIOS);
                            RestoreLoading.SetActive(true);
                            InappSeller.BuyItem(item,
                            (i) =>
                            {
                                RestoreLoading.SetActive(false);
                                AmplitudeAnalytics.IAPSuccsess(inappSource, i.idIOS);
                            },
                            (i) =>
                            {
                                RestoreLoading.SetActive(false);
                                AmplitudeAnalytics.IAPCancel(inappSource, i.idIOS);
                                AdsController.Show();
                            });
                            break;
                    }
                    break;
            }
        }


        private void CallInnap(string source)
        {
            if (HasConnection)
            {
                CallGetProInapp(source);
            }
            else
            {
                // Offline: only the no-internet panel appears, and nothing is logged.
                noInternetPanel.Activate(true);
            }
        }

        private void onBuyError(DDDItemBase item)
        {
            DDDStoreUIAP.BuyError -= onBuyError;
            AmplitudeAnalytics.IAPError(inappSource, "error", item.idIOS);
        }

        void invoke(Task task, float time)
        {
            // Unity's Invoke looks up the method by name on this component after the given
            // seconds.
            Invoke(task.Method.Name, time);
        }
    }
}
