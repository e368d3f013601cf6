/*
 * A car that drives along its spawner's forward axis at the parent RandomStartCar's startSpeed. It
 * is destroyed once past 300 local z or when disabled. With needMove false it stays still and its
 * Rigidbody is removed.
 */
using UnityEngine;

public class LocalMoveCar : MonoBehaviour
{
    public Rigidbody thisRB;
    public bool needMove = true;
    void Awake()
    {
        // Replaces any Inspector value.
        thisRB = GetComponent<Rigidbody>();
        if (needMove)
        {
            // Velocity is set once, and the parent must carry RandomStartCar.
            thisRB.velocity = transform.parent.gameObject.GetComponent<RandomStartCar>().startSpeed * transform.forward;
        }
        else
        {
            Destroy(thisRB);
        }
    }

    private void FixedUpdate()
    {
        if (needMove)
        {
            // Local z is measured from the spawner; 300 matches the spawner's fill range.
            if (transform.localPosition.z > 300)
            {
                Destroy(gameObject);
            }
        }
    }

    private void OnDisable()
    {
        if (needMove)
        {
            // Disabling, for example when the spawner is turned off, removes moving cars so the
            // next enable starts with a fresh set.
            Destroy(gameObject);
        }
    }
}
