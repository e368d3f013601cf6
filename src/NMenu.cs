/*
 * Runs the main menu. On the first visit it waits for the CustomResourcesManager callback and for
 * Localizator before entering Normal. On later visits the static InitComplete is already set, so
 * it goes straight on. Escape and the buttons move between Normal, Settings, Select and Statistic,
 * quit the application, or load a level. The level is chosen by NextLevelName, or by NextLevel as
 * an offset from the current scene index. Static helpers store a per-level unlock flag through
 * PlayerPrefsHelper, and the static NextLevel, NextLevelName and InitComplete values persist
 * across scene loads.
 */
using UnityEngine;
using System.Collections;
using CustomCode;
using LANVILIN;
using AMEvents;

public class NMenu : MonoBehaviour
{
	public static NMenu Instance;
	public bool DebugMode = false;
	
	public bool HasSelectLevelMenu = false;
	public bool HasStatisticMenu = false;
	
	[Header("Basic")]
	public bool CustomUI = false;
	public bool ShowExitButton = false;
	bool NeedToCheckBuildParams = false;

	public enum NMenuState { Normal, Settings, Select, Statistic, Loading, Exit }
	NMenuState st;
	NMenuState state {
		get {
			return st;
		}
		set
		{
			// The in-level menu sets timeScale to 0 when it enters Loading before loading "menu",
			// so this reset is what gets time running again here.
			Time.timeScale = 1; // if cutscene feature will be added then it can not work without this line!
			st = value;
			switch (st)
			{
			case NMenuState.Normal:
				break;
			case NMenuState.Settings:
				ShowSettings();
				break;
			case NMenuState.Select:
				break;
			case NMenuState.Statistic:
				break;
			case NMenuState.Loading:
				break;
			}
		}
	}
	public NMenuState State
	{
		get
		{
			return state;
		}
	}
	
	/// <summary>
	/// Used as an offset from the current scene index. The default 1 loads the scene right after
	/// the menu, for example scene 1 from a menu at index 0.
	/// </summary>
	static int _nextLevel = 1;
	static string _nextLevelName = string.Empty;
	
	bool hidden;
	string loadingText;
	
	public static int NextLevel
	{
		get
		{
			return _nextLevel;
		}
		set
		{
			// A build index that cannot be loaded is logged as an error and the previous value is
			// kept.
			if (Application.CanStreamedLevelBeLoaded(value))
			{
				_nextLevel = value;
			}
			else
			{
				Debug.LogError(string.Format("Level {0} not found!", value));
			}
		}
	}
	public static string NextLevelName
	{
		get
		{
			return _nextLevelName;
		}
		set
		{
			// An empty value clears the name so the index path is used. An unknown name is logged
			// and the old name is kept, whereas NGameMenu clears it to empty instead.
			if (value != string.Empty)
			{
				if (Application.CanStreamedLevelBeLoaded(value))
				{
					_nextLevelName = value;
				}
				else
				{
					Debug.LogError(string.Format("Level {0} not found!", value));
				}
			}
			else
			{
				_nextLevelName = string.Empty;
			}
		}
	}
	
	
	public delegate void InitEvent();
	public event InitEvent OnInitComplete = delegate {};
	
	public static bool InitComplete;
	
	public static bool LockedLevels { get; set; }	
	public static bool AutoUnlock { get; set; }
	
	public bool UseKeyboardEvents = true;
	
	/// <summary>
	/// Returns true unless the stored key Level_unlocked_&lt;n&gt; is above 0. A level with no stored
	/// key reads as 0, giving true until UnlockLevel sets it.
	/// </summary>
	public static bool isLevelLocked(int number)
	{
		return PlayerPrefsHelper.GetInt("Level_unlocked_"+number, 0)<=0;
	}
	public static bool isLevelLocked(string name)
	{
		return PlayerPrefsHelper.GetInt("Level_unlocked_"+name, 0)<=0;
	}
	
	/// <summary>
	/// Stores 1, which is enough for isLevelLocked to return false for that level.
	/// </summary>
	public static void UnlockLevel(int number)
	{
		PlayerPrefsHelper.SetInt("Level_unlocked_"+number, 1);
	}
	public static void UnlockLevel(string name)
	{
		PlayerPrefsHelper.SetInt("Level_unlocked_"+name, 1);
	}

	void Awake ()
	{
		// Runs before the singleton check, so a duplicate menu calls it too.
		CoreGame.Initialization();
		if (Instance == null)
		{
			Instance = this;
		}
		else
		{
			GameObject.Destroy(this);
		}
	}
	
	void Start ()
	{
		UserSettings.ReadPrefs();
		// Loading is held until either WaitingForLocalizator or ContinueLoad finds
		// Localizator.isInited true and sets Normal.
		state = NMenuState.Loading;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		if (!InitComplete)
		{
			StartCoroutine(WaitingForLocalizator());
			WaitForCustomCode();
		}
		else
		{
			ContinueLoad(false);
		}
	}
	
	void WaitForCustomCode()
	{
		if (DebugMode)
		{
			Debug.Log("NMenu: Wait for CustomCode");
		}
		CustomResourcesManager.isInitPlugin(OnCustomCodeLoaded);
	}
	
