/*
 * Fills a Text with a store item's price once the store is ready. It clears the text, then checks
 * once per real-time second until DDDStoreManager reports inited and the item has a non-empty
 * price. Subclasses supply the item id. If Key is set, the localized string for Key is formatted
 * with the price as {0}.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace LANVILIN
{
    [RequireComponent(typeof(Text))]
    public abstract class BaseOfferPrice : MonoBehaviour
    {
        [SerializeField] protected string Key;

        protected abstract string InnapId { get; }

        IEnumerator Start()
        {
            var text = GetComponent<Text>();
            text.text = string.Empty;
            bool initDone = false;
            while (true)
            {
                initDone = DDDStoreManager.Instance.inited && !string.IsNullOrEmpty(DDDStoreManager.Instance.FindItemByID(InnapId).price);
                if (initDone) break;
                yield return new WaitForSecondsRealtime(1f);
            }

            text.text = string.IsNullOrEmpty(Key) ? DDDStoreManager.Instance.FindItemByID(InnapId).price : string.Format(Localizator.GetString(Key), DDDStoreManager.Instance.FindItemByID(InnapId).price) ;
        }
    }
}
