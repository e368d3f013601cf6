/*
 * Runs the in-level menu as one state machine: assigning the state property sets Time.timeScale
 * and switches the HUD and menu objects for Normal, Pause, Win, Loss or Loading. Escape, the UI
 * buttons and outside events (app pause, ad banner clicks, interstitial impressions, a pause flag
 * left by CustomLevelLoader) all end in state changes. The outside events go through ForcePause,
 * started 0.1 s later by Invoke. The force_pause flag and its timer mark a pause that those events
 * started, so a resume event can undo only that pause, and repeat forced pauses are blocked until
 * the timer runs out.
 */
using UnityEngine;
using UnityEngine.UI;
using LANVILIN;
using CustomCode;
using AMEvents;

public class NGameMenu : MonoBehaviour
{
	public static NGameMenu Instance;
	public bool DebugMode = false;
	
	[Header("Basic")]
	public bool CustomUI = false;
	public bool AutoResume = false;
	
	public enum NGameMenuState { Normal, Pause, Win, Loss, Loading }
	/// <summary>
	/// Backing field for state. It is only written through the state setter, so every change also
	/// applies its time scale and UI.
	/// </summary>
	NGameMenuState st;
	/// <summary>
	/// Time scale saved on entering Pause and put back on returning to Normal. For example, 1
	/// becomes 0 on Pause and goes back to 1 on Normal. Win and Loss do not save it.
	/// </summary>
	float cachedTimeScale = 1f;
	public NGameMenuState state {
		get {
			return st;
		}
		set
		{
			NGameMenuState cachedState = st;
			if (DebugMode)
			{
				Debug.Log("Change NGameMenu State to " + value + " (from " + st + ")");
			}
			st = value;
			switch (st)
			{
			case NGameMenuState.Normal:
				// A ForcePause still queued by Invoke would pass its state == Normal check right
				// after this resume and pause the game again, so it is cancelled here.
				if (cachedState == NGameMenuState.Pause)
				{
					CancelInvoke("ForcePause");
				}
				Time.timeScale = cachedTimeScale;
				if (DebugMode)
				{
					Debug.Log("TimeScale changed to " + Time.timeScale);
				}
				ShowNormal();
				break;
			case NGameMenuState.Pause:
				cachedTimeScale = Time.timeScale;
				Time.timeScale = 0f;
				if (DebugMode)
				{
					Debug.Log("TimeScale changed to " + Time.timeScale);
				}
				ShowPause();
				break;
			case NGameMenuState.Win:
				// Win and Loss slow the game to winTimeScale or lossTimeScale (0.5 by default)
				// instead of stopping it.
				Time.timeScale = winTimeScale;
				ShowWin();
				break;
			case NGameMenuState.Loss:
				Time.timeScale = lossTimeScale;
				ShowLoss();
				break;
			case NGameMenuState.Loading:
				Time.timeScale = 0f;
				ShowLoading();
				break;
			}
		}
	}
	public NGameMenuState State
	{
		get
		{
			return state;
		}
	}
	
	[Header("Components")]
	public GameObject pauseButton;
	public GameObject menuButton;
	public GameObject restartButton;
	public GameObject playBackButton;
	public GameObject nextLevelButton;
	public GameObject winLabel;
	
	public GameObject controlWidget;
	
	[Header("Panels")]
	public GameObject CanvasUI; // Pause, Menu...
	
	[Header("Tutorial panels")]
	public GameObject TutorialUI; // Tutorial...

	[Header("Buttons")]
	public GameObject[] NoAds; // NoAds
	
	public GameObject stationNoAds; // NoAds
	
	
	int _nextLevel = 0;
	string _nextLevelName = string.Empty;
	public int NextLevel
	{
		get
		{
			return _nextLevel;
		}
		set
		{
			
		}
	}
	public string NextLevelName
	{
		get
		{
			return _nextLevelName;
		}
		// An empty value is ignored and the old name is kept. A name that
		// Application.CanStreamedLevelBeLoaded rejects clears the field to empty.
		set
		{
			if (value != string.Empty)
			{
				if (Application.CanStreamedLevelBeLoaded(value))
				{
					_nextLevelName = value;
				}
				else
				{
					_nextLevelName = string.Empty;
				}
			}
		}
	}
	
