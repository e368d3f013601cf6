/*
 * Destroys its own object once Player is farther away than distanceDestroy. Instance points at the
 * most recently enabled one.
 */
using UnityEngine;

public class DepoDestroyer : MonoBehaviour 
{
	public static DepoDestroyer Instance;
	public Transform Player;
	public float distanceDestroy;

	private void OnEnable()
	{
		Instance = this;
	}

	private void FixedUpdate ()
	{
		if (Player != null && Vector3.Distance(transform.position,Player.position)> distanceDestroy) Destroy(gameObject);
	}
}
