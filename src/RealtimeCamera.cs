/*
 * Cycles a single active view through a list holding the station's main camera followed by its
 * train cameras. The list is built on first use by either ChangeView or DisableAll, so the main
 * camera is entry 0. ChangeView turns the current entry off and the next one on, wrapping to 0.
 * DisableAll, run on the DisableRealtimeCameras event, resets the index and turns every entry off.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class RealtimeCamera : MonoBehaviour
{
	private GameObject _maincamera;

	public List<GameObject> _camera = new List<GameObject>();

	private int cameraEnable;

	/// <summary>
	/// Stays true until the camera list has been built, so the list is built only once.
	/// </summary>
	private bool costil_firstClick = true;

	private void OnEnable()
	{
		EventAgregator.AddListener("DisableRealtimeCameras", DisableAll);
	}

	private void OnDisable()
	{
		EventAgregator.RemoveListener("DisableRealtimeCameras", DisableAll);
	}

	public void ChangeView()
	{
		if (costil_firstClick)
		{
			_maincamera = StationController.Instance.maincamera;
			_camera.Insert(0, _maincamera);
			if (StationController.Instance.trainCameras.Length > 0)
			{
				foreach (GameObject trainCamera in StationController.Instance.trainCameras)
				{
					_camera.Add(trainCamera);
				}
			}
			costil_firstClick = false;
		}
		_camera[cameraEnable].SetActive(false);
		// With three cameras, index 2 wraps back to 0.
		if (cameraEnable >= _camera.Count - 1)
		{
			cameraEnable = 0;
		}
		else
		{
			cameraEnable++;
		}
		_camera[cameraEnable].SetActive(true);
	}

	public void DisableAll()
	{
		cameraEnable = 0;
		if (costil_firstClick)
		{
			_maincamera = StationController.Instance.maincamera;
			_camera.Insert(0, _maincamera);
			if (StationController.Instance.trainCameras.Length > 0)
			{
				foreach (GameObject trainCamera in StationController.Instance.trainCameras)
				{
					_camera.Add(trainCamera);
				}
			}
			costil_firstClick = false;
		}
		foreach (GameObject cameraObject in _camera)
		{
			cameraObject.SetActive(false);
		}
	}
}
