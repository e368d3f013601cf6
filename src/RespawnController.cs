/*
 * Singleton, set in Awake, holding references used to respawn the train; RouteController assigns
 * PivotTrain when it starts. ClearAll empties WayController's respawn block list and resets its
 * RespList flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class RespawnController : MonoBehaviour
{
	public static RespawnController Instance;

	public Transform RespPoint;

	public Transform Train;

	public Transform PivotTrain;

	public Transform EndBuild;

	public TrainEngineRelease trainEngine;

	public List<TileBlock> StationResp = new List<TileBlock>();

	public List<Vector3> carrigeStartPositins = new List<Vector3>();

	public List<Quaternion> carrigeStartRotation = new List<Quaternion>();

	private void Awake()
	{
		Instance = this;
	}

	private void Start()
	{
		trainEngine = Train.GetComponent<TrainEngineRelease>();
	}

	public void RespawnStation()
	{
	}

	/// <summary>
	/// Clears the engine's resp flag and turns that component back on.
	/// </summary>
	private void res()
	{
		Train.GetComponent<TrainEngineRelease>().resp = false;
		Train.GetComponent<TrainEngineRelease>().enabled = true;
	}

	public void ClearAll()
	{
		WayController.Instance.RespBlock.Clear();
		WayController.Instance.RespList = false;
	}
}
