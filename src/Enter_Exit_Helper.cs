/*
 * Holds street and train positions plus the interior controller, assigned in the Inspector.
 */
using UnityEngine;

public class Enter_Exit_Helper : MonoBehaviour
{
    public Transform pointOnStreet, pointInTrain;
    public Interior_Controller interior;
}
