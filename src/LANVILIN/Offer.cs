/*
 * A purchase offer window, used by OffersController for both the start offer and the regular
 * offer. Activate enables the object, which runs OnEnable: that caches the controller, hides the
 * banner, and closes at once if any of five offer-related items is already owned. Activate then
 * wires the buy, restore and close buttons. OnDisable removes all listeners, reapplies the banner
 * rule, pushes the next ad time and flips AdsController.showOffer, so closing an offer counts like
 * an ad. Listeners are cleared on every close, so each showing needs a new Activate call.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace LANVILIN
{
    public class Offer : MonoBehaviour
    {
        /// <summary>
        /// Set in OnEnable and used by Update and OnDisable, so OnEnable must run before either.
        /// </summary>
        private OffersController controllerInstance;

        [SerializeField] Text PriceText;
        [SerializeField] Button Cross;
        [SerializeField] Button BuyItemButton;
        [SerializeField] Text BuyButtonText;
        [SerializeField] Button RestoreButton;
        [SerializeField] GameObject RestoreLoading;
        [SerializeField] NoConnectPanel NoNetPanel;

        public static event Action OnShow;
        private float enableCrossTime;
        /// <summary>
        /// Static, so it counts shows across every Offer instance for the whole run. It is reported
        /// before being incremented, so the first show reports 0.
        /// </summary>
        private static int OfferCounter;

        private void OnRestorePurchases(bool result)
        {
            // One-shot handler; the restore button subscribes again on each click.
            DDDStoreUIAP.onRestorePurchases -= OnRestorePurchases;
            RestoreLoading.SetActive(false);
            // On success, logs every owned non-consumable and closes if any offer-related item is
            // now owned.
            if (result)
            {
                foreach (var s in DDDStoreManager.Instance.nonconsumables)
                {
                    if (s.bought)
                    {
                        AmplitudeAnalytics.IAPSuccsess("offer", s.idIOS);
                    }
                }
                if (DDDStoreManager.Instance.FindItemByID(OffersController.Instance.StartOfferInappId).bought ||
                 DDDStoreManager.Instance.FindItemByID(OffersController.Instance.OfferInappId).bought ||
                 DDDStoreManager.Instance.FindItemByID(OffersController.Instance.CrossNoAdsId).bought ||
                 DDDStoreManager.Instance.FindItemByID(OffersController.Instance.CrossGetProId).bought ||
                 DDDStoreManager.Instance.FindItemByID(OffersController.Instance.NoAdsButtonInappId).bought)
                {
                    gameObject.SetActive(false);
                }
            }

        }

        private void OnInappBought(DDDItemBase item)
        {
            Disable();
        }

        private void Disable()
        {
            gameObject.SetActive(false);
        }

        void OnEnable()
        {
            controllerInstance = OffersController.Instance;

            InappSeller.InappBought += OnInappBought;

            AMEvents.Ad.Banner.SetBannerVisible(false);

            EnableCross();

            // An already-owned item closes the window straight away. That also runs OnDisable,
            // which flips showOffer and pushes the ad time.
            if (DDDStoreManager.Instance.FindItemByID(OffersController.Instance.StartOfferInappId).bought ||
                 DDDStoreManager.Instance.FindItemByID(OffersController.Instance.OfferInappId).bought ||
                 DDDStoreManager.Instance.FindItemByID(OffersController.Instance.CrossNoAdsId).bought ||
                 DDDStoreManager.Instance.FindItemByID(OffersController.Instance.CrossGetProId).bought ||
                 DDDStoreManager.Instance.FindItemByID(OffersController.Instance.NoAdsButtonInappId).bought)
            {
                StopAllCoroutines();
                gameObject.SetActive(false);
            }
            else if (OffersController.HP5WindowSwitched != null)
                OffersController.HP5WindowSwitched(true);
        }

        private void OnDisable()
        {
            // OnEnable hid the banner, so the configured banner behaviour is restored here.
            controllerInstance.CheckAdsBanner();
            BuyItemButton.onClick.RemoveAllListeners();
            Cross.onClick.RemoveAllListeners();
            RestoreButton.onClick.RemoveAllListeners();
            DDDStoreUIAP.onRestorePurchases -= OnRestorePurchases;
            DDDStoreUIAP.BuyError -= onBuyError;
            InappSeller.InappBought -= OnInappBought;

            // Mirrors AdsController.SetNextTime, so the next ad and the offer/ad alternation
            // follow this close.
            AdsController.NextInterstitialTime = AdsController.StartUpTime + BalanceConfig.AdsSettings.BetweenAdsTime;
            AdsController.showOffer = !AdsController.showOffer;

            if (OffersController.HP5WindowSwitched != null)
                OffersController.HP5WindowSwitched(false);
        }

        private void onBuyError(DDDItemBase item)
        {
            DDDStoreUIAP.BuyError -= onBuyError;
            AmplitudeAnalytics.IAPError("offer", "error", item.idIOS);
        }

        void Update()
        {
            // Covers a price that was empty at Activate, for example before store prices load. It
            // rechecks every frame until a price appears.
            if (string.IsNullOrEmpty(PriceText.text))
            {
                var inappItem = DDDStoreManager.Instance.FindItemByID(controllerInstance.OfferInappId);
                PriceText.text = inappItem.price;
            }
        }

        public void Activate()
        {
            // Enabling first runs OnEnable, which sets controllerInstance before the lines below
            // use it.
            gameObject.SetActive(true);
            if (OnShow != null)
                OnShow();

            AmplitudeAnalytics.OfferShow("offer", controllerInstance.SessionCounter, OfferCounter);

            var inappItem = DDDStoreManager.Instance.FindItemByID(controllerInstance.OfferInappId);

            // Added on every Activate. It is removed by the first error or by OnDisable.
            DDDStoreUIAP.BuyError += onBuyError;

            PriceText.text = inappItem.price;

            BuyItemButton.onClick.AddListener(() =>
            {
                AmplitudeAnalytics.IAPBuy("offer", inappItem.idIOS);
                // Purchases are only attempted online. The loading overlay stays up until either
                // callback runs.
                if (OffersController.HasConnection)
                {
                    RestoreLoading.SetActive(true);
                    InappSeller.BuyItem(inappItem, (item) =>
                            {
                                RestoreLoading.SetActive(false);
                                AmplitudeAnalytics.IAPSuccsess("offer", item.idIOS);
                            }, (item) =>
                            {
                                RestoreLoading.SetActive(false);
                                AmplitudeAnalytics.IAPCancel("offer", item.idIOS);
                            });
                }
                else
                {
                    AmplitudeAnalytics.IAPError("offer", "noInternet", inappItem.idIOS);
                    NoNetPanel.Activate(true);
                }
            });

            RestoreButton.onClick.AddListener(() =>
            {
                if (OffersController.HasConnection)
                {
                    DDDStoreUIAP.onRestorePurchases += OnRestorePurchases;
                    RestoreLoading.SetActive(true);
                    DDDStoreManager.Instance.Restore();
                }
                else
                {
                    NoNetPanel.Activate(true);
                }
            });

            OfferCounter++;

            // The cross closes without buying and logs the configured close type.
            Cross.onClick.AddListener(OnCrossClick);
        }

        private void EnableCross()
        {
            // Stores the current scaled time. It is reset on enable and whenever the app regains
            // focus.
            enableCrossTime = Time.time;
        }

        void OnApplicationFocus(bool hasFocus)
        {
            if (hasFocus)
            {
                EnableCross();
            }
        }

        private void OnCrossClick()
        {
                Disable();
                AmplitudeAnalytics.OfferClose("offer", BalanceConfig.Offer.CloseType);
        }
    }
}
