/*
 * An asset describing one train's stats and price. PurchaseTrain treats a train sold neither for
 * money nor for silver as owned, and otherwise reads a saved flag keyed by TrainName. The setter
 * writes only that flag, and the purchaseTrain field catches up on the next get.
 */
using UnityEngine;

[CreateAssetMenu (fileName = "Train", menuName = "Trains/New Trains", order = 1)]
[System.Serializable]
public class TrainInformation : ScriptableObject {
	public string TrainName = string.Empty;
	public int IdTrainInScene;
	public float MaxSpeed;
	public float MaxPassagers;
	public float Power;
	public bool InApp;
	public bool SilverInApp;
	public string InAppInform = "Продукт продается за иннап";
	public string InAppId = string.Empty;
	public int SilverPrice;
	public bool purchaseTrain;
	public bool PurchaseTrain {
		get {
			if (SilverInApp == false && InApp == false) {
				purchaseTrain = true;
			} else {
				purchaseTrain = PlayerPrefsHelper.GetBool (TrainName);
			}
			return purchaseTrain;
		}
		set {
			PlayerPrefsHelper.SetBool (TrainName, value);
		}
	}
}
