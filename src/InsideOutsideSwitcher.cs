/*
 * Each time a camera object is enabled, tells the train sound controller whether the player is
 * inside or outside.
 */
using UnityEngine;

public class InsideOutsideSwitcher : MonoBehaviour {
    public CameraState thisCameraIs;

    private void OnEnable()
    {
        // Skipped when no TrainSoundController instance exists yet or it has been destroyed.
        if (TrainSoundController.Instance)
        {
            switch (thisCameraIs)
            {
                case CameraState.Inside:
                    TrainSoundController.Instance.playerIs = TrainSoundController.PlayerState.Inside;
                    break;
                case CameraState.Outside:
                    TrainSoundController.Instance.playerIs = TrainSoundController.PlayerState.Outside;
                    break;
                default:
                    break;
            }
        }
    }
    public enum CameraState
    {
        Inside,
        Outside
    }
}
