/*
 * The component acts as a door between carriages. Update compares the conductor's distance with
 * distance to drive the animator's CanOpen flag, and in tutorial mode it raises tutorial flag 2
 * once. GoNextCariiage starts a transfer only when the conductor is close, the tutorial allows
 * door clicks, and no transfer is running. CameraSwitch then waits 0.1 s, reparents the conductor
 * under targetInterior, and places it at one end of the new segment. It also rewrites point1 and
 * point2, reorients the head, and clears the shared lock.
 */
using UnityEngine;

public class KonductorDoorHelper : MonoBehaviour {

    public enum Direction { next, previos};

    public Transform targetInterior;

    public TweenPosition doorTween;
    public Direction direction;

    /// <summary>
    /// The field is static, so one transfer through any door blocks every door until it clears.
    /// Each door's Start also resets it to false.
    /// </summary>
    public static bool inTransition = false;

    public float distance = 2.5f;

    private Transform thisTransform;

    public Transform nextPosisiton;
    public Transform EndPosisiton;

    public Animator anim;

    void Start ()
    {
        thisTransform = GetComponent<Transform>();

        inTransition = false;
    }

    public void GoNextCariiage()
    {
        if(Vector3.Distance(TrainController.Instance._trainKonduktor.gameObject.transform.position, thisTransform.position) < distance
            && !TutorialScript.Instance.dontClickDoor && !inTransition)
        {
            inTransition = true;
            if (doorTween != null)
            {
                // The tween is optional, and doors without one skip both the open and the close
                // animation.
                doorTween.PlayForwrd();

            }
            StartCoroutine(CameraSwitch());
        }
    }

    private void Update()
    {
        // The distance test runs only while the controller singleton exists.
        if(Konductor_Controller.Instance != null)
        {
            if (Vector3.Distance(TrainController.Instance._trainKonduktor.gameObject.transform.position, thisTransform.position) < distance)
            {
                if(GameController.Instance.tutorial && !TrainController.Instance.tutorialKonduktorFlag2)
                {
                    TutorialScript.Instance.userActionFlag = true;
                    TrainController.Instance.tutorialKonduktorFlag2 = true;
                }

                if (!anim.GetBool("CanOpen"))
                {
                    anim.SetBool("CanOpen", true);
                }
            }
            else
            {
                if (anim.GetBool("CanOpen"))
                {
                    anim.SetBool("CanOpen", false);
                }
            }
        }
    }

    System.Collections.IEnumerator CameraSwitch()
    {
        yield return new WaitForSeconds(0.1f);

        // Going forward starts at nextPosisiton with move 0, facing opposite that point's forward.
        // Going back starts at EndPosisiton with move 1, facing along its forward. These values
        // match point1 and point2 below, so Konductor.Update keeps the same spot.
        if(direction == Direction.next)
        {
            TrainController.Instance._trainKonduktor.gameObject.transform.parent = targetInterior;
            TrainController.Instance._trainKonduktor.gameObject.transform.position = nextPosisiton.position;
            TrainController.Instance._trainKonduktor.move = 0;
            TrainController.Instance._trainKonduktor.gameObject.transform.rotation = Quaternion.LookRotation(-nextPosisiton.forward, nextPosisiton.up);
            TrainController.Instance._trainKonduktor.next = true;
        }
        else
        {
            TrainController.Instance._trainKonduktor.gameObject.transform.parent = targetInterior;
            TrainController.Instance._trainKonduktor.gameObject.transform.position = EndPosisiton.position;
            TrainController.Instance._trainKonduktor.move = 1;
            TrainController.Instance._trainKonduktor.gameObject.transform.rotation = Quaternion.LookRotation(EndPosisiton.forward, EndPosisiton.up);
            TrainController.Instance._trainKonduktor.next = false;
        }

        TrainController.Instance._trainKonduktor.konduktorCamera.SetActive(true);
        // The endpoints are assigned before LookForward, which reads move and next to choose the
        // head yaw.
        TrainController.Instance._trainKonduktor.point1 = nextPosisiton;
        TrainController.Instance._trainKonduktor.point2 = EndPosisiton;

        TrainController.Instance._trainKonduktor.LookForward();

        // The lock clears before the door tween rewinds, so another door can be used while this
        // one is still closing.
        inTransition = false;

        if (doorTween != null)
        {
            doorTween.PlayRewers();
        }

        if (GameController.Instance.tutorial)
        {
            TutorialScript.Instance.userActionFlag = true;
        }

        StopCoroutine(CameraSwitch());
    }
}
