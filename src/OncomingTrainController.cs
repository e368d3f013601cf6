/*
 * Drives a second train backward along the track that TrainController builds. Start caches each
 * wagon's Rigidbody and WagonController, then FixedUpdate waits until every wagon reports ready.
 * After that, once the way is ready, Travel runs each step. It advances a shared distance, at
 * about 27.8 per second by default (100 per hour divided by 3600, times 1000). It finds each
 * wagon's way part by walking from the last part toward the first. It then places the wagon by the
 * part's block type through MoveLine, MoveTurn or MovePoints. Those methods read the wagon index i
 * and the part state that Travel sets. Flare-covering cubes are hidden while this train's head is
 * within flaresSpace of TrainController's head.
 */
using UnityEngine;

/// <summary>
/// Конкурентный поезд
/// Все типы блоков
/// </summary>
public class OncomingTrainController : MonoBehaviour
{
    #region Variables

    /// <summary>
    /// Order matters: index 0 is treated as the head, used for the end-of-way check,
    /// currentWayPartIndex and the flare distance.
    /// </summary>
    [Header("Сюда помещаем все вагоны нашего поезда")]
    public GameObject[] wagons;

    /// <summary>
    /// RigidBody's няшных вагонов
    /// </summary>
    [HideInInspector]
    public Rigidbody[] wagonsRB;

    /// <summary>
    /// WagonController's няшных вагонов
    /// </summary>
    [HideInInspector]
    public WagonController[] wagonsWC;

    /// <summary>
    /// Путь, который проделали вагоны по рельсам
    /// устанавливается на каждом кадре
    /// </summary>
    public float travel;

    /// <summary>
    /// флажок готовности
    /// </summary>
    [HideInInspector]
    public bool wagonsReady;

    /// <summary>
    /// Показывает, что мы нашли отрезок пути, на котором сейчас находимся 
    /// </summary>
    bool weAreHere;

    /// <summary>
    /// Set by MovePoints when it finds the segment inside a points-type way part that holds the
    /// wagon.
    /// </summary>
    bool weAreHereLocal;

    /// <summary>
    /// Счетчик готовности вагонов
    /// </summary>
    int wagonsReadyCount;

    /// <summary>
    /// Счетчик частей пути
    /// </summary>
    int wayPartIndex;

    /// <summary>
    /// Way part index of the head wagon, refreshed on every Travel pass.
    /// </summary>
    [HideInInspector]
    public int currentWayPartIndex;

    /// <summary>
    /// Счетчик частей пути
    /// </summary>
    int wayPartIndexLocal;

    /// <summary>
    /// Нормализованный путь, который проделал вагон на конкретной части пути
    /// </summary>
    float lerpPosition;

    /// <summary>
    /// Fraction of the current segment inside a points-type way part, from 0 at its first point to
    /// 1 at the next.
    /// </summary>
    float lerpPositionLocal;

    /// <summary>
    /// Флажок окончания поезда
    /// </summary>
    [HideInInspector]
    public bool theEnd;

    /// <summary>
    /// Shared wagon index: Travel's loop sets it, and MoveLine, MoveTurn and MovePoints read it to
    /// choose which wagon to move.
    /// </summary>
    int i;

    int k;

    /// <summary>
    /// настоящая скорость, not app
    /// </summary>
    public float speed = 100f / 3600f * 1000f;

    int currentWayPartIndexFlag = -1;

    [Header("кубы, закрывающие блики")]
    public GameObject[] flaresCubesGO;

    /// <summary>
    /// Compared against the distance between the two heads: with 300, the cubes hide at 250 and
    /// show again at 350.
    /// </summary>
    [Header("расстояние, на котором будут видны блики")]
    public float flaresSpace = 300;

    #endregion

    #region MonoBehaviour

    /// <summary>
    /// Builds wagonsRB and wagonsWC as arrays parallel to wagons, so the same index refers to the
    /// same wagon in all three.
    /// </summary>
    void Start()
    {
        wagonsRB = new Rigidbody[wagons.Length];
        wagonsWC = new WagonController[wagons.Length];

        i = 0;
        while (i < wagons.Length)
        {
            // Moves each wagon under the GameController object, so moving or disabling this object
            // no longer carries the wagons with it.
            wagons[i].transform.parent = GameController.Instance.gameObject.transform;
            wagonsRB[i] = wagons[i].GetComponent<Rigidbody>();
            wagonsWC[i] = wagons[i].GetComponent<WagonController>();
            i++;
        }
    }

