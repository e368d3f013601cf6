using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads levels through the "loading" scene. LoadLevel remembers the target and opens "loading";
/// once that scene is up, the target starts loading in the background with activation held back,
/// and the loading scene's LoadProgressBar lets it activate when its bar is full. The loader lives
/// on its own object that survives scene loads; it is made on first use if no scene holds one.
/// </summary>
public class CustomLevelLoader : MonoBehaviour
{
    const string LoadingScene = "loading";

    static CustomLevelLoader instance;

    public static CustomLevelLoader Instance
    {
        get
        {
            if (instance == null)
            {
                Create();
            }
            return instance;
        }
    }

    /// <summary>
    /// Set when the app was sent to the background or the banner was clicked during a load; the
    /// next game scene's NGameMenu reads them, pauses and clears NeedPause. LoadLevel clears both.
    /// </summary>
    public static bool AppPause;
    public static bool NeedPause;

    /// <summary>
    /// The scene being loaded (the target, not "loading").
    /// </summary>
    public string SceneName = string.Empty;

    /// <summary>
    /// The background load of SceneName; null until the loading scene is up.
    /// </summary>
    public AsyncOperation levelAsync;

    /// <summary>
    /// True from LoadLevel until the background load has started.
    /// </summary>
    bool waitingForLoadingScene;

    /// <summary>
    /// A load runs until its operation is done, which it is as soon as the target activates.
    /// </summary>
    bool Loading
    {
        get
        {
            return waitingForLoadingScene || (levelAsync != null && !levelAsync.isDone);
        }
    }

    /// <summary>
    /// 0..1 for the target's load. The engine's own progress stops at 0.9 while activation is held
    /// back, so that point reads as 1 here: 1 means ready to activate.
    /// </summary>
    public static float Progress
    {
        get
        {
            if (instance == null || instance.levelAsync == null)
            {
                return 0f;
            }
            if (instance.levelAsync.isDone)
            {
                return 1f;
            }
            return Mathf.Clamp01(instance.levelAsync.progress / 0.9f);
        }
    }

    public static void LoadLevel(string sceneName)
    {
        Instance.Begin(sceneName);
    }

    /// <summary>
    /// By build index, e.g. 2 for "game_2".
    /// </summary>
    public static void LoadLevel(int buildIndex)
    {
        Instance.Begin(Path.GetFileNameWithoutExtension(SceneUtility.GetScenePathByBuildIndex(buildIndex)));
    }

    static void Create()
    {
        instance = FindObjectOfType<CustomLevelLoader>();
        if (instance == null)
        {
            GameObject go = new GameObject("CustomLevelLoader");
            instance = go.AddComponent<CustomLevelLoader>();
            DontDestroyOnLoad(go);
        }
    }

    void Awake()
    {
        // A loader that a scene brings along while one is already running removes itself.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            Destroy(this);
            return;
        }
        AMEvents.Ad.CrossClicked += HandleBannerClick;
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            AMEvents.Ad.CrossClicked -= HandleBannerClick;
            instance = null;
        }
    }

    void Begin(string sceneName)
    {
        // A second call while a load runs (a double tap) is ignored.
        if (Loading)
        {
            Debug.LogWarning("CustomLevelLoader: already loading " + SceneName + ", " + sceneName + " ignored");
            return;
        }
        if (string.IsNullOrEmpty(sceneName) || !Application.CanStreamedLevelBeLoaded(sceneName))
        {
            Debug.LogError("CustomLevelLoader: level " + sceneName + " not found");
            return;
        }
        SceneName = sceneName;
        levelAsync = null;
        AppPause = false;
        NeedPause = false;
        // Menus leave time stopped (pause, loading state); the loading screen runs on normal time.
        Time.timeScale = 1f;

        if (!Application.CanStreamedLevelBeLoaded(LoadingScene))
        {
            // No loading scene in this build: go straight to the target.
            SceneManager.LoadScene(SceneName);
            return;
        }
        waitingForLoadingScene = true;
        SceneManager.LoadScene(LoadingScene);
        StartCoroutine(LoadTarget());
    }

    IEnumerator LoadTarget()
    {
        // The loading scene comes up on a later frame.
        while (SceneManager.GetActiveScene().name != LoadingScene)
        {
            yield return null;
        }
        levelAsync = SceneManager.LoadSceneAsync(SceneName);
        levelAsync.allowSceneActivation = false;
        waitingForLoadingScene = false;
    }

    void OnApplicationPause(bool paused)
    {
        if (paused && Loading)
        {
            AppPause = true;
            NeedPause = true;
        }
    }

    void HandleBannerClick()
    {
        if (Loading)
        {
            AppPause = true;
            NeedPause = true;
        }
    }
}
