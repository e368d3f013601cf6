using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Train selection screen. The trainSide value toggles between 1 and -1 to alternate between the two
/// trains.
/// </summary>
public class SelectController : MonoBehaviour
{
	[Header("Общие параметры интерфейса:")]
	public Text Scores;

	public TweenAlpha Lock;

	public Text needUnlock;

	public Image PlayGameButton;

	[Header("Движения камеры:")]
	public TweenTransform MainCam;

	public Transform LookTrain_1;

	public Transform LookTrain_2;

	[Header("Сколько очков нужно чтобы разблокировать поезд:")]
	public int needScores;

	private bool locked;

	private int trainSide = 1;

	private void Start()
	{
		needUnlock.text = string.Empty + needScores;
		locked = false;
		// The selection always resets to the first train on entry.
		PlayerPrefs.SetInt("currentTrain", 0);
		PlayerPrefs.Save();
		// The play button is enabled after 3 seconds, giving the intro time to finish, unless the
		// locked second train is shown by then.
		Invoke("ActivatePlay", 3f);
	}

	private void ActivatePlay()
	{
		PlayGameButton.enabled = trainSide > 0;
	}

	public void playscene()
	{
		CustomLevelLoader.LoadLevel("Game");
	}

	public void ChangeTrain()
	{
		trainSide *= -1;
		// The second train is shown locked and play is disabled. Switching back re-enables play
		// and saves train 0.
		if (trainSide < 0)
		{
			MainCam.From = MainCam.transform;
			MainCam.To = LookTrain_2;
			MainCam.PlayForwrd();
			AccessTrain();
			return;
		}
		Lock.enabled = false;
		MainCam.From = MainCam.transform;
		MainCam.To = LookTrain_1;
		MainCam.PlayForwrd();
		PlayGameButton.enabled = true;
		if (locked)
		{
			Lock.PlayRewers();
		}
		PlayerPrefs.SetInt("currentTrain", 0);
		PlayerPrefs.Save();
	}

	private void AccessTrain()
	{
		Lock.PlayForwrd();
		locked = true;
		PlayGameButton.enabled = false;
	}

	public void OnMainScreen()
	{
		CustomLevelLoader.LoadLevel("menu");
	}
}
