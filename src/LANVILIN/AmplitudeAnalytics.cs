/*
 * Sends game analytics events through EventManager: each public method builds a string-to-string
 * parameter map and logs one named event. Numbers and bools are turned into text with ToString.
 * The static constructor runs before the first use of any member here. It attaches the offers
 * config version as custom data and hooks AdsClose to the interstitial Closed event, so close
 * events are reported only once some member of this class has been touched. AdsShow and AdsClose
 * share AdsSource to tie a close back to the show that came before it.
 */
using UnityEngine;
using System.Collections.Generic;
using AMUtils;
using AMEvents;
using System.Security.Cryptography;
using AnalytiAll;
using FlyingWormConsole3;

namespace LANVILIN
{
    public static class AmplitudeAnalytics
    {
        static AmplitudeAnalytics()
        {
            // The offers config version is read once, here; a later change to
            // GCCconfigsHandler.save_version_congig_offers does not update this map.
            var customData = new Dictionary<string, string>()
            {
                { "version_config",GCCconfigsHandler.save_version_congig_offers}
            };

            EventManager.SetCustomData(customData);

            AMEvents.Ad.Interstitial.Closed += AdsClose;
        }

        /// <summary>
        /// Holds the last source passed to AdsShow so the close event can report it; null until a
        /// show with a source, and again once its close is logged.
        /// </summary>
        private static string AdsSource = null;
        private static void AdsClose()
        {
            // When no source is pending (no AdsShow since the last close, or a show with a null or
            // empty source), the close is logged without parameters and the state is left as it
            // is.
            if (string.IsNullOrEmpty(AdsSource))
            {
                EventManager.LogEvent("ads.close");
                return;
            }

            var eventParameters = new Dictionary<string, string>()
            {
                { "source", AdsSource }
            };
            EventManager.LogEvent("ads.close", eventParameters);
            // Clearing here means a second Closed with no AdsShow in between logs a bare
            // ads.close. Example: AdsShow("menu", true) followed by one Closed gives ads.close
            // with source menu, and another Closed gives plain ads.close.
            AdsSource = null;
        }

        /// <summary>
        /// Stores the source before logging so the next interstitial close reports it; isCommercial
        /// is sent as the text True or False.
        /// </summary>
        public static void AdsShow(string source, bool isCommercial)
        {
            AdsSource = source;
            var eventParameters = new Dictionary<string, string>()
            {
                { "source", source },
                { "isCommercial", isCommercial.ToString() }
            };
            EventManager.LogEvent("ads.show", eventParameters);
        }

        public static void IAPBuy(string source, string bundle)
        {
            var eventParameters = new Dictionary<string, string>()
            {
                { "source", source },
                { "bundle", bundle }
            };
            EventManager.LogEvent("IAP.buy", eventParameters);
        }

        public static void IAPCancel(string source, string bundle)
        {
            var eventParameters = new Dictionary<string, string>()
            {
                { "source", source },
                { "bundle", bundle }
            };
            EventManager.LogEvent("IAP.buy.cancel", eventParameters);
        }

        public static void IAPError(string source, string error, string bundle)
        {
            var eventParameters = new Dictionary<string, string>()
            {
                { "source", source },
                { "error", error },
                { "bundle", bundle }
            };
            EventManager.LogEvent("IAP.buy.error", eventParameters);
        }

        public static void IAPSuccsess(string source, string bundle)
        {
            var eventParameters = new Dictionary<string, string>()
            {
                { "source", source },
                { "bundle", bundle }
            };
            EventManager.LogEvent("IAP.buy.succsess", eventParameters);
        }

        /// <summary>
        /// Logs the balancer and offers config versions as they are at call time, unlike the custom
        /// data fixed in the static constructor.
        /// </summary>
        public static void InitBalance()
        {
            var eventParameters = new Dictionary<string, string>()
            {
                { "version_balancer_config", GCCconfigsHandler.save_version_congig_balancer },
                { "version_offer_config", GCCconfigsHandler.save_version_congig_offers },
            };
            EventManager.LogEvent("InitBalance", eventParameters);
        }

        public static void OfferClose(string source, string crossType)
        {
            var eventParameters = new Dictionary<string, string>()
            {
                { "source", source },
                { "type", crossType }
            };
            EventManager.LogEvent("offer.close", eventParameters);
        }

        /// <summary>
        /// Both counters are sent as decimal strings, e.g. session 3 and countInSession 1 become
        /// "3" and "1".
        /// </summary>
        public static void OfferShow(string source, int session, int countInSession)
        {
            var eventParameters = new Dictionary<string, string>()
            {
                { "source", source },
                { "session", session.ToString() },
                { "countInSession", countInSession.ToString() }
            };
            EventManager.LogEvent("offerShow", eventParameters);
        }
    }
}
