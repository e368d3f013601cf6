/*
 * When any collider enters, hides the assigned camera and resets Time.timeScale to 1.
 */
using UnityEngine;

public class StationCameraTrigger : MonoBehaviour
{
	public GameObject camera;

    private void OnTriggerEnter(Collider col)
    {

        camera.SetActive(false);

        
        Time.timeScale = 1;
    }
}
