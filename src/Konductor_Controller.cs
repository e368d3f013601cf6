/*
 * The singleton handles the conductor's input and ticket checks. UI calls MoveForvard, MoveBack
 * and StopMove, which only set or clear the flags that Konductor.Update reads. StartKonductorPlay
 * and StopKonductorPlay swap the conductor object with the train camera, and the "OpenDoors" and
 * "StopTrain" events also call the stop. The ticket flow runs CheckTicket, then ApplyTicket, then
 * EndApplyTicket. The canCheck and canApply flags make sure only one passenger's ticket is handled
 * at a time.
 */
using UnityEngine;
using UnityEngine.UI;

/******************************************
 * Объект поставленный на ручку конецтора
 * Управление проверкой билета
 * Управление движением конецтора по вагону
 */
public class Konductor_Controller : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so the last instance to wake is the one everything else talks to.
    /// </summary>
    public static Konductor_Controller Instance;

    /**************************************
     * Меню проверки билета treshMenu
     */
    public GameObject ticketMenu;
    /**************************************
     * Аниматор анимации штампа колокеции
     */
    public Animator ticketAnim;
    public Konductor _konductor;
    public TicketUIController ticketController;
    /*************************************
     * Альфа изображение перекрывающие выход из меню
     */
    public Image alphaImg;

    /// <summary>
    /// Konductor.Update stops walking while this is true, and ApplyTicket clears it.
    /// </summary>
    internal bool ticketCheck = false;

    private PassangerController nowPass;
    public float konduktorSpeed = 2;

    public bool canCheck = true;
    private bool canApply = true;

    private string INeedThisFromYou = "needthis";
    private string INeedThisFromYouGoogle = "ACHIEVEMENT_ID_PLACEHOLDER";

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Subscribing in OnEnable and removing in OnDisable keeps these two calls paired, so a
    /// disabled controller does not react to the events.
    /// </summary>
    private void OnEnable()
    {
        EventAgregator.AddListener("OpenDoors", StopKonductorPlay);
        EventAgregator.AddListener("StopTrain", StopKonductorPlay);
    }

    private void OnDisable()
    {
        EventAgregator.RemoveListener("OpenDoors", StopKonductorPlay);
        EventAgregator.RemoveListener("StopTrain", StopKonductorPlay);
    }

    /**********************************
	 * Двигаться вперед
     */
    public void MoveForvard()
    {
        TrainController.Instance._trainKonduktor.moveForward = true;
    }
    /**********************************
     * Двигаться назад
     */
    public void MoveBack()
    {
        TrainController.Instance._trainKonduktor.moveBack = true;
    }
    /**********************************
     * Остановиться
     */
    public void StopMove()
    {
        TrainController.Instance._trainKonduktor.moveForward = false;
        TrainController.Instance._trainKonduktor.moveBack = false;
    }
    /***********************************
     * Активировать конецтора
     */
    public void StartKonductorPlay()
    {
        TrainController.Instance._trainKonduktor.gameObject.SetActive(true);

        // The train camera is toggled only when it is the current camera, so other active cameras
        // are left alone.
        if (CameraManager.instance.currentCamera == TrainController.Instance._trainCamera)
        {
            TrainController.Instance._trainCamera.gameObject.SetActive(false);
        }
    }
    /*******************************
     * Деактивировать конецктора
     */
    public void StopKonductorPlay()
    {
        TrainController.Instance._trainKonduktor.gameObject.SetActive(false);
        if (CameraManager.instance.currentCamera == TrainController.Instance._trainCamera)
            TrainController.Instance._trainCamera.gameObject.SetActive(true);
    }

    /// <summary>
    /// The tutorial hint is updated on every call, even when a check is already open. In that case
    /// the new passenger is ignored, and nowPass stays the first one.
    /// </summary>
    public void CheckTicket(PassangerController pass)
    {
        if (GameController.Instance.tutorial)
        {
            UIManager.instance.tutorTicketTap.SetActive(true);
        }
        else
        {
            UIManager.instance.tutorTicketTap.SetActive(false);
        }

        if(canCheck)
        {
            canCheck = false;
            ticketMenu.SetActive(true);

            nowPass = pass;
        }
    }

    public void ApplyTicket()
    {
        // canApply blocks repeated stamping until EndApplyTicket runs.
        if (canApply)
        {
            canApply = false;
            ticketCheck = false;
            ticketAnim.SetBool("CheckKupon", true);
            GlobalSoundController.Instance.PlayTicketSound();
            // The delay is the length of whatever layer 0 state is playing at this moment, read
            // right after the bool is set.
            Invoke("EndApplyTicket", ticketAnim.GetCurrentAnimatorStateInfo(0).length);
        }
    }
    public void EndApplyTicket()
    {
        ticketMenu.SetActive(false);
        ticketAnim.SetBool("CheckKupon", false);

        // Uses the passenger stored by the last accepted CheckTicket.
        nowPass.ChectTicketEnd();

        canApply = true;
        canCheck = true;
    }
}
