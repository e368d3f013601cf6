/*
 * Steers the route target for the train. Each FixedUpdate the target is eased toward currentPoint,
 * and once PivotTrain comes within damper units of it, the head of CurrentPoints is finished and
 * dropped and the next entry becomes currentPoint. Roll is eased toward the z difference between
 * successive points, or reset to zero on a larger jump. Start creates a target if none is set,
 * detaches it and hands PivotTrain to RespawnController.
 */
using System.Collections.Generic;
using UnityEngine;

public class RouteController : MonoBehaviour
{
	public static RouteController Instance;

	[Header("Нос поезда, от которого считаем расстояние до точки.")]
	public Transform PivotTrain;

	[Header("Цель,куда едем.")]
	public Transform target;

	[Header("Точка куда стремится цель при смене позиции:")]
	public Transform currentPoint;

	[Header("Актуальный список точек:")]
	public List<Transform> CurrentPoints = new List<Transform>();

	[Header("Текущий крен поезда:")]
	public float Roll;

	private Transform previousPoint;

	private float lerpSpeedKoef;

	public int cur;

	public float damper = 5f;

	private void Awake()
	{
		Instance = this;
	}

	private void Start()
	{
		Debug.Log("RouteController Start");
		EventAgregator.Invoke("RouteControllerInstance");
		if (!target)
		{
			target = Utils.CreateEmpty(transform).transform;
			target.position = transform.position + transform.forward * 0f;
		}
		target.parent = null;
		RespawnController.Instance.PivotTrain = PivotTrain;
		previousPoint = currentPoint;
	}

	private void FixedUpdate()
	{
		if (currentPoint)
		{
			// The rate is speed / 10 with a floor of 10, so speed 300 gives 30 and speed 50 gives
			// 10.
			float lerpRate = TrainEngineRelease.Instance.speed / 10f;
			if (lerpRate < 10f)
			{
				lerpRate = 10f;
			}
			target.position = Vector3.Lerp(target.position, currentPoint.position, lerpRate * Time.deltaTime);
			if (Vector3.Distance(PivotTrain.position, target.position) < damper)
			{
				NextCall();
				// Compares Roll with the difference in quaternion z components; only changes
				// within ±0.05 are eased, at rate 5.
				float rollChange = Roll - (currentPoint.rotation.z - previousPoint.rotation.z);
				if (rollChange < 0.05f && rollChange > -0.05f)
				{
					Roll = Mathf.Lerp(Roll, currentPoint.localRotation.z - previousPoint.localRotation.z, 5f * Time.deltaTime);
				}
				else
				{
					Roll = 0f;
				}
			}
		}
	}

	private void NextCall()
	{
		// CurrentPoints needs at least two entries here, because after the head is removed the new
		// head becomes currentPoint.
		if (CurrentPoints[0] != null)
		{
			// previousPoint is not moved forward when the finished point is marked last.
			if (!CurrentPoints[0].GetComponent<itemWay>().last)
			{
				previousPoint = currentPoint;
			}
			CurrentPoints[0].GetComponent<itemWay>().EndBlock();
			CurrentPoints.Remove(CurrentPoints[0]);
			currentPoint = CurrentPoints[0];
		}
		else
		{
			Debug.LogError("В методе смены цели NextCall все пошло по пизде");
		}
	}
}
