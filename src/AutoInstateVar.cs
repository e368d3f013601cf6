/*
 * Holds the scene references belonging to one train and copies them into shared singleton
 * controllers when asked. Other code raises the named EventAgregator events, and each handler
 * writes this train's fields into StationController, Konductor_Controller, RouteController or
 * TrainEngineRelease. Those singletons must already have Instance set when the event fires.
 */
using System.Collections.Generic;
using UnityEngine;

public class AutoInstateVar : MonoBehaviour
{
	public List<Interior_Controller> allInter;
	public Transform[] Doors;
	public Transform[] carriages;
	public Transform[] carriageTargets;
	public GameObject maincamera;
    public GameObject[] trainCameras;
    public Transform pivot;
	public Konductor konductor;
	public LightTrain currentTrainLights;

	private void OnEnable()
	{
        Debug.Log("AutoInstateVar Awake");

        // Listeners are added on each enable and removed in OnDisable, so a disabled train does
        // not answer.
        EventAgregator.AddListener("StationControllerInstance", StationControllerInstance);
		EventAgregator.AddListener("RouteControllerInstance", RouteControllerInstance);
		EventAgregator.AddListener("TrainEngineInstance", TrainEngineInstance);
	}

    private void OnDisable()
	{
		EventAgregator.RemoveListener("StationControllerInstance", StationControllerInstance);
		EventAgregator.RemoveListener("RouteControllerInstance", RouteControllerInstance);
		EventAgregator.RemoveListener("TrainEngineInstance", TrainEngineInstance);
	}

	private void StationControllerInstance()
	{
		// The arrays and the list are handed over as references, so StationController sees any
		// later change to their elements made through this component.
		StationController.Instance.Doors = Doors;
		StationController.Instance.maincamera = maincamera;
        StationController.Instance.trainCameras = trainCameras;
		StationController.Instance.allInter = allInter;

		Konductor_Controller.Instance._konductor = konductor;
	}

	private void RouteControllerInstance()
	{
		RouteController.Instance.PivotTrain = pivot;
	}

	private void TrainEngineInstance()
	{
		TrainEngineRelease.Instance.carriages = carriages;
		TrainEngineRelease.Instance.carriageTargets = carriageTargets;
	}
}
