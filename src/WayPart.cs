/*
 * Describes one block of track with a forward and a backward path, and spawns the passengers
 * waiting on it at stations. On the FixedUpdate after switchOn is set, it measures both paths
 * according to blockType: a straight segment, a horizontal or vertical arc through three points,
 * or a polyline through a point list. It then measures the platform stop lengths, sets
 * wayPartReady and disables itself, so the measurement runs once. In Awake, arrow blocks choose at
 * random between straight and point-based, before any measurement. InstatiatePass fills the block
 * with passengers, placed by GetRandomPointOnStation.
 */
using System.Collections.Generic;
using UnityEngine;

public class WayPart : MonoBehaviour {

  [Header("тип блока:")]
  [Header("0 - прямая, 1 - гориз.дуга,")]
  [Header("2 - вертик.дуга, 3 - по точкам")]
  // тип пути:
  // 0 - прямая,
  // 1 - дуга,
  // 2 - дуга, вертикальная плоскость,
  // 3 - по точкам,
  [Header("4 - стрелка")]
  public int blockType;


  public enum blockTypes {
    // прямая
    straight,
    // станция
    station,
    // поворот
    turn,
    // стрелка
    arrow
  };

  /// <summary>
  /// Only the arrow value is checked, in Awake; blockType, not this enum, decides how the block is
  /// measured.
  /// </summary>
  public blockTypes _blockTypeEnum;


  internal int idStation;
  /// <summary>
  /// Set by the first InstatiatePass, so later calls spawn nothing.
  /// </summary>
  internal bool isSpawn;
  [Header("******* ПРЯМОЙ ПУТЬ ****************************************************************")]
  [Header("начальная точка")]
  public Transform firstPointForward;
  [Header("средняя точка")]
  public Transform middlePointForward;
  [Header("последняя точка")]
  public Transform lastPointForward;
  [Header("точки пути (если тип блока - \"по точкам\")")]
  public Transform[] wayPartPointsForward;
  /// <summary>
  /// For point-based blocks, element i is the local offset from point i to point i+1, so this holds
  /// one entry fewer than the point list.
  /// </summary>
  [HideInInspector]
  public Vector3[] wayPartVectorsForward;
  [Header("для станции - начало перрона")]
  public Transform stopPointForward;



  [Header("******* ОБРАТНЫЙ ПУТЬ **************************************************************")]
  [Header("начальная точка обратного пути")]
  public Transform firstPointBackward;
  [Header("средняя точка обратного пути")]
  public Transform middlePointBackward;
  [Header("последняя точка обратного пути")]
  public Transform lastPointBackward;
  [Header("точки обратного пути (если тип блока - \"по точкам\")")]
  public Transform[] wayPartPointsBackward;
  [HideInInspector]
  public Vector3[] wayPartVectorsBackward;
  [Header("для станции - начало перрона обратного пути")]
  public Transform stopPointBackward;



  [Header("************************************************************************************")]
  [Header("графическая модель")]
  public GameObject model;

  [HideInInspector]
  public float wayPartLengthForward;
  [HideInInspector]
  public float wayPartLengthBackward ;

  // длина блока для станции:
  [HideInInspector]
  public float wayStopLengthForward;
  [HideInInspector]
  public float wayStopLengthBackward;

  [HideInInspector]
  public bool switchOn;
  /// <summary>
  /// ux and uy hold the arc centre, and ax through cy the three arc points, in the plane of the
  /// arc; both arc branches reuse them.
  /// </summary>
  [HideInInspector]
  private float ux;
  [HideInInspector]
  private float uy;
  [Header("точка для центра дуги")]
  public Transform center;
  [HideInInspector]
  private float ax;
  [HideInInspector]
  private float ay;
  [HideInInspector]
  private float bx;
  [HideInInspector]
  private float by;
  [HideInInspector]
  private float cx;
  [HideInInspector]
  private float cy;
  private int i;
  /// <summary>
  /// Becomes true after the single FixedUpdate pass that measures the block.
  /// </summary>
  [HideInInspector]
  public bool wayPartReady;


  public AnimationCurve roll;

  [Header("кривая крена вагона на поворотах \"по точкам\"")]
  [Header("отрицательно - крен влево, положительно - крен вправо,")]
  [Header("время от 0 до 1")]
  public AnimationCurve customRoll;
  [Header("при этом максимальный наш наклон в градусах:")]
  public float customRollAngle;



