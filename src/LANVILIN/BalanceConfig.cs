/*
 * Exposes remote balance settings for ads and offers as read-only static properties. The static
 * constructor builds the private Ads and Offers snapshots. Each snapshot fetches a JSON string for
 * its section from GCCconfigsHandler and parses it into plain fields. The public nested classes
 * AdsSettings, Offer and SpecialOffer only forward to those snapshots. Because the snapshots are
 * built in the type initializer, values are captured on the first access to any of these
 * properties and are not read again, so the configs must be loaded before that first access.
 */
using UnityEngine;
using AMUtils;
using System.Collections.Generic;

namespace LANVILIN
{
    public static class BalanceConfig
    {
        /// <summary>
        /// Holds the whole configs document parsed at start-up; the forwarding properties below
        /// read from m_ads and m_offers, not from this node.
        /// </summary>
        private static JSONNode conf;
        private const string OFFERS = "offers";
        private const string OFFER = "offer";
        private const string START_OFFER = "start_offer";
        private const string IS_ACTIVE = "is_active";
        private const string CROSS_TIME = "cross_time";
        private const string IS_VISIBLE = "is_visible";
        private const string APPEAR_TIME = "appear_time";
        private const string AROSS_ACTION = "cross_action";
        private const string SPECIAL_OFFER = "special_offer";
        private const string SHOW_VALUE_TYPE = "show_value_type";
        private const string SHOW_VALUE = "show_value";
        private const string AUTO_DISMISS_TIME = "auto_dismiss_time";
        private const string ADS = "ads";
        private const string COMMERCIAL_ONLY = "commercial_only";
        private const string FIRST_ADS_DEFFERED_TIME = "first_ads_deferred_time";
        private const string BETWEEN_ADS_TIME = "between_ads_time";
        private const string STANDART_BANNER = "standart_banner";
        private const string SHOW_PRICE = "show_price";
        private const string UI_TYPE = "ui_type";
        private const string CLOSE_TYPE = "close_type";
        private const string COMMERCIAL_ONLY_DISABLE_TIME = "commercial_only_disable_time";
        private const string BUTTON_TEXT = "button_text";

        static BalanceConfig()
        {
            // Both snapshots are created before conf is parsed; their constructors fetch their own
            // sections and do not depend on conf.
            m_offers = new Offers();
            m_ads = new Ads();

            conf = JSON.Parse(GCCconfigsHandler.GetConfigs());
        }

        /// <summary>
        /// Snapshot of the ads section. The static ads_object doubles as a load-once guard: the
        /// first instance fills its fields, while any later instance finds it non-empty and keeps
        /// default values (false, 0 and a null banner).
        /// </summary>
        class Ads
        {
            private static string ads_object;
            public Ads()
            {
                if (string.IsNullOrEmpty(ads_object))
                {
                    // Must be assigned before StandartBanner is created, because that constructor
                    // parses this same static string.
                    ads_object = GCCconfigsHandler.GetParamConfigOffersToString(ADS);

                    m_StandartBanner = new StandartBanner();

                    // Each line parses the section string anew and reads one key, converting it
                    // with AsBool or AsInt.
                    CommercialOnly = JSON.Parse(ads_object)[COMMERCIAL_ONLY].AsBool;
                    FirstAdsDeferredTime = JSON.Parse(ads_object)[FIRST_ADS_DEFFERED_TIME].AsInt;
                    BetweendAdsTime = JSON.Parse(ads_object)[BETWEEN_ADS_TIME].AsInt;
                    CommercialOnlyDisableTime = JSON.Parse(ads_object)[COMMERCIAL_ONLY_DISABLE_TIME].AsInt;
                }
            }

            /// <summary>
            /// Reads the standart_banner object nested in the ads section; GCCInit treats
            /// AppearTime and CrossTime as seconds since app start.
            /// </summary>
            public class StandartBanner
            {
                public StandartBanner()
                {
                    CrossAction = JSON.Parse(ads_object)[STANDART_BANNER][AROSS_ACTION];
                    IsVisible = JSON.Parse(ads_object)[STANDART_BANNER][IS_VISIBLE].AsBool;
                    AppearTime = JSON.Parse(ads_object)[STANDART_BANNER][APPEAR_TIME].AsInt;
                    CrossTime = JSON.Parse(ads_object)[STANDART_BANNER][CROSS_TIME].AsInt;
                }

                public string CrossAction;
                public bool IsVisible;
                public int AppearTime;
                public int CrossTime;
            }

            public StandartBanner m_StandartBanner;
            public bool CommercialOnly;
            public int FirstAdsDeferredTime;
            public int BetweendAdsTime;
            public int CommercialOnlyDisableTime;
        }


        /// <summary>
        /// Snapshot of the offers section, with the same static load-once guard as Ads: only the
        /// first instance gets Offer and SpecialOffer, and later instances leave both null.
        /// </summary>
        class Offers
        {
            private static string offer_object;

            public Offers()
            {
                if (string.IsNullOrEmpty(offer_object))
                {
                    // Assigned before Offer and SpecialOffer are constructed, because both parse
                    // this static string.
                    offer_object = GCCconfigsHandler.GetParamConfigOffersToString(OFFERS);
                    m_Offer = new Offer();
                    m_SpecialOffer = new SpecialOffer();
                }
            }

            public class Offer
            {
                public bool IsActive;
                public bool ShowPrice;
                public string UIType;
                public int CrossTime;
                public string CloseType;
                /// <summary>
                /// Button text per language, with one entry for each of the ten codes in languages.
                /// </summary>
                public Dictionary<SystemLanguage, string> BuyButtonLocalization;

