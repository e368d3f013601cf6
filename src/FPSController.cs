using UnityEngine;

/// <summary>
/// First-person look by dragging a finger: sideways turns (rotationX, yaw), up and down tilts
/// (rotationY, pitch). The angles are applied to this object's local rotation every frame, so
/// writing them (e.g. 0, 0 to face straight ahead) sets the look.
/// </summary>
public class FPSController : MonoBehaviour
{
    public float rotationX = 0f;
    public float rotationY = 0f;

    /// <summary>
    /// Degrees per pixel of drag.
    /// </summary>
    public float sensitivityX = 0.2f;
    public float sensitivityY = 0.2f;

    public float minimumY = -60f;
    public float maximumY = 60f;

    void Update()
    {
        if (Input.touchCount > 0)
        {
            Vector2 delta = Input.GetTouch(0).deltaPosition;
            rotationX += delta.x * sensitivityX;
            rotationY += delta.y * sensitivityY;
        }
        // Pitch stays inside its limits.
        rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);
        transform.localRotation = Quaternion.Euler(-rotationY, rotationX, 0f);
    }
}