  /// <summary>
  /// For point-based blocks, FixedUpdate replaces this with customRoll.
  /// </summary>
  public AnimationCurve masterRoll;

  // публичные переменные, получающие значения в инспекторе
  // минимальная \"максимальная скорость\" блока
  [Header("минимальная \"максимальная скорость\" (м/с)")]
  public float maxVelocityMin = 111.0f;

  // максимальная \"максимальная скорость\" блока
  [Header("максимальная \"максимальная скорость\" (м/с)")]
  public float maxVelocityMax = 111.0f;

  [Header("Коллайдеры внутри которого происходит спавн пассажиров")]
  public Collider[] spawnPassageres;


  [Header("Список всех камер на текущей станции")]
  public GameObject[] stationCameras;

  [Header("Тестовый гизмо для визуализации точек")]
  public GameObject testGyzmo;
  [Header("Тестовый гизмо для визуализации векторов")]
  public GameObject testArrow;

  /// <summary>
  /// -1 marks the passenger limit as not yet computed.
  /// </summary>
  int maxPas = -1;

  internal int maxPassangers
  {
    get
    {
      // Computed on first read and cached. Density 0 gives 15, or the debug count in debug mode; 1
      // gives 30; 2 gives 50. Any other stored value leaves maxPas at -1, so the getter returns -1
      // and retries on the next read.
      if (maxPas == -1)
      {
        int density = PlayerPrefsHelper.GetInt("Density");

        if (density == 0)
        {
          if (!GameController.Instance.debug)
          {
            maxPas = 15;
          }
          else
          {
            maxPas = GameController.Instance.debugPassangersCount;
          }
        }
        if (density == 1)
          maxPas = 30;
        if (density == 2)
          maxPas = 50;
      }
        return maxPas;
    }
  }

  internal List<PassangerController> passagerList = new List<PassangerController>();
  internal List<PassangerController> passangerActive = new List<PassangerController>();

  void Awake () 
  {
    // при начале игры пробуем автоматом запустить все блоки пути:
      switchOn = false;

      wayPartReady = false;

      // зануляем длину блока пути
      wayPartLengthForward = 0;

    if (_blockTypeEnum == blockTypes.arrow)
    {
      // Int Random.Range excludes its upper bound, so this is an even choice between 0 and 1.
      if (UnityEngine.Random.Range(0,2) == 0)
      {
        turnArrow = false;
        blockType = 0;
        // The straight variant is measured as type 0, and its lower speed limit is raised to the
        // upper one.
        maxVelocityMin = maxVelocityMax;
      }
      else
      {
        turnArrow = true;
        blockType = 3;
        // The turn variant is measured as a point list, and its forward end point becomes the last
        // entry of that list.
        lastPointForward = wayPartPointsForward[wayPartPointsForward.Length - 1];
      }

    }


  }



