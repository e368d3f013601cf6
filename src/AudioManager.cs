/*
 * Forwards sound requests from scene objects to two singleton controllers, so buttons and events
 * can target one component per scene. GlobalSoundController handles interface sounds and music,
 * and TrainSoundController handles train effects. On Start the ThisIs setting picks one endless
 * music loop. Each pass asks the global controller to play a track, waits the number of seconds it
 * returns, then starts the next pass. Both singletons must exist before any of these methods run.
 */
using System.Collections;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public enum SceneType
    {
        Menu,
        Game
    }

    /// <summary>
    /// Set in the Inspector. Start reads it once to choose between the menu loop and the game loop.
    /// </summary>
    public SceneType ThisIs;

    private void Start()
    {
        switch (ThisIs)
        {
            case SceneType.Menu:
                StartCoroutine(StartMenuMusic());
                break;
            case SceneType.Game:
                StartCoroutine(StartGameMusic());
                break;
        }
    }

    public void PlayButtonSound()
    {
        GlobalSoundController.Instance.PlayButtonSound();
    }
    public void PlaySwitchSound()
    {
        GlobalSoundController.Instance.PlaySwitchSound();
    }
    public void PlayTutorialStepSound()
    {
        GlobalSoundController.Instance.PlayTutorialStepSound();
    }
    public void PlayWinWindowSound()
    {
        GlobalSoundController.Instance.PlayWinWindowSound();
    }
    public void PlayFailWindowSound()
    {
        GlobalSoundController.Instance.PlayFailWindowSound();
    }
    public void PlayEndGameInformationSound()
    {
        GlobalSoundController.Instance.PlayEndGameInformationSound();
    }
    public void PlayTicketSound()
    {
        GlobalSoundController.Instance.PlayTicketSound();
    }
    public void PlayStarSound()
    {
        GlobalSoundController.Instance.PlayStarSound();
    }
    public void MuteGameEffects()
    {
        TrainSoundController.Instance.MuteGameEffects();
    }
    public void UnmuteGameEffects()
    {
        TrainSoundController.Instance.UnmuteGameEffects();
    }
    public void PlayOpenDoorsSound()
    {
        TrainSoundController.Instance.StartDoorsOpenSound();
    }
    public void PlayCloseDoorsSound()
    {
        TrainSoundController.Instance.StartDoorsCloseSound();
    }
    public void PlayMusicVolumeTestSound()
    {
        GlobalSoundController.Instance.PlayMusicVolumeTestSound();
    }
    public void PlayEffectsVolumeTestSound()
    {
        GlobalSoundController.Instance.PlayEffectsVolumeTestSound();
    }
    public void StartHornSound()
    {
        TrainSoundController.Instance.StartHornSound();
    }

    public void EndHornSound()
    {
        TrainSoundController.Instance.EndHornSound();
    }

    /// <summary>
    /// Each pass starts a fresh coroutine rather than looping, so the chain continues until this
    /// component's coroutines are stopped or its object is disabled or destroyed.
    /// WaitForSecondsRealtime ignores Time.timeScale, so tracks keep advancing while the game is
    /// paused.
    /// </summary>
    public IEnumerator StartMenuMusic()
    {
        yield return new WaitForSecondsRealtime(GlobalSoundController.Instance.PlaySomeMenuMusic());
        StartCoroutine(StartMenuMusic());
    }

    /// <summary>
    /// Same chained pattern as StartMenuMusic, using the game track list.
    /// </summary>
    public IEnumerator StartGameMusic()
    {
        yield return new WaitForSecondsRealtime(GlobalSoundController.Instance.PlaySomeGameMusic());
        StartCoroutine(StartGameMusic());
    }
}
