/*
 * Drives the loading bar each frame from CustomLevelLoader. The fill creeps up by itself and jumps
 * to reported progress near the end. For scenes other than game_2, activation is allowed once the
 * fill passes 0.9; for game_2 a tap text appears at full fill and the next frame allows
 * activation.
 */
using UnityEngine;
using UnityEngine.UI;
public class LoadProgressBar : MonoBehaviour
{

    public Image loadIm;
    public Image loadBack;
    public Text loadingText;
    public Text TapText;
    // Use this for initialization
    void Start()
    {
        loadIm.fillAmount = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (loadIm.fillAmount > 0.9f && CustomLevelLoader.Instance.SceneName != "game_2")
        {
            CustomLevelLoader.Instance.levelAsync.allowSceneActivation = true;
        }
        else if (loadIm.fillAmount > 0.999f && CustomLevelLoader.Instance.SceneName == "game_2" && CustomLevelLoader.Instance.levelAsync.progress >= 0.9f)
        {
            if (!TapText.gameObject.activeSelf)
            {
                TapText.gameObject.SetActive(true);
            }
        }
        else
        {
            // Adds about 0.1 per second, so the bar needs about nine seconds to pass 0.9 on its
            // own.
            loadIm.fillAmount += Time.smoothDeltaTime * 0.1f;
        }

        // The scene named Game snaps the fill only for progress from 0.99 to 1; other scenes
        // already from 0.9.
        if (CustomLevelLoader.Instance.SceneName != "Game")
        {
            if (CustomLevelLoader.Progress >= 0.9 && CustomLevelLoader.Progress <= 1)
            {
                loadIm.fillAmount = CustomLevelLoader.Progress;
            }
        }
        else
            if (CustomLevelLoader.Progress >= 0.99 && CustomLevelLoader.Progress <= 1)
        {
            loadIm.fillAmount = CustomLevelLoader.Progress;
        }
        // Activation for game_2 waits for the tap text to be visible, which the branch above shows
        // only at fill above 0.999 and progress of at least 0.9.
        if(CustomLevelLoader.Instance.levelAsync != null)
        if (CustomLevelLoader.Instance.SceneName == "game_2" && !CustomLevelLoader.Instance.levelAsync.allowSceneActivation && TapText.gameObject.activeSelf)
        {
            CustomLevelLoader.Instance.levelAsync.allowSceneActivation = true;
        }
    }


}
