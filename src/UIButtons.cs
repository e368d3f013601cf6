/*
 * Button handlers for the UI. They reset the train run when a Player-tagged object exists, quit
 * the application, flag a tutorial action, and start the level by swapping the start window for
 * the control UI and starting the game timer.
 */
using UnityEngine;

public class UIButtons : MonoBehaviour {
    public void ResetClick(){
        if(GameObject.FindGameObjectWithTag("Player")){
            TrainController.Instance.speed = 0f;
            // Travel restarts at the first entry of wayLength.
            TrainController.Instance.travel = TrainController.Instance.wayLength[0];
            for(int i = 0; i < TrainController.Instance.wagons.Length; i++ ){
                TrainController.Instance.wagons[i].GetComponent<Rigidbody>().useGravity = false;
                // Each wagon is made kinematic and gravity-free, so physics no longer moves it
                // after a crash or the end of a run.
                TrainController.Instance.wagons[i].GetComponent<Rigidbody>().isKinematic = true;
            }
            TrainController.Instance.theEnd = false;
            // The crash check coroutine is restarted only after a crash. It runs on this
            // component, so it stops if this object is disabled.
            if(TrainController.Instance.epicCrash){
                TrainController.Instance.epicCrash = false;
                StartCoroutine(TrainController.Instance.CrushCheck());
            }
            TrainController.Instance.currentTargetStationIndex = 1;
        }
    }

    public void ExitClick(){
        Application.Quit();
    }

    public void UserActionInTutorial() {
        TutorialScript.Instance.userActionFlag = true;
    }
    public void StartLevel() {
        // старотовое окно выключается
        // интерфейс управления включается
        // таймер запускается
        GlobalValues.Instance.startWindowGO.SetActive(false);
        GlobalValues.Instance.ControlUIGO.SetActive(true);
        GameController.Instance.timerOn = true;
        GlobalValues.Instance.startWindowGOBool = false;
    }
}
