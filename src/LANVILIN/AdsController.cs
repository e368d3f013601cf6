/*
 * Static gatekeeper that spaces out interstitial ads and offer windows. Times are compared on the
 * StartUpTime scale, which is real time since startup plus GCCInit.ConfigReceivedTime.
 * NextInterstitialTime is pushed BetweenAdsTime ahead whenever an interstitial or an offer window
 * closes. Show alternates between an offer and an ad through showOffer.
 */
using UnityEngine;

namespace LANVILIN
{
    public static class AdsController
    {
        static AdsController()
        {
            // The first ad or offer cannot come before FirstAdsDeferredTime on the StartUpTime
            // scale.
            NextInterstitialTime = BalanceConfig.AdsSettings.FirstAdsDeferredTime + GCCInit.ConfigReceivedTime;
        }

        public static float StartUpTime
        {
            get { return Time.realtimeSinceStartup + GCCInit.ConfigReceivedTime; }
        }

        public static float NextInterstitialTime;
        /// <summary>
        /// True means the next allowed Show opens an offer; false means it shows an interstitial.
        /// </summary>
        public static bool showOffer = true;

        public static void ShowAd(string source)
        {
            // During the commercial-only period only a commercial interstitial may show. If none
            // is ready, nothing is shown.
            if (StartUpTime < BalanceConfig.AdsSettings.CommercialOnlyDisableTime && BalanceConfig.AdsSettings.CommercialOnly)
            {
                if (AMEvents.Ad.Interstitial.IsCommercialReady())
                    InstantlyShow(source, true);
                return;
            }

            if (AMEvents.Ad.Interstitial.IsReady())
            {
                InstantlyShow(source, AMEvents.Ad.Interstitial.IsCommercialReady());
            }
        }

        private static void SetNextTime()
        {
            // Removes itself first so it runs once per shown ad, because InstantlyShow subscribes
            // again on every show.
            AMEvents.Ad.Interstitial.Closed -= SetNextTime;
            showOffer = !showOffer;
            NextInterstitialTime = StartUpTime + BalanceConfig.AdsSettings.BetweenAdsTime;
        }

        private static void InstantlyShow(string source, bool isCommercial)
        {
            if (!string.IsNullOrEmpty(source))
                AmplitudeAnalytics.AdsShow(source, isCommercial);
            AMEvents.Ad.Interstitial.Closed += SetNextTime;
            AMEvents.Ad.Interstitial.Show();
        }

        public static void BuyNoAds()
        {
            OffersController.Instance.NoAdsButtonClick();
        }

        public static bool IsReady
        {
            get { return NextInterstitialTime < StartUpTime; }
        }
        public static void Show()
        {
            // Returns without showing anything if banners are disabled, the gap has not passed,
            // offers are off, or there is no connection.
            if (AMEvents.Ad.Banner.IsAdDisabled()
            || (NextInterstitialTime >= StartUpTime)
            || !BalanceConfig.Offer.IsActive
            || !OffersController.HasConnection)
            { return; }

                if (showOffer)
                {
                    OffersController.Instance.ShowOffer();
                }
                else
                    ShowAd(string.Empty);
        }
    }
}
