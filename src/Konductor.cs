/*
 * The component walks an object along the segment from point1 to point2, using move as a 0 to 1
 * position along it. Konductor_Controller sets the moveForward and moveBack flags. Update changes
 * move only while no ticket check is running, then places the object by interpolating the two
 * local positions. LookForward turns the head forward or back from the current half and the next
 * flag. In tutorial mode FixedUpdate sets each tutorial flag once and signals the tutorial script.
 */
using UnityEngine;

/*************************************
 * Объект на котором устанавливается контроллер конецтора
 * LookForward - вызываем, когда заходим в вагон
 * Проверяем на меньше и больше 0.5f
 */
public class Konductor : MonoBehaviour
{
    /*************************************
     * Точки для интерполяции и направленеи взгляда
     */
    public Transform point1;
    public Transform point2;
    internal bool next = true;

    /// <summary>
    /// Reads the singleton on every access, so Konductor_Controller.Instance must exist before the
    /// first movement frame.
    /// </summary>
    public float konduktorSpeed { get { return Konductor_Controller.Instance.konduktorSpeed; } }

    public bool moveForward = false;
    public bool moveBack = false;
    
    public Transform head;
    public FPSController headFPS;
    public GameObject konduktorCamera;

    public float move = 0;
    public bool lookForward = true;

    private bool clicked = false;

    private void Start()
    {
        move = 0;

        transform.position = Vector3.Lerp(point1.position, point2.position, move);
        transform.LookAt(point2);

        LookForward();
    }
    /************************
     * Посмотреть по направлению следующей позиции
     */
    public void LookForward()
    {
        konduktorCamera.SetActive(false);

        // Exactly 0.5 falls into the second branch. For example, move 0.2 with next true gives yaw
        // 0 and lookForward true, while move 0.7 with next true gives yaw 180 and lookForward
        // false.
        if (move < 0.5f)
        {
            if (next)
            {
                headFPS.rotationX = 0;
                head.localRotation = Quaternion.Euler(0, 0, 0);
            }
            else
            {
                headFPS.rotationX = 180;
                head.localRotation = Quaternion.Euler(0, 180, 0);
            }

            lookForward = true;
        }
        else
        {
            if (next)
            {
                headFPS.rotationX = 180;
                head.localRotation = Quaternion.Euler(0, 180, 0);
            }
            else
            {
                headFPS.rotationX = 0;
                head.localRotation = Quaternion.Euler(0, 0, 0);
            }

            lookForward = false;
        }

        konduktorCamera.SetActive(true);
    }

    /// <summary>
    /// Clearing both flags stops a reactivated object from resuming its walk without new input.
    /// </summary>
    private void OnDisable()
    {
        moveForward = false;
        moveBack = false;
    }

    private void FixedUpdate()
    {
        if (GameController.Instance.tutorial)
        {
            // The flag is set right after the check, so this fires at most once per tutorial run.
            if (!TrainController.Instance.tutorialKonduktorFlag1 && move > 0.5f)
            {
                TutorialScript.Instance.userActionFlag = true;
                TrainController.Instance.tutorialKonduktorFlag1 = true;
            }

            if (!TrainController.Instance.tutorialKonduktorFlag3 && TrainController.Instance.passangerSeetsForTutorial.Length > 0)
            {
                // The loop ends as soon as one seat lies within 2.5 units of the head.
                for (int i = 0; i < TrainController.Instance.passangerSeetsForTutorial.Length && !TrainController.Instance.tutorialKonduktorFlag3; i++)
                {
                    if (Vector3.Distance(head.position, TrainController.Instance.passangerSeetsForTutorial[i].transform.position) < 2.5f)
                    {
                        TutorialScript.Instance.userActionFlag = true;
                        TrainController.Instance.tutorialKonduktorFlag3 = true;
                    }
                }
            }
        }
    }
    /************************
     * Изменение руками анимации
     */
    private void Update()
    {
        // While ticketCheck is true, move is frozen, but the position below is still refreshed.
        if (!Konductor_Controller.Instance.ticketCheck)
        {
            if (moveForward)
            {
                MoveForvard();
            }
            else if (moveBack)
            {
                MoveBack();
            }
        }
        // This runs every frame, so a move value written from outside (the door helper sets 0 or
        // 1) takes effect on the next frame.
        transform.localPosition = Vector3.Lerp(point1.localPosition, point2.localPosition, move);
    }
    /************************************
     * Двигаться вперед
     */
    public void MoveForvard()
    {
        // Speed divided by segment length gives the fraction of the segment per second, and the
        // dot product scales it by how far the head faces along the segment. For example, speed 2
        // on a 10 unit segment gives +0.2 per second facing forward and −0.2 facing backward. The
        // result is clamped to the 0 to 1 range.
        move += konduktorSpeed / Vector3.Distance(point1.position, point2.position) * Vector3.Dot(head.transform.forward, (point2.position - point1.position).normalized) * Time.deltaTime;

        if (move < 0)
        {
            move = 0;
        }

        if (move > 1)
        {
            move = 1;
        }
    }
    /***********************************
     * Двигаться назад
     */
    public void MoveBack()
    {
        // This mirrors MoveForvard with the sign flipped, so facing backward while moving back
        // increases move.
        move -= konduktorSpeed / Vector3.Distance(point1.position, point2.position) * Vector3.Dot(head.transform.forward, (point2.position - point1.position).normalized) * Time.deltaTime;

        if (move < 0)
        {
            move = 0;
        }

        if (move > 1)
        {
            move = 1;
        }
    }
}