	bool hidden;
	
	public bool ShowPauseButtonInEditor = true;
	public bool UseKeyboardEvents = true;
	bool showPauseButton = true;
	
	public string LevelMode = "Standard";
	
	[Header("Parameters")]
	public float winTimeScale = 0.5f;
	public float lossTimeScale = 0.5f;
	
	[Header("Pause Events")]
	public bool EventAppPause = true;
	public bool UnityAppPause = true;
	public bool EditorPause = true;
	public bool BannerClickPause = true;
	public bool FullscreenShowPause = true;
	
	public bool IsStandalone
	{
		get
		{
			// Editor platforms are included, but Awake checks Application.isEditor first, so in
			// practice this only decides for Windows and OSX players.
			bool answer = Application.platform == RuntimePlatform.WindowsEditor ||
							 	Application.platform == RuntimePlatform.WindowsPlayer ||
							 	Application.platform == RuntimePlatform.OSXEditor ||
							 	Application.platform == RuntimePlatform.OSXPlayer;
			return answer;
		}
	}
	
	/// <summary>
	/// Keeps the first instance as Instance. Any later copy destroys only this component, not its
	/// GameObject, and so never subscribes to the events.
	/// </summary>
	void Awake ()
	{
		if (Instance == null)
		{
			Instance = this;
			// The editor follows the inspector flag, Windows and OSX players hide the pause
			// button, and other platforms keep the default true.
			if (Application.isEditor)
			{
				showPauseButton = ShowPauseButtonInEditor;
			} else
			if (IsStandalone)
			{
				showPauseButton = false;
			}
			Subscribe();
			CheckBannerFromLoading();
		}
		else
		{
			GameObject.Destroy(this);
		}
	}
	
	void OnDestroy()
	{
		Unsubscribe();
		AMEvents.Ad.RewardedVideo.Success -= OnCompleteReward;
	}
	
	/// <summary>
	/// status is true when the application loses focus or goes to the background. A pause happens
	/// then if UnityAppPause is set, or in the editor when EditorPause is set.
	/// </summary>
	void OnApplicationPause(bool status)
	{
		if (status)
		{
			if (UnityAppPause)
			{
				ForcePause();
			} else 
			if (Application.isEditor && EditorPause)
			{
				ForcePause();
			}
		}
	}
	
	void Subscribe()
	{
		if (DebugMode)
		{
			Debug.Log("Set Handlers");
		}
		if (EventAppPause)
		{
			AMEvents.AMEvents.PauseEvent += HandlePauseEvent;
			if (DebugMode)
			{
				Debug.Log("Set Pause Event Handler");
			}
		}
		if (AutoResume)
		{
			AMEvents.AMEvents.ResumeEvent += HandleResumeEvent;
			if (DebugMode)
			{
				Debug.Log("Set Resume Event Handler");
			}
		}
		if (BannerClickPause)
		{
			AMEvents.Ad.CrossClicked += HandleBannerClick;
			if (DebugMode)
			{
				Debug.Log("Set Banner Click Handler");
			}
		}
		if (FullscreenShowPause)
		{
			AMEvents.Ad.Interstitial.Impression += HandleInterstitialImpression;
			if (DebugMode)
			{
				Debug.Log("Set Fullscreen Handler");
			}
		}
	}
	
