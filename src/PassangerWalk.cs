/*
 * Keeps a platform passenger wandering among StationController's walk points and picks a random
 * new one whenever the agent is within 1 unit of its goal. The passenger is switched off when the
 * doors are closed and the main camera is active.
 */
using UnityEngine;
using UnityEngine.AI;

public class PassangerWalk : MonoBehaviour
{
	public Animator animControl;

	public NavMeshAgent worker;

	public Transform[] walkPoints;

	private int walkPointIndex;

	private void Start()
	{
		walkPoints = StationController.Instance.WalkPoints;
	}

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
		if (worker.remainingDistance < 1f)
		{
			// The int range leaves out its maximum, so the index is 0..Length-1.
			walkPointIndex = Random.Range(0, walkPoints.Length);
			worker.SetDestination(walkPoints[walkPointIndex].position);
		}
		if (!StationController.Instance.isDrsOpn && StationController.Instance.maincamera.gameObject.activeInHierarchy)
		{
			gameObject.SetActive(false);
			Debug.Log("Walk-пассажир отключен");
		}
	}
}
