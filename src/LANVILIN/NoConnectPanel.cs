/*
 * Shows the panel and wires its close button to hide it; OnDisable removes all button listeners,
 * so handlers from earlier showings do not pile up.
 */
using UnityEngine;
using UnityEngine.UI;
using AMUtils;
using AMEvents;

namespace LANVILIN
{
    public class NoConnectPanel : MonoBehaviour
    {

        [SerializeField]
        Button CloseButton;


        public void Activate(bool ShowAd)
        {

            if (!gameObject.activeSelf)
                gameObject.SetActive(true);

            CloseButton.onClick.AddListener(
               () =>
               {
                   gameObject.SetActive(false);
               }
           );
        }

        void OnDisable()
        {
            CloseButton.onClick.RemoveAllListeners();
        }
    }
}
