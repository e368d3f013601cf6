/*
 * Fills the train info panel for one index of allTrainInfo and restarts the preview rotation.
 * GetInfo picks the speed unit from CoreGame.SelectMetric each call, so values set in Start are
 * replaced before any text is written.
 */
using UnityEngine;
using UnityEngine.UI;
public class InfoTrain : MonoBehaviour {

    [Header("Скрипт отвечающий за вывод информации о поезде")]
    public TrainInformation[] allTrainInfo;
    public Text Power;
    public Text AmountPassanger;
    public Text TopSpeed;
    public Text TrainName;
    public LocalRotateTween locRotate;
    private string metric;
    private float koefSpeed;
    
    // Use this for initialization
    void Start () {
        if (CoreGame.SelectMetric == 0)
        {
            metric = "Mil/h";
            koefSpeed = 0.6f;
        }
        else
        {
            metric = "km/h";
            koefSpeed = 1;
        }
    }

    /// <summary>
    /// idTrain must be a valid index into allTrainInfo.
    /// </summary>
    internal void GetInfo(int idTrain)
    {
        if (CoreGame.SelectMetric == 0)
        {
            metric = "Mil/h";
            // MaxSpeed is divided by this factor: 0.2777778 is 1/3.6, so 25 becomes 90 km/h; with
            // 0.4470389, 25 becomes 56 Mil/h.
            koefSpeed = 0.4470389f;
        }
        else
        {
            metric = "km/h";
            koefSpeed = 0.2777778f;
        }

        locRotate.RotateNext();
        Power.text = allTrainInfo[idTrain].Power + " kW";
        TopSpeed.text =(Mathf.Round( allTrainInfo[idTrain].MaxSpeed / (koefSpeed))).ToString()+" "+metric;
        AmountPassanger.text = allTrainInfo[idTrain].MaxPassagers.ToString();
        TrainName.text = "" + Localizator.Localize(allTrainInfo[idTrain].TrainName);

    }

   
}
