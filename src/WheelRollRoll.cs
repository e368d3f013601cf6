/*
 * Drives a wheel spin animation at a rate matching how fast the wheel rolls. With a
 * TrainController it uses the train's speed and stops on extra brake. Without one, it measures
 * this object's own movement and turns the animator on or off at a 0.01 threshold.
 */
using UnityEngine;

public class WheelRollRoll : MonoBehaviour {
  public Animator wheelAnim;
  public float diameter;
  public float radius;
  private float animTime;
  private bool isAnimator;
  public float rps;
  private float trainSpeed;
  private Vector3 transformPositionTemp;


    void Start () {
    if (wheelAnim != null)
    {
        // The current state's length in seconds is treated as one full wheel turn.
        animTime = wheelAnim.GetCurrentAnimatorStateInfo(0).length;
        isAnimator = true;

    }
    else
    {
        isAnimator = false;
    }

    if (diameter > 0)
      radius = diameter / 2;
    else if (radius <= 0)
      Debug.LogError("НЕВЕРНЫЙ РАДИУС КОЛЕСА!");

    // The (10,10,10) offset makes the first measured speed about 17.3 divided by deltaTime, so the
    // animator switches on in the first frame.
    transformPositionTemp = transform.position + new Vector3(10, 10, 10);

  }

  void Update () {

    if (isAnimator)
    {
      // With no TrainController this branch runs even while the animator is disabled, so movement
      // can switch it back on.
      if (wheelAnim.enabled || TrainController.Instance == null)
      {


        if (TrainController.Instance != null)
        {
          if (!TrainController.Instance.extraBrake)
          {
            rps = TrainController.Instance.speed / (2 * Mathf.PI * radius);
            // With radius 0.5 (circumference 3.14), clip length 1 and speed 6.28, Speed is 2,
            // matching rps 2.
            wheelAnim.SetFloat("Speed", TrainController.Instance.speed / ((2 * Mathf.PI * radius) / animTime));
          } else
          {
            wheelAnim.SetFloat("Speed", 0);
          }


        }
        else
        {
          trainSpeed = (transform.position - transformPositionTemp).magnitude / Time.deltaTime;
          transformPositionTemp = transform.position;
          if (trainSpeed > 0.01f)
          {
            if (!wheelAnim.enabled)
            {
              wheelAnim.enabled = true;
            }
            rps = trainSpeed / (2 * Mathf.PI * radius);
            wheelAnim.SetFloat("Speed", trainSpeed / ((2 * Mathf.PI * radius) / animTime));
          }
          else
          {
            if (wheelAnim.enabled)
              wheelAnim.enabled = false;
          }
        }
      }
    }
	}
}
