/*
 * A persistent singleton that waits for the plugin, loads the configs, then times banner
 * visibility and the cross from BalanceConfig. Awake keeps the first instance across scenes and
 * destroys duplicates. Start registers GetGCCC as the ready callback. GetGCCC loads the configs,
 * stamps the time and starts the timing coroutine. OffersController.HP5WindowSwitched stops that
 * coroutine whenever it fires.
 */
using UnityEngine;
using System.Collections;
using AMEvents;
using AMUtils;
using LANVILIN;

namespace LANVILIN
{
    public class GCCInit : MonoBehaviour
    {

        private static GCCInit m_Instance;

        private float configReceivedTime;

        public static float ConfigReceivedTime
        {
            get
            {
                // Reads from the surviving instance; this throws if accessed before any Awake has
                // run.
                return m_Instance.configReceivedTime;
            }
        }

        void Awake()
        {
            if (m_Instance == null)
            {
                m_Instance = this;

                OffersController.HP5WindowSwitched += (bool iaActive) =>
                {
                    StopAllCoroutines();
                };

                DontDestroyOnLoad(gameObject);
                Ad.Banner.SetBannerVisible(false);
            }
            else
            {
                Destroy(gameObject);
            }
        }

        // Use this for initialization
        void Start()
        {
            CustomCode.CustomResourcesManager.isInitPlugin(GetGCCC);
            Ad.Banner.SetBannerVisible(false);
        }

        void GetGCCC()
        {
            // Runs before the coroutine first reads BalanceConfig, whose values are fixed at that
            // first read.
            GCCconfigsHandler.GCCConfigs();
            configReceivedTime = Time.realtimeSinceStartup;
            StartCoroutine(EnableBannerAndCross());
        }

        IEnumerator EnableBannerAndCross()
        {
            Ad.Banner.SetBannerVisible(false);
            // Waits until AppearTime seconds after app start, with a floor of zero: AppearTime 10
            // at 4 s elapsed waits 6 s, and at 12 s the banner shows at once.
            float delayForBanner = BalanceConfig.AdsSettings.StandartBanner.AppearTime - Time.realtimeSinceStartup;

            yield return new WaitForSecondsRealtime(delayForBanner > 0 ? delayForBanner : 0);
            Ad.Banner.SetBannerVisible(BalanceConfig.AdsSettings.StandartBanner.IsVisible);

            // Measured from app start again, so CrossTime is an absolute time and not a gap after
            // the banner appears.
            float delayForCross = BalanceConfig.AdsSettings.StandartBanner.CrossTime - Time.realtimeSinceStartup;
            yield return new WaitForSecondsRealtime(delayForCross > 0 ? delayForCross : 0);
            Ad.EnableCross(false);
        }
    }
}
