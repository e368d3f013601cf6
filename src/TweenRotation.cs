/*
 * Spins the object continuously about Axis in local space at Speed degrees per second.
 */
using UnityEngine;

public class TweenRotation : MonoBehaviour
{
	private void FixedUpdate()
	{
		transform.Rotate(this.Axis, Time.fixedDeltaTime * this.Speed);
	}

	public Vector3 Axis;

	public float Speed = 1f;
}
