/*
 * Lets the player browse trains in the menu. The arrows step through AllMoveTrain with
 * wrap-around, and the circles jump straight to an index. Each change pushes the index to
 * InfoTrain, SelectionTrainUI and NewDepoSelectTrain. Pressing one arrow disables the opposite
 * arrow for 0.5 s, and circle selection is debounced for 0.1 s. A toggle switches between the menu
 * camera and the current train's own camera.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SelectionTrain : MonoBehaviour {
	private int lastCurrentTrain;
	[Header ("Скрипт отвечающий за показ поезда в меню")]
	public NewDepoSelectTrain newDepoSelectTrainScript;

	internal int currentTrain;
	private MoveTrain prevTrains;
	private bool cameraIn;
	public Camera stupidCamera;
	public GameObject selectPanel;
	public Image camBttnColor;
	public MoveTrain[] AllMoveTrain;
	public InfoTrain _infoTrain;
	public SelectionTrainUI _selectionTrainUI;
	public Button leftBtn;
	public Button rightBtn;
	private bool kostylFlag;
	// Use this for initialization
	void Start () {
		currentTrain = CoreGame.SelectTrains;
		SelectTrain (currentTrain);
		lastCurrentTrain = currentTrain;
	}

	void FixedUpdate () {
	}

	public void NextTrain () {
		// The ad call runs on every press, even when the arrow is locked and nothing changes.
		LANVILIN.AdsController.Show ();
		if (rightBtn.interactable == true) {
			leftBtn.interactable = false;
			prevTrains = AllMoveTrain [currentTrain];
			if (currentTrain < AllMoveTrain.Length - 1) {
				currentTrain++;
			} else {
				// Wraps to the first train: with 3 trains, index 2 goes to 0.
				currentTrain = 0;
			}
			SelectTrain (currentTrain);
			Invoke ("EnableBtnLeft", 0.5f);
		}
	}

	public void PrevTrain () {
		LANVILIN.AdsController.Show ();
		if (leftBtn.interactable == true) {
			rightBtn.interactable = false;
			prevTrains = AllMoveTrain [currentTrain];
			if (currentTrain > 0) {
				currentTrain--;
			} else {
				// Wraps to the last train: with 3 trains, index 0 goes to 2.
				currentTrain = AllMoveTrain.Length - 1;
			}
			SelectTrain (currentTrain);
			Invoke ("EnableBtnRight", 0.5f);
		}
	}

	void EnableBtnLeft () {
		leftBtn.interactable = true;
	}

	void EnableBtnRight () {
		rightBtn.interactable = true;
	}

	void SelectTrain (int idTrain) {
		_infoTrain.GetInfo (idTrain);
		_selectionTrainUI.CheckTrain (idTrain);
		newDepoSelectTrainScript.ShowCurrentTrain (idTrain);
	}

	IEnumerator Zaderzhka () {
		yield return new WaitForSeconds (0.1f);
		kostylFlag = false;
	}

	/// <summary>
	/// kostylFlag blocks further calls until Zaderzhka clears it 0.1 s later; clicking the circle
	/// of the current train still starts that window.
	/// </summary>
	public void SelectCircle (int id) {
		if (kostylFlag == false) {
			if (currentTrain != id) {
				prevTrains = AllMoveTrain [currentTrain];
				currentTrain = id;
				SelectTrain (currentTrain);
			}
			kostylFlag = true;
			StartCoroutine (Zaderzhka ());

		}
	}

	/// <summary>
	/// cameraIn records which view is active; the train camera that gets enabled or disabled is the
	/// one at currentTrain when the switch happens.
	/// </summary>
	public void EpicBitchCameraSwitch () {
		if (cameraIn == true) {
			camBttnColor.gameObject.SetActive (false);
			AllMoveTrain [currentTrain].DisableCam ();
			stupidCamera.enabled = true;
			selectPanel.SetActive (true);
			cameraIn = false;
		} else {
			camBttnColor.gameObject.SetActive (true);
			stupidCamera.enabled = false;
			AllMoveTrain [currentTrain].EnableCam ();
			selectPanel.SetActive (false);
			cameraIn = true;
		}
	}
}
