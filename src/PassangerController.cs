/*
 * Drives one passenger through the PassangerState values: it waits at its departure station, walks
 * through a tambur point to a reserved seat, rides, and at its arrival station walks out and
 * wanders the platform. Train events delivered through EventAgregator (doors opening and closing,
 * train start, seat release, last station) switch it between states. FixedUpdate advances each
 * walking leg by distance checks, and the door trigger records when it crosses into or out of the
 * train. Seats are taken from and returned to the chosen Interior_Controller's freeSitPoints list,
 * and ScoreController is credited at the door or at the last station.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

public class PassangerController : MonoBehaviour
{
	/// <summary>
	/// FixedUpdate reads the walking states to decide the next leg, and the train event handlers
	/// read the rest.
	/// </summary>
	public enum PassangerState
	{
		/// <summary>
		/// Default value of state; the passenger waits here until the doors open at
		/// departureStantionID.
		/// </summary>
		idle,
		/// <summary>
		/// Set by GoTamburInside while walking to goingTamburPoint.
		/// </summary>
		goTamburInside,
		/// <summary>
		/// Set by GoTamburOutside while walking out toward a tambur point.
		/// </summary>
		goTamburOutside,
		/// <summary>
		/// Set by GoSitDown while walking from the tambur to currentSitPoint.
		/// </summary>
		goSitDown,
		/// <summary>
		/// Set by SitDown once the passenger is parented to its seat.
		/// </summary>
		sitting,
		/// <summary>
		/// Set by GoRandomStationPoint; FixedUpdate destroys the passenger once the first wagon is
		/// more than 500 units away.
		/// </summary>
		goRandomStation,
		/// <summary>
		/// Set in StartTrain for a passenger that is reseated after the train leaves its arrival
		/// station behind.
		/// </summary>
		nuIobanaSit,
		/// <summary>
		/// Set in CloseTrainDoor for a passenger caught mid-walk on the wrong side of the doors.
		/// </summary>
		nuIobanaIdle,
		/// <summary>
		/// FixedUpdate seats a passenger in this state and raises the tutorial ticket check.
		/// </summary>
		tutorialSit
	}

	public GameObject redMarker;

	public GameObject greenMarker;

	/// <summary>
	/// Platform used for random walking points and as the parent on exit; SitDown points it at the
	/// arrival station.
	/// </summary>
	public WayPart currentStation;

	public Animator animControl;

	public List<Interior_Controller> allInter;

	public Interior_Controller currentInterior;

	internal bool EnterToTrain;

	internal bool exitNextStation = false;

	public NavMeshAgent worker;

	private Transform transform_this;

	public GameObject mesh;

	/// <summary>
	/// Set when closing doors strand the passenger or it rides past its stop; LastStation does not
	/// score such a passenger.
	/// </summary>
	private bool nuIobana;

	/// <summary>
	/// Start draws the agent speed between minSpeed and maxSpeed; maxSpeed also normalises the
	/// Forward animation value.
	/// </summary>
	public float minSpeed = 0.3f;

	public float maxSpeed = 5f;

	/// <summary>
	/// Index into TrainController.stationParts where the passenger boards.
	/// </summary>
	public int departureStantionID = -1;

	/// <summary>
	/// Drawn in Start to be after the departure index; stays -1 when departure is already the last
	/// station.
	/// </summary>
	public int arrivalStantionID = -1;

	private bool debug = true;

	public PassangerState state;

	public GameObject checkTicketIcon;

	private CapsuleCollider thisColsider;

	/// <summary>
	/// Marks that the ticket check was already raised, so StartTrain raises it only once.
	/// </summary>
	public bool ticketPassager = false;

	public GameObject tutorArrow;

	/// <summary>
	/// While true, FixedUpdate feeds the agent's speed to the animator.
	/// </summary>
	public bool walk;

	public bool isZayatc = false;

	/// <summary>
	/// Set by ChectTicketEnd; once true, StartTrain no longer shows the ticket icon again.
	/// </summary>
	public bool isVerifydZayatc = false;

	private bool randomGoStation;

	private Vector3 pointToStreet;

	private int id;

	/// <summary>
	/// Nearest tambur point of currentInterior, chosen by SetDestination or GoTamburOutside.
	/// </summary>
	public Transform goingTamburPoint;

	/// <summary>
	/// Seat reserved by SetDestination and removed from freeSitPoints while reserved.
	/// </summary>
	public Transform currentSitPoint;

	private Vector3 randomStationPoint;

	private Transform sitPointLocal;

	/// <summary>
	/// Changed only by the door trigger in OnTriggerEnter.
	/// </summary>
	public bool isInsideTrain;

	private void Start()
	{
		nuIobana = false;
		isVerifydZayatc = false;
		transform_this = transform;
		thisColsider = GetComponent<CapsuleCollider>();
		worker = GetComponent<NavMeshAgent>();
		// Random speed and avoidance priority (0 to 99, since the int range leaves out its
		// maximum) keep agents from moving in lockstep.
		worker.speed = Random.Range(minSpeed, maxSpeed);
		worker.avoidancePriority = Random.Range(0, 100);
		// The agent stays off until boarding; GoTamburInside turns it on.
		worker.enabled = false;
		animControl = GetComponent<Animator>();
		walk = false;
		if (Konductor_Controller.Instance != null)
		{
			// The ticket icon canvas is rendered for the conductor's head camera.
			checkTicketIcon.GetComponent<Canvas>().worldCamera = TrainController.Instance._trainKonduktor.head.GetComponent<Camera>();
		}
		if (checkTicketIcon)
		{
			checkTicketIcon.SetActive(false);
		}
		// With 5 station parts and departure 1, arrival is drawn from 2 to 4, because the int
		// range leaves out its maximum.
		if (departureStantionID < TrainController.Instance.stationParts.Count - 1)
		{
			arrivalStantionID = Random.Range(departureStantionID + 1, TrainController.Instance.stationParts.Count);
		}
		// Only passengers that have a later station to ride to are counted in allPassangers.
		if (departureStantionID < TrainController.Instance.stationParts.Count - 1)
		{
			ScoreController.Instance.allPassangers++;
		}
	}

	/// <summary>
	/// Listeners added here are removed in OnDisable, so a disabled or destroyed passenger stops
	/// reacting to train events.
	/// </summary>
	private void OnEnable()
	{
		EventAgregator.AddListener("CloseDoors", CloseTrainDoor);
		EventAgregator.AddListener("StartTrain", StartTrain);
		EventAgregator.AddListener("OpenDoors", OpenTrainDoor);
		EventAgregator.AddListener("ReleaseSeets", ReleaseSeets);
		EventAgregator.AddListener("LastStation", LastStation);
	}

	/// <summary>
	/// Each check moves one leg forward once the agent is within its radius: tambur to seat, seat
	/// to seated, exit tambur to platform.
	/// </summary>
	private void FixedUpdate()
	{
		if (state == PassangerState.goTamburInside && Vector3.Distance(transform.position, goingTamburPoint.position) < 1f)
		{
			GoSitDown();
		}
		if (state == PassangerState.goSitDown && Vector3.Distance(transform.position, currentSitPoint.position) < 0.75f)
		{
			SitDown();
		}
		if (state == PassangerState.goTamburOutside && Vector3.Distance(transform.position, goingTamburPoint.position) < 1f)
		{
			GoRandomStationPoint();
		}
		// Reaching a platform point picks another one, so an exited passenger keeps wandering.
		if (state == PassangerState.goRandomStation && Vector3.Distance(transform.position, randomStationPoint) < 1f)
		{
			GoRandomStationPoint();
		}
		if (walk)
		{
			ChangeSpeed();
		}
		// The sit flag set just below stops this block from running again on later frames.
		if (state == PassangerState.tutorialSit && currentSitPoint != null && !animControl.GetBool("sit"))
		{
			Debug.LogError("move2");
			worker.enabled = false;
			animControl.SetBool("sit", true);
			CheckTicketStateForTutorial();
		}
		// Exited passengers are destroyed once the first wagon is more than 500 units away from
		// them.
		if (state == PassangerState.goRandomStation && Vector3.Distance(transform.position, TrainController.Instance.wagonsRB[0].position) > 500f)
		{
			Object.Destroy(gameObject);
		}
	}

	/// <summary>
	/// Passengers riding to the final station never pass back through a door, so they are scored
	/// here instead of in OnTriggerEnter. A passenger flagged as stranded, or not in the train, is excluded.
	/// </summary>
	public void LastStation()
	{
		// The door trigger never scores at the last station index, so this path and OnTriggerEnter
		// cannot both count one passenger.
		if (arrivalStantionID == TrainController.Instance.stationParts.Count - 1 && !nuIobana && isInsideTrain)
		{
			ScoreController.Instance.transportedPassangers++;
			if (GameController.Instance.debug)
			{
				greenMarker.SetActive(true);
			}
		}
	}

	private void OpenTrainDoor()
	{
		// Waiting passengers at the stop the train is heading to reserve a seat and start walking
		// in.
		if (departureStantionID == TrainController.Instance.currentTargetStationIndex && state == PassangerState.idle)
		{
			SetDestination();
		}
		// Because && binds before ||, a passenger in nuIobanaSit takes this branch at any stop
		// where the doors open.
		if (arrivalStantionID == TrainController.Instance.currentTargetStationIndex && state == PassangerState.sitting || state == PassangerState.nuIobanaSit)
		{
			TrainController.Instance.activePassangers.Remove(this);
			GoTamburOutside();
		}
		// Any pending ticket icon is hidden while the doors are open.
		if (checkTicketIcon.activeSelf)
		{
			checkTicketIcon.SetActive(false);
		}
	}

	/// <summary>
	/// Passengers caught mid-walk on the wrong side of the doors stop where they are and become
	/// nuIobanaIdle.
	/// </summary>
	public void CloseTrainDoor()
	{
		// A boarding passenger that is still outside returns its reserved seat to freeSitPoints.
		if ((state == PassangerState.goTamburInside || state == PassangerState.goSitDown) && !isInsideTrain)
		{
			worker.enabled = false;
			walk = false;
			animControl.SetFloat("Forward", 0f);
			state = PassangerState.nuIobanaIdle;
			nuIobana = true;
			currentInterior.freeSitPoints.Add(currentSitPoint);
			if (GameController.Instance.debug)
			{
				redMarker.SetActive(true);
			}
		}
		// An exiting passenger that is still aboard is frozen the same way.
		if ((state == PassangerState.goTamburOutside || state == PassangerState.goRandomStation) && isInsideTrain)
		{
			worker.enabled = false;
			walk = false;
			animControl.SetFloat("Forward", 0f);
			state = PassangerState.nuIobanaIdle;
			nuIobana = true;
			if (GameController.Instance.debug)
			{
				redMarker.SetActive(true);
			}
		}
	}

	public void ReleaseSeets()
	{
		// Seats of passengers due at or before the current stop go back to the pool; as in
		// OpenTrainDoor, nuIobanaSit matches at any stop.
		if (arrivalStantionID <= TrainController.Instance.currentTargetStationIndex && state == PassangerState.sitting || state == PassangerState.nuIobanaSit)
		{
			currentInterior.freeSitPoints.Add(currentSitPoint);
		}
	}

	private void StartTrain()
	{
		// Handles passengers who are aboard but not yet seated when the train leaves.
		if (isInsideTrain && state != PassangerState.sitting)
		{
			// Passengers whose stop is not yet behind them are placed straight onto
			// currentSitPoint by SitDown.
			if (arrivalStantionID >= TrainController.Instance.currentTargetStationIndex)
			{
				SitDown();
			}
			else
			{
				// The interior is kept here because SetDestination clears currentInterior before
				// searching.
				Interior_Controller leftInterior = currentInterior;
				SetDestination();
				// A seat was found: SitDown places the passenger at once, and the state is then
				// replaced by nuIobanaSit.
				if (currentSitPoint != null)
				{
					SitDown();
					state = PassangerState.nuIobanaSit;
					nuIobana = true;
					if (GameController.Instance.debug)
					{
						redMarker.SetActive(true);
					}
					// SitDown pointed currentStation at the arrival station, so it is reset to the
					// stop just reached.
					currentStation = TrainController.Instance.stationParts[TrainController.Instance.currentTargetStationIndex].GetComponent<WayPart>();
				}
				else
				{
					// No free seat anywhere in the train, so the passenger leaves its interior
					// list and is destroyed.
					leftInterior.passangers.Remove(this);
					TrainController.Instance.passagersInTrain = -1;
					Object.Destroy(gameObject);
				}
			}
		}
		// A seated isZayatc passenger has the check raised on the first start and its icon shown
		// again on later starts until verified.
		if (state == PassangerState.sitting && isZayatc)
		{
			if (!ticketPassager)
			{
				CheckTicketState();
				ticketPassager = true;
			}
			else if (!isVerifydZayatc)
			{
				checkTicketIcon.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Picks the nearest interior with a free seat, its nearest tambur point and a random seat,
	/// then starts walking.
	/// </summary>
	public void SetDestination()
	{
		// Both are cleared first, so a failed search leaves them null, which StartTrain checks.
		currentInterior = null;
		currentSitPoint = null;
		// 1000 is the search cap: an interior farther away than that is never chosen.
		float nearestDistance = 1000f;
		for (int i = 0; i < TrainController.Instance.allInterior.Count; i++)
		{
			// Only interiors with at least one free seat qualify, and the nearest of them wins.
			if (Vector3.Distance(transform.position, TrainController.Instance.allInterior[i].gameObject.transform.position) < nearestDistance && TrainController.Instance.allInterior[i].freeSitPoints.Count > 0)
			{
				nearestDistance = Vector3.Distance(transform.position, TrainController.Instance.allInterior[i].gameObject.transform.position);
				currentInterior = TrainController.Instance.allInterior[i];
			}
		}
		if (currentInterior != null)
		{
			nearestDistance = 1000f;
			for (int i = 0; i < currentInterior.tamburPoints.Length; i++)
			{
				if (Vector3.Distance(transform.position, currentInterior.tamburPoints[i].position) < nearestDistance)
				{
					nearestDistance = Vector3.Distance(transform.position, currentInterior.tamburPoints[i].position);
					goingTamburPoint = currentInterior.tamburPoints[i];
				}
			}
			// The seat is reserved by removing it from freeSitPoints; CloseTrainDoor and
			// ReleaseSeets add seats back.
			currentSitPoint = currentInterior.freeSitPoints[Random.Range(0, currentInterior.freeSitPoints.Count)];
			currentInterior.freeSitPoints.Remove(currentSitPoint);
			GoTamburInside();
		}
		else
		{
			Debug.LogError("Новая логика пассажиров: мест в поезде нет");
		}
	}

	/// <summary>
	/// The collider is turned back on so the door trigger fires for this crossing.
	/// </summary>
	public void GoTamburInside()
	{
		walk = true;
		animControl.SetBool("sit", false);
		worker.enabled = true;
		thisColsider.enabled = true;
		state = PassangerState.goTamburInside;
		worker.SetDestination(goingTamburPoint.position);
	}

	public void GoSitDown()
	{
		state = PassangerState.goSitDown;
		worker.SetDestination(currentSitPoint.position);
	}

	public void SitDown()
	{
		walk = false;
		worker.enabled = false;
		// Parenting to the seat makes the passenger ride with the wagon.
		transform.parent = currentSitPoint;
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
		animControl.SetBool("sit", true);
		state = PassangerState.sitting;
		// A passenger departing from the last station has arrival -1, so this lookup is skipped.
		if (departureStantionID < TrainController.Instance.stationParts.Count - 1)
		{
			currentStation = TrainController.Instance.stationParts[arrivalStantionID].GetComponent<WayPart>();
		}
	}

	public void GoTamburOutside()
	{
		walk = true;
		animControl.SetBool("sit", false);
		worker.enabled = true;
		thisColsider.enabled = true;
		// The inner GoTamburInside call turns the agent on and sets a destination; the state and
		// destination are then replaced by the exit ones after this block.
		if (currentInterior != null)
		{
			float nearestDistance = 1000f;
			for (int i = 0; i < currentInterior.tamburPoints.Length; i++)
			{
				if (Vector3.Distance(transform.position, currentInterior.tamburPoints[i].position) < nearestDistance)
				{
					nearestDistance = Vector3.Distance(transform.position, currentInterior.tamburPoints[i].position);
					goingTamburPoint = currentInterior.tamburPoints[i];
				}
			}
			// The seat is read from freeSitPoints without being removed.
			currentSitPoint = currentInterior.freeSitPoints[Random.Range(0, currentInterior.freeSitPoints.Count)];
			GoTamburInside();
		}
		state = PassangerState.goTamburOutside;
		worker.SetDestination(goingTamburPoint.position);
	}

	/// <summary>
	/// Called after exiting and again each time a platform point is reached.
	/// </summary>
	public void GoRandomStationPoint()
	{
		state = PassangerState.goRandomStation;
		randomStationPoint = currentStation.GetRandomPointOnStation();
		worker.SetDestination(randomStationPoint);
	}

	/// <summary>
	/// Shows the icon, counts one needed ticket and refreshes the UI counter.
	/// </summary>
	public void CheckTicketState()
	{
		checkTicketIcon.SetActive(true);
		ScoreController.Instance.needTicket++;
		UIManager.instance.CheckTicket();
	}

	/// <summary>
	/// Also sets the flags itself, because tutorial passengers reach this from FixedUpdate rather
	/// than StartTrain.
	/// </summary>
	public void CheckTicketStateForTutorial()
	{
		isZayatc = true;
		ticketPassager = true;
		checkTicketIcon.SetActive(true);
		ScoreController.Instance.needTicket++;
		UIManager.instance.CheckTicket();
	}

	/// <summary>
	/// Fills the ticket panel, then starts the conductor's check only within 3.5 units; in the
	/// tutorial, TutorialScript can turn checks off.
	/// </summary>
	public void CheckTicketStart()
	{
		getPassangerInformation();
		GlobalSoundController.Instance.PlaySwitchSound();
		if (GameController.Instance.tutorial)
		{
			if (!TutorialScript.Instance.dontCheckTickets && Vector3.Distance(transform.position, TrainController.Instance._trainKonduktor.gameObject.transform.position) < 3.5f)
			{
				Konductor_Controller.Instance.CheckTicket(this);
				Konductor_Controller.Instance.ticketCheck = true;
			}
		}
		else if (Vector3.Distance(transform.position, TrainController.Instance._trainKonduktor.gameObject.transform.position) < 3.5f)
		{
			Konductor_Controller.Instance.CheckTicket(this);
			Konductor_Controller.Instance.ticketCheck = true;
		}
	}

	/// <summary>
	/// Marks the passenger verified, so StartTrain stops showing the icon, counts the check and
	/// broadcasts CheckTicket.
	/// </summary>
	public void ChectTicketEnd()
	{
		isVerifydZayatc = true;
		checkTicketIcon.SetActive(false);
		ScoreController.Instance.checkedTicket++;
		UIManager.instance.ChengeCheckedTickets();
		EventAgregator.Invoke("CheckTicket");
		Konductor_Controller.Instance.ticketCheck = false;
	}

	public void getPassangerInformation()
	{
		GlobalValues.Instance.TrainName.text = GlobalValues.Instance.allTrainInfo[GameController.Instance.IDTrain].TrainName;
		if (!GameController.Instance.tutorial)
		{
			// Station numbers are shown 1-based.
			GlobalValues.Instance.stationDepartureNumber.text = (departureStantionID + 1).ToString();
			GlobalValues.Instance.stationArrivalNumber.text = (arrivalStantionID + 1).ToString();
			// Departure time is read at index departure*2 and arrival time at (arrival-1)*2+1; for
			// departure 1 and arrival 3 these are entries 2 and 5, and travel time is their
			// difference.
			GlobalValues.Instance.departureTime.text = GameController.Instance.secToMinSec(GameController.Instance.myTargetTimes[departureStantionID * 2]);
			GlobalValues.Instance.arrivalTime.text = GameController.Instance.secToMinSec(GameController.Instance.myTargetTimes[(arrivalStantionID - 1) * 2 + 1]);
			GlobalValues.Instance.travelTime.text = GameController.Instance.secToMinSec(GameController.Instance.myTargetTimes[(arrivalStantionID - 1) * 2 + 1] - GameController.Instance.myTargetTimes[departureStantionID * 2]);
		}
		else
		{
			GlobalValues.Instance.stationDepartureNumber.text = "1";
			GlobalValues.Instance.stationArrivalNumber.text = "2";
			GlobalValues.Instance.departureTime.text = GameController.Instance.secToMinSec(GameController.Instance.myStartTime);
			GlobalValues.Instance.arrivalTime.text = GameController.Instance.secToMinSec(GameController.Instance.myTutorialTargetTime);
			GlobalValues.Instance.travelTime.text = GameController.Instance.secToMinSec(GameController.Instance.myTutorialTargetTime - GameController.Instance.myStartTime);
		}
	}

	/// <summary>
	/// InverseLerp maps agent speed into 0..1 of maxSpeed and clamps it, so 2.5 out of 5 gives 0.5.
	/// </summary>
	private void ChangeSpeed()
	{
		animControl.SetFloat("Forward", Mathf.InverseLerp(0f, maxSpeed, worker.velocity.magnitude));
	}

	private void OnDisable()
	{
		EventAgregator.RemoveListener("CloseDoors", CloseTrainDoor);
		EventAgregator.RemoveListener("OpenDoors", OpenTrainDoor);
		EventAgregator.RemoveListener("StartTrain", StartTrain);
		EventAgregator.RemoveListener("ReleaseSeets", ReleaseSeets);
		EventAgregator.RemoveListener("LastStation", LastStation);
	}

	private void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.tag == "Door")
		{
			// Entering: the collider is turned off so this crossing registers once, and the
			// passenger moves from the station list to the interior and train lists.
			if ((state == PassangerState.goSitDown || state == PassangerState.goTamburInside) && !isInsideTrain)
			{
				thisColsider.enabled = false;
				isInsideTrain = true;
				currentStation.passangerActive.Remove(this);
				currentInterior.passangers.Add(this);
				TrainController.Instance.activePassangers.Add(this);
				TrainController.Instance.passagersInTrain = 1;
				// Parenting to the interior makes the passenger move with the wagon.
				transform.SetParent(currentInterior.transform);
			}
			// Exiting: the bookkeeping is reversed and the passenger is parented to the platform.
			if ((state == PassangerState.goTamburOutside || state == PassangerState.goRandomStation) && isInsideTrain)
			{
				thisColsider.enabled = false;
				isInsideTrain = false;
				currentInterior.passangers.Remove(this);
				TrainController.Instance.passagersInTrain = -1;
				transform.SetParent(currentStation.transform);
				// Counted only at its own arrival stop and not at the last station, which
				// LastStation scores instead.
				if (TrainController.Instance.currentTargetStationIndex < TrainController.Instance.stationParts.Count - 1 && TrainController.Instance.currentTargetStationIndex == arrivalStantionID)
				{
					ScoreController.Instance.transportedPassangers++;
					if (GameController.Instance.debug)
					{
						greenMarker.SetActive(true);
					}
				}
			}
		}
	}
}
