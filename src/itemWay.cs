/*
 * Marks a waypoint and, in EndBlock, runs the tile block actions selected by its flags. Several
 * flags can apply in one call, and they run in the order written.
 */
using UnityEngine;

public class itemWay : MonoBehaviour
{

    public bool first;
    public bool last;
    public bool respawn;
    public bool StopProgress;
    public TileBlock tb;
    public bool startProgress;
    public GameObject prevWaipoints;
    public GameObject nextWaipoints;
    public bool useCustomInspector = true;


    public void InvokeKostil()
    {
        StationController.Instance.RespawnPerson();
    }

    public void EndBlock()
    {
        if (first)
        {
            Speedometr.Instance.speedLimit = tb.speedLimit;
            WayController.Instance.currentBlockRoot = tb;

        }
        if (last)
        {
            tb.ActiveBlock = true;
        }
        if (respawn)
        {
            tb.RespawnPoint();
            StationController.Instance.InstatiatePass();
            // The person respawn runs one second later, called by method name, after the
            // passengers are instantiated.
            Invoke("InvokeKostil", 1);

        }
        // Progress starts only on the last waypoint of a station block that also has startProgress
        // set.
        if (last && tb.ItemType == TileBlock.TypeBlock.Station && startProgress)
        {
            ProgressWay.Instance.PlayProgress();
        }

        if (startProgress)
        {
            TrainSound.Instance.CrowdGo();
        }
    }
}
