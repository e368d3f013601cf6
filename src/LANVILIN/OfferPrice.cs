/*
 * Supplies BaseOfferPrice with OffersController's OfferInappId, read from the singleton on each
 * poll.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LANVILIN
{
    public class OfferPrice : BaseOfferPrice
    {
        protected override string InnapId { get { return OffersController.Instance.OfferInappId; } }
    }
}
