/*
 * Walks a station passenger to its agent destination, then switches it off and adds one to
 * StationController.countInTrain. It stops the agent while the doors are closed and switches off
 * once the main camera is active. A random speed between 0.2 and 0.6 also drives the Forward
 * animation.
 */
using UnityEngine;
using UnityEngine.AI;

public class PassangerTarget : MonoBehaviour
{
	public Animator animControl;

	public NavMeshAgent worker;

	public Transform[] enterExitPoints;

	private int num;

	private void OnEnable()
	{
		worker.enabled = true;
		animControl.enabled = true;
		worker.speed = Random.Range(0.2f, 0.6f);
		animControl.SetFloat("Forward", worker.speed);
	}

	private void OnDisable()
	{
		worker.enabled = false;
	}

	private void Update()
	{
		float distanceToDestination = Vector3.Distance(transform.position, worker.destination);
		if (distanceToDestination < 0.5f)
		{
			gameObject.SetActive(false);
			StationController.Instance.countInTrain++;
			Debug.Log("Пассажир зашел в вагон");
		}
		if (!StationController.Instance.isDrsOpn)
		{
			worker.Stop();
		}
		if (StationController.Instance.maincamera.gameObject.activeInHierarchy)
		{
			gameObject.SetActive(false);
			Debug.Log("Пассажир не успел войти в поезд,штраф");
		}
	}
}