    void FixedUpdate()
    {
        // проверка готовности вагонов
        if (!wagonsReady)
        {
            // Recounted on every step until all wagons report ready; once wagonsReady is set,
            // nothing here clears it again.
            wagonsReadyCount = 0;
            i = 0;
            while (i < wagons.Length)
            {
                if (wagonsWC[i].wagonReady)
                    wagonsReadyCount++;
                i++;
            }
            if (wagonsReadyCount >= wagons.Length)
                wagonsReady = true;
        }
        else
        {
            // Movement also waits for TrainController to finish building its way data, because
            // Travel indexes its way parts and lengths.
            if (TrainController.Instance.wayReady)
            {
                if (!theEnd)
                {
                    Travel();

                    // сканируем дистанцию
                    if (flaresCubesGO.Length > 0)
                    {
                        if ((wagonsRB[0].position - TrainController.Instance.wagonsRB[0].position).magnitude < flaresSpace)
                        {
                            // Only the first cube's state is checked for the whole set, so all
                            // cubes switch together once each time the threshold is crossed.
                            if (flaresCubesGO[0].activeSelf)
                            {
                                for (k = 0; k < flaresCubesGO.Length; k++)
                                    flaresCubesGO[k].SetActive(false);
                            }
                        }
                        else
                        {
                            if (!flaresCubesGO[0].activeSelf)
                            {
                                for (k = 0; k < flaresCubesGO.Length; k++)
                                    flaresCubesGO[k].SetActive(true);
                            }
                        }
                    }
                }
            }
        }
    }

    #endregion

    #region Methods - Movements

    void MoveLine()
    {
        // Places the wagon on the straight between the part's backward first and last points and
        // faces it from first to last, with the part's up.
        wagonsRB[i].MovePosition(Vector3.Lerp(TrainController.Instance.wayPartsWP[wayPartIndex].firstPointBackward.position, TrainController.Instance.wayPartsWP[wayPartIndex].lastPointBackward.position, lerpPosition));
        wagonsRB[i].MoveRotation(Quaternion.LookRotation(TrainController.Instance.wayPartsWP[wayPartIndex].lastPointBackward.position - TrainController.Instance.wayPartsWP[wayPartIndex].firstPointBackward.position, TrainController.Instance.wayParts[wayPartIndex].transform.up));
    }

    void MoveTurn()
    {
        // The offsets from the centre to both end points are slerped, which sweeps the wagon along
        // an arc around the centre and blends the two radii.
        wagonsRB[i].MovePosition(TrainController.Instance.wayPartsWP[wayPartIndex].center.position +
                                 Vector3.Slerp(TrainController.Instance.wayPartsWP[wayPartIndex].firstPointBackward.position - TrainController.Instance.wayPartsWP[wayPartIndex].center.position,
                                               TrainController.Instance.wayPartsWP[wayPartIndex].lastPointBackward.position - TrainController.Instance.wayPartsWP[wayPartIndex].center.position,
                                               lerpPosition));
        // The inner cross product is the arc's axis; crossing it with the direction from the wagon
        // to the centre gives the tangent, so the wagon faces along the curve.
        wagonsRB[i].MoveRotation(Quaternion.LookRotation(Vector3.Cross(Vector3.Cross(TrainController.Instance.wayPartsWP[wayPartIndex].lastPointBackward.position - TrainController.Instance.wayPartsWP[wayPartIndex].center.position, TrainController.Instance.wayPartsWP[wayPartIndex].firstPointBackward.position - TrainController.Instance.wayPartsWP[wayPartIndex].center.position), 
                                                                                     TrainController.Instance.wayPartsWP[wayPartIndex].center.position - wagonsRB[i].position), 
                                                         TrainController.Instance.wayParts[wayPartIndex].transform.up));
    }

