/*
 * Keeps this object trailing its target each physics step by easing its position and viewing
 * direction toward the target's, with the inspector values setting how quickly each catches up; it
 * logs an error while no target is assigned.
 */
using UnityEngine;

public class MyCameraController : MonoBehaviour
{
    #region Variables

    [Header("цель камеры")]
    public Transform target;

    [Header("все вагоны для пасхалочки")]
    public Transform[] wagons;

    float followJokeX;
    float followJokeY;
    float followJokeZ;
    Vector3 followJoke;

    [Header("сглаживание позиции (больше - резче)")]
    public float smoothPosition = 10.0f;

    [Header("сглаживание вращения (больше - резче)")]
    public float smoothRotation = 20.0f;

    [HideInInspector]
    int i;

    #endregion

    #region MonoBehaviour

    /// <summary>
    /// ОБНОВЛЕНИЕ, ФИКСИРОВАННОЕ - ПОЗИЦИЯ КАМЕРЫ
    /// </summary>
    void FixedUpdate ()
    {
        if (target != null)
        {
            if (target)
            {
                CamFollow();
            }
        }
        else
            Debug.LogError("А где мой таргет?");
    }

    #endregion

    #region Methods

    /// <summary>
    /// ПОЗИЦИЯ КАМЕРЫ
    /// </summary>
    void CamFollow()
    {
            // The step fraction is smoothPosition times the step time, e.g. 10 × 0.02 = 0.2, so
            // the camera covers 20% of the remaining gap each step; Lerp clamps values above 1,
            // which snaps it straight onto the target.
            transform.position = Vector3.Lerp(transform.position, target.position, smoothPosition * Time.deltaTime);                               // позиция с сглаживанием
            // Blends the two forward vectors and rebuilds the rotation around world up, so the
            // camera never rolls with the target.
            transform.rotation = Quaternion.LookRotation(Vector3.Lerp(transform.forward, target.forward, smoothRotation * Time.deltaTime), Vector3.up); // вращение с сглаживанием
    }

    #endregion
}