  public bool turnArrow;
  // алгоритм расчет сдвигов по иксу и игреку путевых блоков
  void FixedUpdate() {

    // Runs only on the fixed step after switchOn is set; the block clears the flag and disables
    // itself at the end.
    if(switchOn){
      // вычисляем длину блока
      switch (blockType) {
        // (1) прямая
        case 0:
          // вычисляем длину прямой
          wayPartLengthForward = (lastPointForward.position - firstPointForward.position).magnitude;
          // The straight length is the world distance between the end points; middle points are
          // not used.
          wayPartLengthBackward = (lastPointBackward.position - firstPointBackward.position).magnitude;          
          break;

        // для блоков пути типа "дуга"
        case 1:
          // присваиваем вспомогательным переменным местные координаты точек пути
          ax = firstPointForward.localPosition.x;
          // Horizontal arcs use local X and Z as the two plane coordinates, so height is ignored.
          ay = firstPointForward.localPosition.z;
          bx = middlePointForward.localPosition.x;
          by = middlePointForward.localPosition.z;
          cx = lastPointForward.localPosition.x;
          cy = lastPointForward.localPosition.z;
          // ищем точку для центра дуги
          ux = ((ax * ax + ay * ay)*(by - cy) + (bx * bx + by * by)*(cy - ay) + (cx * cx + cy * cy)*(ay - by))
          / (2 * (ax * (by - cy) + bx * (cy - ay) + cx * (ay - by)));
          uy = ((ax * ax + ay * ay)*(cx - bx) + (bx * bx + by * by)*(ax - cx) + (cx * cx + cy * cy)*(bx - ax))
          / (2 * (ax * (by - cy) + bx * (cy - ay) + cx * (ay - by)));
          // ux and uy are the circumcentre of the three points. The shared denominator is twice
          // the signed triangle area, so the points must not be collinear. Example: (0,10), (10,0)
          // and (0,-10) give a denominator of -400 and both numerators 0, so the centre is (0,0).
          center.localPosition = new Vector3(ux, 0, uy);
          // находим длину пути по дуге
          wayPartLengthForward = Mathf.PI * (firstPointForward.localPosition - center.localPosition).magnitude * Vector3.Angle((firstPointForward.localPosition - center.localPosition), (lastPointForward.localPosition - center.localPosition)) / 180;
          // Arc length is π·r·θ/180, with θ in degrees from Vector3.Angle, which never exceeds
          // 180, so an arc can cover at most a half circle. In the example, r is 10 and θ is 180,
          // giving 31.4. The backward path reuses the centre found from the forward points.
          wayPartLengthBackward = Mathf.PI * (firstPointBackward.localPosition - center.localPosition).magnitude * Vector3.Angle((firstPointBackward.localPosition - center.localPosition), (lastPointBackward.localPosition - center.localPosition)) / 180;
          break;

        // третий тип блока пути - дуга в вертикальной плоскости
        case 2:
          // присваиваем переменным значения вспомогательных точек пути
          ax = firstPointForward.localPosition.z;
          // Vertical arcs use local Z as the first coordinate and Y as the second.
          ay = firstPointForward.localPosition.y;
          bx = middlePointForward.localPosition.z;
          by = middlePointForward.localPosition.y;
          cx = lastPointForward.localPosition.z;
          cy = lastPointForward.localPosition.y;
          ux = ((ax * ax + ay * ay)*(by - cy) + (bx * bx + by * by)*(cy - ay) + (cx * cx + cy * cy)*(ay - by))
          / (2 * (ax * (by - cy) + bx * (cy - ay) + cx * (ay - by)));
          uy = ((ax * ax + ay * ay)*(cx - bx) + (bx * bx + by * by)*(ax - cx) + (cx * cx + cy * cy)*(bx - ax))
          / (2 * (ax * (by - cy) + bx * (cy - ay) + cx * (ay - by)));
          // The centre is written back with the coordinates swapped, so the arc lies in the
          // block's local Y–Z plane.
          center.localPosition = new Vector3(0, uy, ux);
          // определяем длину пути
          wayPartLengthForward = Mathf.PI * (firstPointForward.localPosition - center.localPosition).magnitude * Vector3.Angle((firstPointForward.localPosition - center.localPosition), (lastPointForward.localPosition - center.localPosition)) / 180;
          wayPartLengthBackward = Mathf.PI * (firstPointBackward.localPosition - center.localPosition).magnitude * Vector3.Angle((firstPointBackward.localPosition - center.localPosition), (lastPointBackward.localPosition - center.localPosition)) / 180;

          break;

        // 3) блоки по точкам


        case 3:
          // Each vector array holds one entry fewer than its points, so each list needs at least
          // one point.
          wayPartVectorsForward = new Vector3[wayPartPointsForward.Length - 1];
          wayPartVectorsBackward = new Vector3[wayPartPointsBackward.Length - 1];
          // вычисляем длину пути
          for (i = 0; i < wayPartVectorsForward.Length; i++)
          {
            wayPartVectorsForward[i] = wayPartPointsForward[i + 1].localPosition - wayPartPointsForward[i].localPosition;
            wayPartLengthForward += wayPartVectorsForward[i].magnitude;
          }

          for (i = 0; i < wayPartVectorsBackward.Length; i++)
          {
            wayPartVectorsBackward[i] = wayPartPointsBackward[i + 1].localPosition - wayPartPointsBackward[i].localPosition;
            wayPartLengthBackward += wayPartVectorsBackward[i].magnitude;
          }

          // для всех точек находим новый вектор вверх
          for (i = 0; i < wayPartPointsForward.Length - 1; i++)
          {
            // Only interior points turn: i stops at Length-2 and 0 is skipped, so both end points
            // keep their rotation. Each interior point faces halfway between its incoming and
            // outgoing segments, with the block's up as up. For points A, B, C and D, B aims
            // between AB and BC, and C between BC and CD.
            if (i > 0 && i < (wayPartPointsForward.Length - 1))
            {
              // корректируем точки пути, ориентируя их по новым векторам вверх
              wayPartPointsForward[i].localRotation =
                Quaternion.Slerp(Quaternion.LookRotation(wayPartVectorsForward[i - 1], transform.up),
                Quaternion.LookRotation(wayPartVectorsForward[i], transform.up), .5f);

            }
          }

          for (i = 0; i < wayPartPointsBackward.Length - 1; i++)
          {
            if (i > 0 && i < (wayPartPointsBackward.Length - 1))
            {
              // корректируем точки пути, ориентируя их по новым векторам вверх
              wayPartPointsBackward[i].localRotation =
                Quaternion.Slerp(Quaternion.LookRotation(wayPartVectorsBackward[i - 1], transform.up),
                Quaternion.LookRotation(wayPartVectorsBackward[i], transform.up), .5f);

            }
          }

          // Point-based blocks take their roll curve from customRoll.
          masterRoll = customRoll;
          break;
      }

      // длина стоп блока

      if (stopPointForward)
      {
        // The stop length is a straight world distance from the path start to the platform start;
        // a block without a stop point gets zero.
        wayStopLengthForward = (stopPointForward.position - firstPointForward.position).magnitude;
      }
      else
      {
        wayStopLengthForward = 0;
      }

        if (stopPointBackward)
      {
        wayStopLengthBackward = (stopPointBackward.position - firstPointBackward.position).magnitude;
      }
      else
      {
        wayStopLengthBackward = 0;
      }

      // Clearing switchOn and disabling the component stop the measurement from repeating, and
      // wayPartReady shows that the lengths are now set.
      switchOn = false;
      wayPartReady = true;
      gameObject.GetComponent<WayPart>().enabled = false;
    }
  }