                /// <summary>
                /// Maps the two-letter keys expected under button_text to Unity languages; adding a
                /// pair here adds one more entry to BuyButtonLocalization.
                /// </summary>
                private Dictionary<string, SystemLanguage> languages = new Dictionary<string, SystemLanguage> {
                    { "EN", SystemLanguage.English},
                    { "RU", SystemLanguage.Russian},
                    { "DE", SystemLanguage.German},
                    { "FR", SystemLanguage.French},
                    { "IT", SystemLanguage.Italian},
                    { "ES", SystemLanguage.Spanish},
                    { "PT", SystemLanguage.Portuguese},
                    { "CN", SystemLanguage.Chinese},
                    { "JP", SystemLanguage.Japanese},
                    { "KO", SystemLanguage.Korean}
                };

                public Offer()
                {
                    IsActive = JSON.Parse(offer_object)[OFFER][IS_ACTIVE].AsBool;
                    CrossTime = JSON.Parse(offer_object)[OFFER][CROSS_TIME].AsInt;
                    ShowPrice = JSON.Parse(offer_object)[OFFER][SHOW_PRICE].AsBool;
                    UIType = JSON.Parse(offer_object)[OFFER][UI_TYPE];
                    CloseType = JSON.Parse(offer_object)[OFFER][CLOSE_TYPE];

                    // Example: if button_text holds only EN and RU, the loop still adds all ten
                    // languages, and the other eight get whatever loc returns for a key it lacks.
                    JSONNode loc = JSON.Parse(offer_object)[OFFER][BUTTON_TEXT];
                    BuyButtonLocalization = new Dictionary<SystemLanguage, string>();
                    foreach (var lang in languages)
                    {
                        // Add cannot hit a duplicate because every language value in the map is
                        // distinct.
                        BuyButtonLocalization.Add(lang.Value, loc[lang.Key]);
                    }

                }
            }

            /// <summary>
            /// Keeps the special_offer node as a string for callers to parse themselves.
            /// </summary>
            public class SpecialOffer
            {
                public string Parameters;

                public SpecialOffer()
                {
                    Parameters = JSON.Parse(offer_object)[SPECIAL_OFFER];
                }
            }
            /// <summary>
            /// Mirrors Offer for the start_offer object, without button text.
            /// </summary>
            public class StartOffer
            {
                public bool IsActive;
                public bool ShowPrice;
                public string UIType;
                public int CrossTime;
                public string CloseType;

                public StartOffer()
                {
                    IsActive = JSON.Parse(offer_object)[START_OFFER][IS_ACTIVE].AsBool;
                    CrossTime = JSON.Parse(offer_object)[START_OFFER][CROSS_TIME].AsInt;
                    ShowPrice = JSON.Parse(offer_object)[START_OFFER][SHOW_PRICE].AsBool;
                    UIType = JSON.Parse(offer_object)[START_OFFER][UI_TYPE];
                    CloseType = JSON.Parse(offer_object)[START_OFFER][CLOSE_TYPE];
                }
            }

            public Offer m_Offer;
            public SpecialOffer m_SpecialOffer;
        }


        /// <summary>
        /// Set once by the static constructor; every forwarding property below reads through these.
        /// </summary>
        private static Offers m_offers;
        private static Ads m_ads;

        /// <summary>
        /// The first read of any property here touches m_ads, which runs BalanceConfig's static
        /// constructor; if nothing used BalanceConfig earlier, this is where the config snapshot is
        /// taken.
        /// </summary>
        public static class AdsSettings
        {
            public static bool CommercialOnly
            {
                get
                {
                    return m_ads.CommercialOnly;
                }
            }
            public static int FirstAdsDeferredTime
            {
                get
                {
                    return m_ads.FirstAdsDeferredTime;
                }
            }

            public static int BetweenAdsTime
            {
                get
                {
                    return m_ads.BetweendAdsTime;
                }
            }

            public static int CommercialOnlyDisableTime
            {
                get
                {
                    return m_ads.CommercialOnlyDisableTime;
                }
            }

            /// <summary>
            /// Forwards to the banner snapshot; GCCInit turns AppearTime and CrossTime into waits
            /// measured from app start.
            /// </summary>
            public static class StandartBanner
            {
                public static string CrossAction
                {
                    get
                    {
                        return m_ads.m_StandartBanner.CrossAction;
                    }
                }

                public static bool IsVisible
                {
                    get
                    {
                        return m_ads.m_StandartBanner.IsVisible;
                    }
                }

                public static int AppearTime
                {
                    get
                    {
                        return m_ads.m_StandartBanner.AppearTime;
                    }
                }

                public static int CrossTime
                {
                    get
                    {
                        return m_ads.m_StandartBanner.CrossTime;
                    }
                }
            }
        }

        /// <summary>
        /// Exposes only IsActive, CloseType and the button text of the offer snapshot; the other
        /// parsed fields stay inside BalanceConfig.
        /// </summary>
        public static class Offer
        {
            public static bool IsActive
            {
                get
                {
                    return m_offers.m_Offer.IsActive;
                }
            }

            public static string CloseType
            {
                get
                {
                    return m_offers.m_Offer.CloseType;
                }
            }

            public static Dictionary<SystemLanguage, string> BuyButtonLocalization
            {
                get
                {
                    return m_offers.m_Offer.BuyButtonLocalization;
                }
            }
        }
        /// <summary>
        /// Returns the raw special_offer text stored by SpecialOffer.
        /// </summary>
        public static class SpecialOffer
        {
            public static string Parameters
            {
                get
                {
                    return m_offers.m_SpecialOffer.Parameters;
                }
            }
        }
    }
}
