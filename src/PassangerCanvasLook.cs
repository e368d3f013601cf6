/*
 * Binds this canvas to the conductor's camera once that camera is active, and then turns the
 * canvas each frame to match the camera's facing.
 */
using UnityEngine;
using UnityEngine.UI;

public class PassangerCanvasLook : MonoBehaviour
{
    public Canvas pasCanvas;
    public GameObject konduktorCamera;

    // Use this for initialization
    void Start ()
    {
        pasCanvas = gameObject.GetComponent<Canvas>();
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Retries the binding every frame until both the canvas camera and the conductor camera
        // reference are set.
        if (pasCanvas.worldCamera == null || konduktorCamera == null)
        {
            if (TrainController.Instance._trainKonduktor.konduktorCamera.activeSelf)
            {
                konduktorCamera = TrainController.Instance._trainKonduktor.konduktorCamera;
                pasCanvas.worldCamera = konduktorCamera.GetComponent<Camera>();
            }
        }
        else
            transform.rotation = Quaternion.LookRotation(konduktorCamera.transform.forward, konduktorCamera.transform.up);
    }
}
