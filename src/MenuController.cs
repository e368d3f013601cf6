/*
 * Runs the main menu as a small state machine over SelectTrain, MainMenu and Settings. Writing the
 * private state property resets Time.timeScale and shows the matching panel. Button handlers
 * change state and record previous_state, which BackwardButton_Click uses to return. The game
 * services tab is shown directly without a state of its own, and only Settings and game services
 * bring up the back button.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuController : MonoBehaviour
{
    public Image playButton;
    public Image backwardButton;
    public GameObject AdsButton;
    public bool ShowExitButton;

    public GameObject MainMenuPanel;
    public GameObject SelectTrainPanel;
    public GameObject RootSettings;
    public GameObject SettingsPanel;
    public GameObject GameServicePanel;
    public Text SettingPanelText;
    public Text gameServicePanelText;

    public Color activeColorTextPanel;
    public Color disactiveColorTextPanel;

    //Очки за проход станций
    public Text _passScore;

    public enum State
    {
        SelectTrain,
        MainMenu,
        Settings,
    }

    /// <summary>
    /// Holds the enum default SelectTrain, the first member, until a button handler assigns it.
    /// </summary>
    private State PS;
    public State previous_state
    {
        get
        {
            return PS;
        }
        set
        {
            PS = value;
            Debug.Log("предыдущие окно " + PS);
        }
    }
    State st;
    private State state
    {
        get
        {
            return st;
        }
        set
        {

            // Runs on every change, so each menu screen restores time scale 1.
            Time.timeScale = 1;
            st = value;
            switch (st)
            {
                case State.MainMenu:
                    ShowMainMenu();
                    break;
                case State.SelectTrain:
                    ShowSelectTrain();
                    break;
                case State.Settings:
                    ShowSettings();
                    break;
            }
        }
    }

    /// <summary>
    /// Public read-only view of the state; changes go through the private setter.
    /// </summary>
    public State _State
    {
        get
        {
            return state;
        }
    }

    void Start()
    {
        state = State.SelectTrain;
    }

    void ShowMainMenu()
    {
        // Main menu and select train leave the back button hidden after this call.
        DisableAllControls();
        // The other panels are hidden only when MainMenuPanel exists.
        if (MainMenuPanel != null)
        {
            MainMenuPanel.SetActive(true);
            if (SelectTrainPanel != null)
            {
                SelectTrainPanel.SetActive(false);
            }
            if (GameServicePanel != null)
            {
                GameServicePanel.SetActive(false);
            }
            if (RootSettings != null)
            {
                RootSettings.SetActive(false);
            }
            if (SettingsPanel != null)
            {
                SettingsPanel.SetActive(false);
            }
        }
    }

    void ShowSettings()
    {
        DisableAllControls();
        // Runs each time settings open, including tab switches through ShowSettingButton_Click.
        LANVILIN.AdsController.Show();
        // Panel switching and tab colours depend on SelectTrainPanel being set; without it only
        // the ad and the back button change.
        if (SelectTrainPanel != null)
        {
            SelectTrainPanel.SetActive(false);
            if (RootSettings != null)
            {
                RootSettings.SetActive(true);
            }
            if (SettingsPanel != null)
            {
                SettingsPanel.SetActive(true);
            }
            if (GameServicePanel != null)
            {
                GameServicePanel.SetActive(false);
            }
            if (MainMenuPanel != null)
            {
                MainMenuPanel.SetActive(false);
            }
            // The two tab texts are coloured opposite ways to mark the open tab.
            if (gameServicePanelText != null)
            {
                gameServicePanelText.color = disactiveColorTextPanel;
            }

            if (SettingPanelText != null)
            {
                SettingPanelText.color = activeColorTextPanel;
            }
        }
        backwardButton.gameObject.SetActive(true);
    }

    void ShowGameServices()
    {
        DisableAllControls();
        if (SelectTrainPanel != null)
        {
            SelectTrainPanel.SetActive(false);
            if (RootSettings != null)
            {
                RootSettings.SetActive(true);
            }
            if (SettingsPanel != null)
            {
                SettingsPanel.SetActive(false);
            }
            if (GameServicePanel != null)
            {
                GameServicePanel.SetActive(true);
            }
            if (MainMenuPanel != null)
            {
                MainMenuPanel.SetActive(false);
            }
            if (gameServicePanelText != null)
            {
                gameServicePanelText.color = activeColorTextPanel;
            }

            if (SettingPanelText != null)
            {
                SettingPanelText.color = disactiveColorTextPanel;
            }
        }

        // Reads the saved passScore, 0 when none is stored, and refreshes the label each time this
        // tab opens.
        _passScore.text = PlayerPrefsHelper.GetInt("passScore", 0).ToString();
        backwardButton.gameObject.SetActive(true);
    }

    void ShowSelectTrain()
    {
        DisableAllControls();
        if (SelectTrainPanel != null)
        {
            SelectTrainPanel.SetActive(true);
            if (RootSettings != null)
            {
                RootSettings.SetActive(false);
            }
            if (GameServicePanel != null)
            {
                GameServicePanel.SetActive(false);
            }
            if (MainMenuPanel != null)
            {
                MainMenuPanel.SetActive(false);
            }
            if (SettingsPanel != null)
            {
                SettingsPanel.SetActive(false);
            }
        }
    }

    public void ShowSelectTrainButton_Click()
    {
        // Acts only from the main menu; previous_state is recorded even when SelectTrainPanel is
        // missing and state stays where it was.
        if (state == State.MainMenu)
        {
            if (SelectTrainPanel != null)
            {
                state = State.SelectTrain;
            }
            previous_state = State.MainMenu;
        }
    }

    public void ShowSettingsButton_Click()
    {
        if (state == State.MainMenu)
        {
            if (RootSettings != null)
            {
                state = State.Settings;
            }
            previous_state = State.MainMenu;
        }
        // Checked after the first branch, which has already moved state to Settings, so one click
        // never runs both branches; from SelectTrain the back target becomes SelectTrain.
        if (state == State.SelectTrain)
        {
            if (RootSettings != null)
            {
                state = State.Settings;
            }
            previous_state = State.SelectTrain;
        }
    }

    public void ShowGameServiceButton_Click()
    {
        // Switches tabs without touching state, so state stays Settings and Back still uses the
        // previous_state recorded on entry.
        if (!GameServicePanel.activeSelf)
        {
            ShowGameServices();
        }
    }

    public void ShowSettingButton_Click()
    {
        if (!SettingsPanel.activeSelf)
        {
            ShowSettings();
        }
    }

    /// <summary>
    /// Shows the recorded screen and writes it to state, which also resets Time.timeScale;
    /// previous_state itself keeps its value.
    /// </summary>
    public void BackwardButton_Click()
    {
        if (previous_state == State.MainMenu)
        {
            ShowMainMenu();
            state = State.MainMenu;
        }
        else if (previous_state == State.SelectTrain)
        {
            ShowSelectTrain();
            state = State.SelectTrain;
        }
        else if (previous_state == State.Settings)
        {
            ShowSettings();
            state = State.Settings;
        }
    }

    /// <summary>
    /// The parameter defaults to true, so every call in this class hides the back button.
    /// </summary>
    void DisableAllControls(bool enable = true)
    {
        backwardButton.gameObject.SetActive(!enable);
    }
}
