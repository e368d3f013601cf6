/*
 * Orbits this camera around target in LateUpdate. A one-finger drag sets yaw and pitch, and the
 * scroll wheel or a two-finger pinch sets distance. Each frame it clamps distance and pitch,
 * places the camera behind a point targetHeight above the target, and pulls it closer when
 * geometry blocks the line from that point. In the Win menu state it also broadcasts AlphaDown
 * while the mouse is held and AlphaUP otherwise, before the target and pause checks.
 */
using UnityEngine.EventSystems;
using UnityEngine;


public class CameraController : MonoBehaviour {
    public Transform target;
    public float targetHeight = 2f;
    public float distance = 2.8f;
    public float maxDistance = 10;
    public float minDistance = .5f;
    public float xSpeed = 250f;
    public float ySpeed = 120f;
    public float yMinLimit = -40f;
    public float yMaxLimit = 80f;
    public float zoomRate = 20f;
    public float rotationDampening = 3f;
    public EventSystem eventSys;
    public bool isInside;
    private float x = 0f;
    private float y = 0f;
    public bool isTalking;
    private bool pointerDown;
    public  bool cameraStation;
    
	// Use this for initialization
    void OnEnable()
    {
        var angles = transform.localEulerAngles;
        x = angles.y;
        y = angles.x;
    }

    public void Start()
    {
        // Overrides the inspector value, so the camera never pitches below the horizontal.
        yMinLimit = 0;
    }


    public void LateUpdate()
    {
        if (NGameMenu.Instance.State == NGameMenu.NGameMenuState.Win)
        {
            if (Input.GetMouseButton(0))
                EventAgregator.Invoke("AlphaDown");
            else
                EventAgregator.Invoke("AlphaUP");
        }
        if (!target)
            return;
        if (NGameMenu.Instance.State == NGameMenu.NGameMenuState.Pause)
            return;
        if (Input.touchCount > 0)
        {
            // Drag deltas in pixels are scaled by speed and 0.02, so a 10-pixel horizontal drag
            // with xSpeed 250 adds 50 degrees of yaw.
            x += Input.GetTouch(0).deltaPosition.x * xSpeed * 0.02f;
            y -= Input.GetTouch(0).deltaPosition.y * ySpeed * 0.02f;
        }
        // Zoom is proportional to the current distance, so it moves faster when far away and
        // slower when close.
        distance -= Input.GetAxis("Mouse ScrollWheel") * Time.deltaTime * zoomRate * Mathf.Abs(distance);
        if (Input.touchCount == 2)
            distance -= PinchZoom() * Time.deltaTime * zoomRate * Mathf.Abs(distance);
        distance = Mathf.Clamp(distance, minDistance, maxDistance);
        y = ClampAngle(y, yMinLimit, yMaxLimit);
        Quaternion rotation = Quaternion.Euler(y, x, 0);
        if (cameraStation)
            transform.rotation = rotation;
        else
            transform.localRotation = rotation;
        // Subtracting (0, -targetHeight, 0) raises the pivot by targetHeight, and the camera then
        // sits distance units back along the rotated forward axis.
        Vector3 position = target.position - (rotation * Vector3.forward * distance + new Vector3(0, -targetHeight, 0));
        transform.position = position;
        RaycastHit collision;
        Vector3 rayStart = target.transform.position - new Vector3(0, -targetHeight, 0);
        // If anything lies between the raised pivot and the camera, the camera is placed at the
        // hit distance on the same ray, so the hit point overrides the clamped distance.
        if (Physics.Linecast(rayStart, transform.position, out collision))
        {
            var dist = Vector3.Distance(rayStart, collision.point);
            position = target.position - (rotation * Vector3.forward * dist + new Vector3(0, -targetHeight, 0));
            transform.position = position;
        }
    }

    public float PinchZoom()
    {
        Touch touchZero = Input.GetTouch(0);
        Touch touchOne = Input.GetTouch(1);
        Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
        Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;
        float prevMagnitude = (touchZeroPrevPos - touchOnePrevPos).magnitude;
        float currentMagnitude = (touchZero.position - touchOne.position).magnitude;
        float difference = prevMagnitude - currentMagnitude;
        // Returns the change in finger spread divided by 100: spreading the fingers by 50 pixels
        // returns 0.5, which lowers distance and zooms in.
        return -difference / 100;
    }

    public static float ClampAngle(float angle, float min, float max)
    {
        // Wraps at most one turn before clamping, so ClampAngle(-370, 0, 80) becomes -10 and then
        // clamps to 0.
        if (angle < -360)
            angle += 360;
        if (angle > 360)
            angle -= 360;
        return Mathf.Clamp(angle, min, max);
    }
}