  internal void InstatiatePass(int idSt)
  {
    if (!isSpawn)
    {
      for (int i = 0; i < maxPassangers; i++)
      {
        // Tops the list up to maxPassangers, so passengers already in it count toward the limit; a
        // limit of -1 runs no iterations.
        if (passagerList.Count < maxPassangers)
        {
          int rndPass = UnityEngine.Random.Range(0, GlobalValues.Instance._prefabsPassageres.Count);
          GameObject passengerObject = Instantiate(GlobalValues.Instance._prefabsPassageres[rndPass]);
         
          passagerList.Add(passengerObject.GetComponent<PassangerController>());
        }

      }

      // The first zayatcCount passengers in list order get isZayatc, and none do during the
      // tutorial.
      int count = GameController.Instance.zayatcCount;

      foreach (PassangerController pass in passagerList)
      {
        pass.transform.position = GetRandomPointOnStation();

        // Random yaw, with pitch and roll copied from the block so passengers share its tilt.
        pass.transform.rotation = Quaternion.Euler(transform.eulerAngles.x, Random.Range(0f, 360f), transform.eulerAngles.z);

        pass.gameObject.transform.SetParent(gameObject.transform);
        pass.state = PassangerController.PassangerState.idle;
        pass.departureStantionID = idSt;
        pass.state = PassangerController.PassangerState.idle;
        pass.currentStation = this;


        pass.gameObject.SetActive(true);

        passangerActive.Add(pass);

        if (count > 0 && !GameController.Instance.tutorial)
        {
          pass.isZayatc = true;
          count--;
        }
        else
          pass.isZayatc = false;
        // allCountPassagers is a shared counter that goes up once for each passenger placed on any
        // block.
        GlobalValues.Instance.allCountPassagers++;
      }
      isSpawn = true;
    }
  }

  // функция возвращения координат спавна пассажиров
  public Vector3 GetRandomPointOnStation()
  {


    // Picks one spawn collider at random, so the array must not be empty. The BoxCollider is
    // fetched from the chosen entry's object.
    int idComponentRnd = Random.Range(0, spawnPassageres.Length);
    Collider _collider = spawnPassageres[idComponentRnd].GetComponent<BoxCollider>();
    // сначала добудем случайное место где спавнить
    Vector3 spawnedPosition = Utils.GetRandomPositionInsideCollider(_collider);
    // присваиваем случайной высоте, высоту, над полом на котором спавнят людей
    spawnedPosition.y = spawnPassageres[idComponentRnd].gameObject.transform.position.y;
    return spawnedPosition;

  }



}
