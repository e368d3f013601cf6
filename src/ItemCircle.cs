/*
 * Shows at most one of three marker objects for a train item, chosen from whether it is selected
 * and whether it is purchased, and hides the rest.
 */
using UnityEngine;
using UnityEngine.UI;
public class ItemCircle : MonoBehaviour
{
    public GameObject SelectTrain;
    public GameObject SelectLockTrain;
    public GameObject NoSelectLockTrain;

    internal void CheckSelectTrain(bool selectTr, TrainInformation train)
    {
        // Selected and bought shows SelectTrain; selected but locked shows SelectLockTrain;
        // unselected and locked shows NoSelectLockTrain; unselected and bought shows none.
        if (selectTr)
        {
            if (train.PurchaseTrain)
            {
                SelectTrain.SetActive(true);
                SelectLockTrain.SetActive(false);
                NoSelectLockTrain.SetActive(false);
            }
            else
            {
                SelectTrain.SetActive(false);
                SelectLockTrain.SetActive(true);
                NoSelectLockTrain.SetActive(false);
            }
        }
        else
            if (train.PurchaseTrain)
        {
            SelectTrain.SetActive(false);
            SelectLockTrain.SetActive(false);
            NoSelectLockTrain.SetActive(false);
        }
        else
        {
            SelectTrain.SetActive(false);
            SelectLockTrain.SetActive(false);
            NoSelectLockTrain.SetActive(true);
        }
    }
}
