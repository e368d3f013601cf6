/*
 * Places a window's close button in one of four template slots chosen by a config string each time
 * the window is enabled. BaseCross copies anchors, anchored position and offsets from the chosen
 * template RectTransform. Subclasses supply the string; OfferCross reads
 * BalanceConfig.Offer.CloseType. Slots: 0 topleft, 2 bottomleft, 3 bottomright, 1 for any other
 * string, and random picks one of 0 to 3.
 */
using AME;
using UnityEngine;
using DG.Tweening;
using System;

namespace LANVILIN
{
    public abstract class BaseCross : MonoBehaviour
    {
        [SerializeField] GameObject Cross;
        /// <summary>
        /// Needs at least four entries, in the slot order used by OnEnable.
        /// </summary>
        [SerializeField] RectTransform[] CrossTransforms;

        protected abstract string CloseType { get; }

        protected virtual void OnEnable()
        {
            var crossRectTransform = Cross.GetComponent<RectTransform>();
            switch (CloseType)
            {
                case "topleft":
                    // Anchors are copied before position and offsets, so the copied values refer
                    // to the same anchors as in the template. Offsets are set last and define the
                    // final rectangle.
                    crossRectTransform.anchorMax = CrossTransforms[0].anchorMax;
                    crossRectTransform.anchorMin = CrossTransforms[0].anchorMin;
                    crossRectTransform.anchoredPosition = CrossTransforms[0].anchoredPosition;
                    crossRectTransform.offsetMax = CrossTransforms[0].offsetMax;
                    crossRectTransform.offsetMin = CrossTransforms[0].offsetMin;
                    break;
                case "bottomleft":
                    crossRectTransform.anchorMax = CrossTransforms[2].anchorMax;
                    crossRectTransform.anchorMin = CrossTransforms[2].anchorMin;
                    crossRectTransform.anchoredPosition = CrossTransforms[2].anchoredPosition;
                    crossRectTransform.offsetMax = CrossTransforms[2].offsetMax;
                    crossRectTransform.offsetMin = CrossTransforms[2].offsetMin;
                    break;
                case "bottomright":
                    crossRectTransform.anchorMax = CrossTransforms[3].anchorMax;
                    crossRectTransform.anchorMin = CrossTransforms[3].anchorMin;
                    crossRectTransform.anchoredPosition = CrossTransforms[3].anchoredPosition;
                    crossRectTransform.offsetMax = CrossTransforms[3].offsetMax;
                    crossRectTransform.offsetMin = CrossTransforms[3].offsetMin;
                    break;
                case "random":
                    // The integer Range excludes its maximum, giving 0 to 3.
                    int randomIndex = UnityEngine.Random.Range(0, 4);
                    crossRectTransform.anchorMax = CrossTransforms[randomIndex].anchorMax;
                    crossRectTransform.anchorMin = CrossTransforms[randomIndex].anchorMin;
                    crossRectTransform.anchoredPosition = CrossTransforms[randomIndex].anchoredPosition;
                    crossRectTransform.offsetMax = CrossTransforms[randomIndex].offsetMax;
                    crossRectTransform.offsetMin = CrossTransforms[randomIndex].offsetMin;
                    break;
                // Unknown or empty values fall back to slot 1.
                default:
                    crossRectTransform.anchorMax = CrossTransforms[1].anchorMax;
                    crossRectTransform.anchorMin = CrossTransforms[1].anchorMin;
                    crossRectTransform.anchoredPosition = CrossTransforms[1].anchoredPosition;
                    crossRectTransform.offsetMax = CrossTransforms[1].offsetMax;
                    crossRectTransform.offsetMin = CrossTransforms[1].offsetMin;
                    break;
            }
        }
    }

    public class OfferCross : BaseCross
    {
        protected override string CloseType { get { return BalanceConfig.Offer.CloseType; } }
    }
}
