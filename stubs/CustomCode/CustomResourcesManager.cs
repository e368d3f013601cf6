// Stand-in for the SDK's plugin loader: the plugin is ready at once here.
using System;

namespace CustomCode
{
    public class CustomResourcesManager
    {
        public static CustomResourcesManager Instance = new CustomResourcesManager();

        /// <summary>Seconds between interstitials, as the game hands it to the SDK.</summary>
        public float amEventsInterstitialDelay;

        /// <summary>Calls back once the plugin is ready, which here is at once.</summary>
        public static void isInitPlugin(Action onReady)
        {
            if (onReady != null)
                onReady();
        }

        /// <summary>The game tells the SDK it is leaving the foreground; nothing to do here.</summary>
        public void OnApplicationInactive()
        {
        }
    }
}
