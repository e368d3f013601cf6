/*
 * Sets the menu buttons for the selected train. Owned trains get the play button. Real-money
 * trains get a store button when the store is ready and a network is reachable, and a no-internet
 * button otherwise. Silver trains get a price button. The class also highlights the matching item
 * circle, starts the level under the tutorial rules, and turns a group of panel buttons on or off.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectionTrainUI : MonoBehaviour {
	public GameObject PlayBtn;
	public GameObject BuyInappBtn;
	public GameObject BuyBtn;
	public Text BuyInappPrice;
	public Text SilvetPriceTextBtn;
	public SelectionTrain _selectionTrain;
	public InfoTrain _infoTrain;
	public ItemCircle[] allItemCircle;
	public GameObject NoInternetBuyButton;
	public Button[] SelectedPanelButton;
	public string nextLevelLoad;
	private int tutorEnable;

	internal void CheckTrain (int idTrain) {
		if (_infoTrain.allTrainInfo [idTrain].PurchaseTrain == true) {
			PlayBtn.gameObject.SetActive (true);
			BuyInappBtn.SetActive (false);
			BuyBtn.SetActive (false);
			NoInternetBuyButton.SetActive (false);
			// Only owned trains are stored as the selection, so browsing locked trains keeps the
			// last owned one for play.
			CoreGame.SelectTrains = idTrain;
		} else {
			PlayBtn.gameObject.SetActive (false);
			if (_infoTrain.allTrainInfo [idTrain].InApp == true) {
				// Either carrier data or LAN reachability counts as online; NotReachable, or a
				// store not yet inited, falls through to the no-internet button.
				if (DDDStoreManager.Instance.inited == true && (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork || Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)) {
					NoInternetBuyButton.SetActive (false);
					BuyBtn.SetActive (false);
					BuyInappBtn.SetActive (true);
					BuyInappPrice.text = Localizator.GetString ("Buy");
				} else {
					BuyBtn.SetActive (false);
					NoInternetBuyButton.gameObject.SetActive (true);
				}
			} else if (_infoTrain.allTrainInfo [idTrain].SilverInApp == true) {
				SilvetPriceTextBtn.text = _infoTrain.allTrainInfo [idTrain].SilverPrice.ToString ();
				BuyBtn.SetActive (true);
				BuyInappBtn.SetActive (false);
				NoInternetBuyButton.SetActive (false);
			}
		}
		SelectItemCircle (idTrain);
	}

	public void ActivatePlay (bool tutorial) {
		tutorEnable = PlayerPrefsHelper.GetInt("endTutor", 0);
		CoreGame.tutorial = tutorial;
		// The first play ever (endTutor unset, default 0) forces the tutorial whatever the
		// argument, and marks it as done.
		if (tutorEnable == 0) {
			CoreGame.tutorial = true;
			PlayerPrefsHelper.SetInt ("endTutor", 1);
		}
		if (CoreGame.tutorial == true) {
			// Tutorial runs always use train 0, overwriting the stored selection.
			CoreGame.SelectTrains = 0;
		}
        CustomLevelLoader.LoadLevel(nextLevelLoad);
    }

	public void SelectItemCircle (int idTrain) {
		// Assumes allTrainInfo has at least as many entries as allItemCircle.
		for (int a = 0; a < allItemCircle.Length; a ++) {
			if (a == idTrain) {
				allItemCircle [a].CheckSelectTrain (true, _infoTrain.allTrainInfo [a]);
			} else {
				allItemCircle [a].CheckSelectTrain (false, _infoTrain.allTrainInfo [a]);
			}
		}
	}

	internal void DisableBnt () {
		for (int i = 0; i < SelectedPanelButton.Length; i++) {
			SelectedPanelButton [i].interactable = false;
		}
	}

	internal void EnableBnt () {
		for (int i = 0; i < SelectedPanelButton.Length; i++) {
			SelectedPanelButton [i].interactable = true;
		}
	}
}