	/// <summary>
	/// Uses the same flag checks as Subscribe, so each removal matches an addition, as long as the
	/// flags have not changed in between.
	/// </summary>
	void Unsubscribe()
	{
		if (EventAppPause)
		{
			AMEvents.AMEvents.PauseEvent -= HandlePauseEvent;
			if (DebugMode)
			{
				Debug.Log("Disable Pause Event Handler");
			}
		}
		if (AutoResume)
		{
			AMEvents.AMEvents.ResumeEvent -= HandleResumeEvent;
			if (DebugMode)
			{
				Debug.Log("Disable Resume Event Handler");
			}
		}
		if (BannerClickPause)
		{
			AMEvents.Ad.CrossClicked -= HandleBannerClick;
			if (DebugMode)
			{
				Debug.Log("Disable Banner Click Handler");
			}
		}
		if (FullscreenShowPause)
		{
			AMEvents.Ad.Interstitial.Impression -= HandleInterstitialImpression;
			if (DebugMode)
			{
				Debug.Log("Disable Fullscreen Handler");
			}
		}
	}
	
	void HandlePauseEvent()
	{
		if (DebugMode)
		{
			Debug.Log("Handle Pause Event");
		}
		// Skipped while a forced pause is active, so repeated events within its window queue no
		// extra pauses.
		if (!force_pause)
		{
			Invoke("ForcePause", 0.1f);
		}
	}
	
	void HandleResumeEvent()
	{
		if (DebugMode)
		{
			Debug.Log("Handle Resume Event");
		}
		if (force_pause)
		{
			ForceResume();
		}
	}
	
	bool app_pause = false; // given from banner
	
	void CheckBannerFromLoading() 
	{
		// Reads the flags that CustomLevelLoader left from the previous scene. NeedPause is
		// cleared in HandleBannerFromLoading so the pause is only applied once.
		app_pause = CustomLevelLoader.AppPause;
		if (CustomLevelLoader.NeedPause)
		{
			HandleBannerFromLoading();
		}
	}
	
	void HandleBannerFromLoading() 
	{
		CustomLevelLoader.NeedPause = false;
		if (DebugMode)
		{
			Debug.Log("HandleBannerFromLoading");
		}
		if (!force_pause)
		{
			Invoke("ForcePause", 0.1f);
		}
	}
	
	void HandleBannerClick() 
	{
		if (DebugMode)
		{
			Debug.Log("HandleBannerClick");
		}
		if (!force_pause)
		{
			Invoke("ForcePause", 0.1f);
		}
	}
	
	void HandleInterstitialImpression()
	{
		if (DebugMode)
		{
			Debug.Log("HandleInterstitialImpression");
		}
		if (!force_pause)
		{
			Invoke("ForcePause", 0.1f);
		}
	}
	
	/// <summary>
	/// force_pause is set only by ForcePause. It is cleared by ForceResume, or by UpdateForcePause
	/// once force_pause_timer reaches force_pause_time (1.5 s).
	/// </summary>
	bool force_pause = false;
	float force_pause_time = 1.5f;
	float force_pause_timer = 0f;
	void ForcePause()
	{
		if (DebugMode)
		{
			Debug.Log("ForcePause try call");
		}
		// Only pauses from Normal. It goes through OnEscapeClick, so effects are muted and nothing
		// happens while the win label is showing.
		if (state == NGameMenuState.Normal && !force_pause)
		{
			if (DebugMode)
			{
				Debug.Log("ForcePause called");
			}
			force_pause = true;
			force_pause_timer = 0f;
			OnEscapeClick();
		}
	}
	
	void ForceResume()
	{
		if (DebugMode)
		{
			Debug.Log("ForceResume try call");
		}
		// Only undoes a pause that ForcePause made and that is still showing. A pause the player
		// chose is left alone.
		if (state == NGameMenuState.Pause && force_pause)
		{
			if (DebugMode)
			{
				Debug.Log("ForceResume called");
			}
			app_pause = false;
			force_pause = false;
			force_pause_timer = 0f;		
			OnEscapeClick();
		}
	}

