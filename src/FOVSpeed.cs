/*
 * Each frame, widens the attached camera's field of view above a 60-degree base in step with train
 * speed.
 */
using UnityEngine;

public class FOVSpeed : MonoBehaviour
{ 
    private Camera cam;
    private bool NoAutostop;
    // Use this for initialization
    void Start()
    {
        cam = gameObject.GetComponent<Camera>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!NoAutostop)
        {
            // The speed-to-max-speed ratio adds about one degree at full speed; for example, speed
            // 30 of max 60 gives 60.5.
            cam.fieldOfView = 60 + TrainController.Instance.speed / TrainController.Instance.maxSpeed;
        }
        else
        {
            cam.fieldOfView = Mathf.Lerp(cam.fieldOfView, 60, Time.deltaTime);
        }
    }
}
