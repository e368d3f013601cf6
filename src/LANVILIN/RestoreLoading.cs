/*
 * Loading overlay that reports its opening and closing through OffersController.HP5WindowSwitched
 * and hides itself after Timeout seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace LANVILIN
{
    public class RestoreLoading : MonoBehaviour
    {
        [SerializeField] private NoConnectPanel NoNetPanel;
        [SerializeField] private int Timeout = 10;

        private void OnEnable()
        {
            OffersController.HP5WindowSwitched(true);

            StartCoroutine(Enable());
        }

        private void OnDisable()
        {
            OffersController.HP5WindowSwitched(false);
        }

        private IEnumerator Enable()
        {
            // Real-time wait, so it still ends while Time.timeScale is 0. Disabling stops the
            // coroutine, and each enable starts a new countdown.
            yield return new WaitForSecondsRealtime(Timeout);
            gameObject.SetActive(false);
        }
    }
}
