/*
 * Turns the carriage camera off and on; enabling first zeroes its FPSController rotation.
 */
using UnityEngine;

public class MoveTrain : MonoBehaviour {

    public GameObject carriageCam;

    internal void DisableCam()
    {
        carriageCam.SetActive(false);
    }

    internal void EnableCam()
    {
        carriageCam.gameObject.GetComponent<FPSController>().rotationX = 0;
        carriageCam.gameObject.GetComponent<FPSController>().rotationY = 0;
        carriageCam.SetActive(true);
    }
}
