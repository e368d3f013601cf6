/*
 * Wraps DDDStoreManager purchases so that each successful BuyItem also raises the static
 * InappBought event, after the caller's own success callback. Cancels do not raise it. Restore
 * passes straight through.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

namespace LANVILIN
{
    public class InappSeller
    {
        public static event Action<DDDItemBase> InappBought;

        public static void BuyItem(DDDItemBase item, Action<DDDItemBase> onSuccsess, Action<DDDItemBase> onCancel)
        {
            DDDStoreManager.Instance.BuyItem(item, (i) => { onSuccsess(i); if (InappBought != null) InappBought(i); }, onCancel);
        }

        public static void Restore()
        {
            DDDStoreManager.Instance.Restore();
        }
    }
}
