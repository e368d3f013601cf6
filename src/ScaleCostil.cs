/*
 * Each physics step sets this object's x scale to the reciprocal of another transform's x scale,
 * skipping zero; for example, 0.25 gives 4.
 */
using UnityEngine;

public class ScaleCostil : MonoBehaviour
{
    public Transform playerProgressTransform;
    private Transform thisTransform;

    void Start()
    {
        thisTransform = transform;
    }

    void FixedUpdate()
    {
        if (playerProgressTransform.localScale.x != 0)
        {
            thisTransform.localScale = new Vector3(1 / playerProgressTransform.localScale.x, 1, 1);
        }
    }
}