    void MovePoints()
    {
        // Walks this part's segments, subtracting each length from wayToPointCutThis until the
        // remainder fits. This leaves the remainder local to the found segment. It reads point
        // wayPartIndexLocal + 1, so the points array has one more entry than the vectors array.
        weAreHereLocal = false;
        wayPartIndexLocal = 0;
        do
        {
            if (wagonsWC[i].wayToPointCutThis > TrainController.Instance.wayPartsWP[wayPartIndex].wayPartVectorsBackward[wayPartIndexLocal].magnitude)
            {
                wagonsWC[i].wayToPointCutThis -= TrainController.Instance.wayPartsWP[wayPartIndex].wayPartVectorsBackward[wayPartIndexLocal].magnitude;
                wayPartIndexLocal++;
            }
            else
                weAreHereLocal = true;
        } while (!weAreHereLocal && (wayPartIndexLocal < TrainController.Instance.wayPartsWP[wayPartIndex].wayPartVectorsBackward.Length));
        // Example: a remainder of 3 on a segment 12 long gives 0.25 of the way to the next point.
        lerpPositionLocal = (wagonsWC[i].wayToPointCutThis) / TrainController.Instance.wayPartsWP[wayPartIndex].wayPartVectorsBackward[wayPartIndexLocal].magnitude;
        wagonsRB[i].MovePosition(Vector3.Lerp(TrainController.Instance.wayPartsWP[wayPartIndex].wayPartPointsBackward[wayPartIndexLocal].position,
                                              TrainController.Instance.wayPartsWP[wayPartIndex].wayPartPointsBackward[wayPartIndexLocal + 1].position,
                                              lerpPositionLocal));
        // The two negations cancel, so the roll is customRollAngle times masterRoll sampled at the
        // whole-part fraction lerpPosition, applied around the wagon's forward axis to the part's
        // up.
        wagonsRB[i].MoveRotation(Quaternion.LookRotation(Vector3.Slerp(TrainController.Instance.wayPartsWP[wayPartIndex].wayPartPointsBackward[wayPartIndexLocal].forward,
                                                                       TrainController.Instance.wayPartsWP[wayPartIndex].wayPartPointsBackward[wayPartIndexLocal + 1].forward,
                                                                       lerpPositionLocal), 
                                                         Quaternion.AngleAxis(-TrainController.Instance.wayPartsWP[wayPartIndex].customRollAngle * -TrainController.Instance.wayPartsWP[wayPartIndex].masterRoll.Evaluate(lerpPosition), 
                                                                              wagons[i].transform.forward) * TrainController.Instance.wayParts[wayPartIndex].transform.up));
    }

    #endregion

    #region Methods

    /// <summary>
    /// Процедура проезда
    /// </summary>
    void Travel()
    {
        // приращение пути
        if (wagonsReady && (!theEnd) && (TrainController.Instance.currentTargetStationIndex > 0))
            travel += speed * Time.deltaTime;

        // ожидание конца пути
        if (travel + wagonsWC[0].head > TrainController.Instance.wayLength[TrainController.Instance.wayLength.Count - 1] && !theEnd)
        {
            // Clamps the head to the end of the way, i.e. the last wayLength entry minus the head
            // offset, and stops all further movement with theEnd.
            travel = TrainController.Instance.wayLength[TrainController.Instance.wayLength.Count - 1] - wagonsWC[0].head;
            theEnd = true;
        }

        // вагоны выехали и путь есть
        if ((wagonsReady) && (!theEnd))
        {
            // цикл по всем вагонам
            i = 0;
            while (i < wagons.Length)
            {
                // вагон выехал
                if (wagonsWC[i].wagonOffset + wagonsWC[i].platformOffset < travel)
                {
                    // A wagon starts to move only once travel passes its own wagon and platform
                    // offsets, so wagons set off one after another; until then its remaining
                    // distance is not reset from travel.
                    wagonsWC[i].wayToPointCutThis = travel - (wagonsWC[i].wagonOffset + wagonsWC[i].platformOffset);
                }

                // ищем отрезок пути NoSHIT!!
                weAreHere = false;
                // Searches from the last way part down toward index 0, subtracting each part's
                // backward length, so this train runs the track in reverse.
                wayPartIndex = TrainController.Instance.wayParts.Length - 1;
                do
                {
                    if (wagonsWC[i].wayToPointCutThis > TrainController.Instance.wayPartsWP[wayPartIndex].wayPartLengthBackward)
                    {
                        wagonsWC[i].wayToPointCutThis -= TrainController.Instance.wayPartsWP[wayPartIndex].wayPartLengthBackward;
                        wayPartIndex--;
                    }
                    else
                        weAreHere = true;
                } while (!weAreHere && (wayPartIndex >= 0));
                // Recorded for the head wagon only.
                if (i == 0)
                    currentWayPartIndex = wayPartIndex;

                // отрезок найден и вагон записан - движ
                if (wayPartIndex < TrainController.Instance.wayParts.Length)
                {
                    // вычисляем относительный путь вагона на отрезке пути
                    lerpPosition = (wagonsWC[i].wayToPointCutThis) / TrainController.Instance.wayPartsWP[wayPartIndex].wayPartLengthBackward;

                    // выставляем нужные состояния закручивания поезда
                    switch (TrainController.Instance.wayPartsWP[wayPartIndex].blockType)
                    {
                        // Линия
                        case 0:
                            MoveLine();
                            break;

                        // Поворот
                        case 1:
                            // Case 1 and case 2 share the same arc placement.
                            MoveTurn();
                            break;

                        // PointTurn
                        case 2:
                            MoveTurn();
                            break;

                        // Укороченные и удлиненные пути
                        // Точки
                        case 3:
                            // Case 3 follows the part's own point list instead of a straight line
                            // or an arc.
                            MovePoints();
                            break;
                    }
                }

                i++;
            }
        }
    }

    #endregion
}
