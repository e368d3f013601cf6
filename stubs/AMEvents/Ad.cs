// Stand-in for the ad SDK: interstitials, the banner with its close cross, and rewarded videos.
// Nothing is downloaded or drawn: an ad opens at once, ends on the next frame, and each step is
// logged.
using System;
using UnityEngine;

namespace AMEvents
{
    public static class Ad
    {
        /// <summary>Raised when the player clicks the banner's close cross.</summary>
        public static event Action CrossClicked;

        static bool crossEnabled;

        /// <summary>Shows the close cross on the banner; the callers pass false and mean "now".</summary>
        public static void EnableCross(bool value)
        {
            crossEnabled = true;
            Debug.Log("Ad: banner cross enabled");
        }

        /// <summary>True once the cross has been enabled on a visible banner.</summary>
        public static bool IsCrossEnabled
        {
            get { return crossEnabled && Banner.IsVisible; }
        }

        /// <summary>The player's click on the banner's cross (the host's way in).</summary>
        public static void ClickCross()
        {
            if (!IsCrossEnabled)
                return;
            Debug.Log("Ad: banner cross clicked");
            if (CrossClicked != null)
                CrossClicked();
        }

        public static class Interstitial
        {
            public static event Action Impression;
            public static event Action Closed;

            public static bool IsReady()
            {
                return !Banner.IsAdDisabled();
            }

            public static bool IsCommercialReady()
            {
                return !Banner.IsAdDisabled();
            }

            /// <summary>Impression at once, Closed on the next frame. Nothing when ads are disabled.</summary>
            public static void Show()
            {
                if (Banner.IsAdDisabled())
                    return;
                Debug.Log("Ad: interstitial shown");
                if (Impression != null)
                    Impression();
                AdPlayer.Later(() =>
                {
                    Debug.Log("Ad: interstitial closed");
                    if (Closed != null)
                        Closed();
                });
            }
        }

        public static class Banner
        {
            static bool visible;
            static bool disabled;

            /// <summary>Whether the banner is on screen now.</summary>
            public static bool IsVisible
            {
                get { return visible && !disabled; }
            }

            public static void SetBannerVisible(bool value)
            {
                if (visible != value && !disabled)
                    Debug.Log(value ? "Ad: banner shown" : "Ad: banner hidden");
                visible = value;
            }

            public static bool IsAdDisabled()
            {
                return disabled;
            }

            /// <summary>Turns banner and interstitials off for good (a bought "no ads").</summary>
            public static void DisableAd()
            {
                if (!disabled)
                    Debug.Log("Ad: ads disabled");
                disabled = true;
            }
        }

        public static class RewardedVideo
        {
            public static event Action<int> Success;
            public static event Action Closed;
            public static event Action Ready;

            public static bool IsReady()
            {
                return true;
            }

            /// <summary>The video plays to its end by the next frame: Success(1), then Closed.</summary>
            public static void Show()
            {
                Debug.Log("Ad: rewarded video shown");
                AdPlayer.Later(() =>
                {
                    if (Success != null)
                        Success(1);
                    Debug.Log("Ad: rewarded video closed");
                    if (Closed != null)
                        Closed();
                });
            }
        }
    }

    /// <summary>Ends the ads that are showing, on the frame after they open.</summary>
    class AdPlayer : MonoBehaviour
    {
        static AdPlayer instance;
        readonly System.Collections.Generic.List<Action> due = new System.Collections.Generic.List<Action>();

        internal static void Later(Action action)
        {
            if (instance == null)
            {
                var go = new GameObject("~AdPlayer");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<AdPlayer>();
            }
            instance.due.Add(action);
        }

        void Update()
        {
            var now = due.ToArray();
            due.Clear();
            foreach (var action in now)
                action();
        }
    }
}