	void OnCustomCodeLoaded()
	{
		if (DebugMode)
		{
			Debug.Log("NMenu: CustomCode loaded");
		}
		if (NeedToCheckBuildParams) 
		{
			CheckBuildParams();
		}
		// ContinueLoad only reaches Normal if Localizator.isInited is already true at this point.
		// Otherwise the coroutine started in Start does it.
		Localizator.Init();
		ContinueLoad();
		OnInitComplete();
		InitComplete = true;
	}
	
	void CheckBuildParams()
	{
		string bundle = AMConfigsParser.AMBuildParamsInside.bundle.Trim().ToLower();
		// Only logs an error for two fixed bundle values. Loading continues either way.
		if (bundle == "mobi.dallator.template" || bundle == "test.test.test") {
			Debug.LogError("FATAL ERROR: You need to provide valid am_builds.txt!");
		}
	}
	
	void ContinueLoad(bool first = true)
	{
		if (DebugMode)
		{
			if (first)
			{
				Debug.Log("NMenu: Continue First Load"); 
			}
			else
			{
				Debug.Log("NMenu: Continue Next Load");
			}
		}
		
		bool withbanner = AMConfigsParser.AMBuildParamsInside.hasBanner;
		if (DebugMode)
		{
			Debug.Log("NMenu: Set banner to "+withbanner);
		}
		
		if (Localizator.isInited) 
		{
			state = NMenuState.Normal;
		}
	}
	
	IEnumerator WaitingForLocalizator()
	{
		while (!Localizator.isInited)
		{
			yield return null;
		}
		state = NMenuState.Normal;
	}
	
	void Update()
	{		
		CheckEscape();
		CheckMusic();
	}
	
	void CheckMusic ()
	{
		
	}
	
	void CheckEscape ()
	{
		if (hidden) return;
		
		if (UseKeyboardEvents)
		if (Input.GetKeyDown(KeyCode.Escape)) 
		{
			OnEscapeClick();
		}
	}
	
	public void OnEscapeClick()
	{
		if (state == NMenuState.Normal)
		{
			// On iPhone players Escape does nothing in Normal. Elsewhere it quits the application.
			if (Application.platform != RuntimePlatform.IPhonePlayer)
			{
				OnExitButton_Click();
			}
		}
		else if (state == NMenuState.Settings)
		{
			state = NMenuState.Normal;
		}
		else if (state == NMenuState.Select)
		{
			state = NMenuState.Normal;
		}
		else if (state == NMenuState.Statistic)
		{
			state = NMenuState.Normal;
		}
	}
	
	void ShowSettings ()
	{
		SwitchSoundButton();
		SwitchMusicButton();
	}
	
	void SwitchSoundButton() {
	}
	
	void SwitchMusicButton() {
	}
	
	void LoadNewLevel ()
	{
		if (NextLevelName != string.Empty)
		{
			CustomLevelLoader.LoadLevel(NextLevelName);
		}
		else
		{
			CustomLevelLoader.LoadLevel(Application.loadedLevel+NextLevel);
		}
	}

	public void OnPlayButton_Click()
	{
		// With a select menu, a press from Normal opens Select. A press from any other state,
		// including Select, loads the level.
		if (HasSelectLevelMenu && state == NMenuState.Normal)
		{
			state = NMenuState.Select;
		}
		else
		{
			state = NMenuState.Loading;
			if (NextLevelName != string.Empty)
			{
				CustomLevelLoader.LoadLevel(NextLevelName);
			}
			else
			{
				CustomLevelLoader.LoadLevel(Application.loadedLevel+NextLevel);
			}
		}
	}
	
	public void OnSettingsButton_Click()
	{
		state = NMenuState.Settings;
	}
	
	public void OnExitButton_Click()
	{
		Application.Quit();
	}
	
	public void OnBackButton_Click()
	{
		state = NMenuState.Normal;
	}
	
	public void OnStatisticButton_Click()
	{
		state = NMenuState.Statistic;
	}
	
	public void OnSoundEnabledButton_Click()
	{
		// This is the button shown while sound is on, so it turns sound off. Its Disabled
		// counterpart turns it back on.
		UserSettings.SetSoundEnabled(false);
		SwitchSoundButton();
	}
	
	public void OnMusicEnabledButton_Click()
	{
		UserSettings.SetMusicEnabled(false);
		SwitchMusicButton();
	}
	
	public void OnSoundDisabledButton_Click()
	{
		UserSettings.SetSoundEnabled(true);
		SwitchSoundButton();
	}
	
	public void OnMusicDisabledButton_Click()
	{
		UserSettings.SetMusicEnabled(true);
		SwitchMusicButton();
	}
	
	public void HideAll()
	{
		hidden = true;
	}
	
	/// <summary>
	/// Only sets the flag that CheckEscape reads, so Escape is ignored until Show or ShowAll is
	/// called.
	/// </summary>
	public void Hide()
	{
		hidden = true;
	}
	
	public void ShowAll()
	{
		hidden = false;
	}
	
	public void Show()
	{
		hidden = false;
	}
}