	void Start()
	{
		// With false, DisableAllControls activates every control. Setting the state to Normal next
		// hides them again and shows only the gameplay UI.
		DisableAllControls (false);
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
				
		if (NMenu.AutoUnlock)
		{
			// When AutoUnlock is set, the next level is the scene after the current one in build
			// order, for example 3 when scene 2 is loaded.
			_nextLevel = Application.loadedLevel+1;
		}
		state = NGameMenuState.Normal;

        TrainSoundController.Instance.UnmuteGameEffects();
	}
	
	void Update()
	{	
		UpdateForcePause();
		
		CheckEscape();
		CheckMusic();
	}
	
	void UpdateForcePause()
	{
		if (force_pause)
		{
			// Time.deltaTime is scaled, so the timer stands still while Pause holds timeScale at
			// 0. The 1.5 s window effectively counts from the resume.
			if (force_pause_timer < force_pause_time)
			{
				force_pause_timer += Time.deltaTime;
			}
			else
			{
				app_pause = false;
				force_pause = false;
			}
		}
	}
	
	void CheckMusic ()
	{
		
	}
	
	void CheckEscape ()
	{
		// Hide and HideAll only set this flag, which makes Escape do nothing.
		if (hidden) return;
		if (UseKeyboardEvents)
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			OnEscapeClick();
		}
	}
	
	void OnEscapeClick()
	{
		// Escape toggles between Normal and Pause, and leaves Win or Loss for the menu scene. In
		// Loading it does nothing.
		if (state == NGameMenuState.Normal)
		{
			// No pause is possible once the win label is active.
			if(!winLabel.activeSelf) {
				state = NGameMenuState.Pause;
                TrainSoundController.Instance.MuteGameEffects();
            }
		} else
		if (state == NGameMenuState.Pause)
		{
			state = NGameMenuState.Normal;
            TrainSoundController.Instance.UnmuteGameEffects();
        }
		else 
		{
			if (state == NGameMenuState.Loss ||
				state == NGameMenuState.Win)
			{
				OnMenuButton_Click();
			}
		}
	}
	
	void ShowNormal()
	{
		// Hides all controls first, then turns back on only the gameplay canvas, pause button and
		// control widget.
		DisableAllControls(true);
		CanvasUI.SetActive(true);
		
		if(GameController.Instance.tutorial)
		{
			TutorialUI.SetActive(true);
		}
		
		if (showPauseButton) pauseButton.SetActive(true);
		controlWidget.SetActive(true);
		
		if(GlobalValues.Instance.startWindowGOBool && !GameController.Instance.tutorial)
		{
			GlobalValues.Instance.startWindowGO.SetActive(true);
		}
	}
	
	void ShowPause()
	{
		// Does nothing while the win label is active, so the win screen is left in place.
		if(!winLabel.activeSelf)
		{
			DisableAllControls(true);
			CanvasUI.SetActive(false);
		
			if(GameController.Instance.tutorial)
			{
				TutorialUI.SetActive(false);
			}
			
			menuButton.SetActive(true);
			restartButton.SetActive(true);
			playBackButton.SetActive(true);
			
			//StartWindow panel
			if(GlobalValues.Instance.startWindowGOBool && !GameController.Instance.tutorial)
			{
				GlobalValues.Instance.startWindowGO.SetActive(false);
			}
		}
	}
	
	void ShowWin()
	{
		DisableAllControls(true);
		
		menuButton.SetActive(true);
		restartButton.SetActive(true);
		winLabel.SetActive(true);
		nextLevelButton.SetActive(true);
		
	}
	
	void ShowLoss()
	{
		DisableAllControls(true);
		
		menuButton.SetActive(true);
		restartButton.SetActive(true);
	}
	
	void ShowLoading()
	{
		DisableAllControls(true);
		
	}
	
	/// <summary>
	/// The parameter is inverted: true deactivates all the listed objects, and false activates
	/// them. The pause button is only activated when showPauseButton allows it.
	/// </summary>
	void DisableAllControls(bool enabled = true)
	{
		if (showPauseButton){
			pauseButton.SetActive(!enabled);
		}
		else 
		{
			pauseButton.SetActive(false);
		}
		
		menuButton.SetActive(!enabled);
		restartButton.SetActive(!enabled);
		playBackButton.SetActive(!enabled);
		
		winLabel.SetActive(!enabled);
		nextLevelButton.SetActive(!enabled);
		
		controlWidget.SetActive(!enabled);		
	}
	
	void LoadNewLevel (string levelName)
	{
		CustomLevelLoader.LoadLevel(levelName);
	}
	
	public void LoadNextLevel (string levelName)
	{
		// Loading sets timeScale to 0 and hides all controls before the scene load starts.
		state = NGameMenuState.Loading;
		
		LoadNewLevel (levelName);
	}
	
	// === INTERACTION HANDLERS ===
	
	public void OnPauseButton_Click()
	{
		if (state != NGameMenuState.Pause)
		{
			AdsController.Show();
			state = NGameMenuState.Pause;
            TrainSoundController.Instance.MuteGameEffects();
        }
	}
	
	public void OnMenuButton_Click()
	{
		// No ad is shown once CoreGame.isReward has been set by a completed rewarded video.
		if (!CoreGame.isReward)
		{
			AdsController.Show();
		}
		
		state = NGameMenuState.Loading;

		LoadNewLevel ("menu");
	}
	
	public void OnRestartButton_Click()
	{
        if (CustomResourcesManager.Instance != null)
        {
            CustomResourcesManager.Instance.OnApplicationInactive();
        }
        state = NGameMenuState.Loading;

		// Reloads the current scene by name, after notifying CustomResourcesManager when one
		// exists.
		CustomLevelLoader.LoadLevel(Application.loadedLevelName);
	}
	
	public void OnPlayBackButton_Click()
	{
		if (state != NGameMenuState.Normal)
		{
			state = NGameMenuState.Normal;
            TrainSoundController.Instance.UnmuteGameEffects();
        }
	}
	
	public void OnRewardClick()
	{
		if ( Ad.RewardedVideo.IsReady() )
		{
			Ad.RewardedVideo.Show();
			// The Success handler is added only after Show. OnCompleteReward and OnDestroy remove
			// it again.
			AMEvents.Ad.RewardedVideo.Success += OnCompleteReward;
			
			// music and sound reset check
			ScoreController.Instance.ShowReward();
		}
	}
	
	
	void OnCompleteReward(int count) 
	{	
		CoreGame.isReward = true;		
		// SilverCoins gets the saved amount, and then the saved amount is doubled for display. For
		// example, saveSilver 50 gives SilverCoins 50, saveSilver 100 and the text "100".
		CoreGame.SilverCoins = ScoreController.Instance.saveSilver;   
		
		ScoreController.Instance.saveSilver += ScoreController.Instance.saveSilver;
		ScoreController.Instance.silver_Text.text = ScoreController.Instance.saveSilver.ToString ();
		
		AMEvents.Ad.RewardedVideo.Success -= OnCompleteReward;
	}

	public void OnNextLevelButton_Click()
	{
        // Flips UserSettings.levelLoad between 0 and 1, where any value other than 1 becomes 1,
        // and then always loads build index 2.
        if (UserSettings.levelLoad == 1)
        {
            UserSettings.levelLoad = 0;
        }
        else
        {
            UserSettings.levelLoad = 1;
        }

        CustomLevelLoader.LoadLevel(2);
	}
    
	public void OnWon ()
	{
		state = NGameMenuState.Win;
	}

	public void OnLost ()
	{
		state = NGameMenuState.Loss;
	}

	public void Hide()
	{
		hidden = true;
	}
	
	public void HideAll()
	{
		hidden = true;
	}
	
	public void Show()
	{
		hidden = false;
	}
	public void ShowAll()
	{
		hidden = false;
	}
}
