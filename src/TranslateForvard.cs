/*
 * Moves the object along its own forward axis at speed units per second once forv is set.
 */
using UnityEngine;

public class TranslateForvard : MonoBehaviour
{
	private void Update()
	{
		if (this.forv)
		{
			transform.Translate(transform.forward * Time.deltaTime * this.speed, Space.World);
		}
	}

	internal bool forv;

	public float speed = 60f;
}
