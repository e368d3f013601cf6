using UnityEngine;

public class CameraManager : MonoBehaviour
{
    public static CameraManager instance;


    [Header("Текущая включенная камера")]

    public GameObject currentCamera; 

    /// <summary>
    /// Текущая камера положения метро на станции
    /// </summary>
    public WayPart currentStation;

    private int idCam;
    private bool stationCam = true;

    private void Awake()
    {
        //Singleton
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this);
        }
    }

    internal void StartGame()
    {
     
        if (TrainController.Instance != null)
        { 
            SwitchCamera(TrainController.Instance._cabineCamera);            
        }
        else
            InvokeRepeating("Check", 0.0f, 0.1f);
    }

    /// <summary>
    /// На случай если синглтон в TrainControler еще не проинициализировался
    /// </summary>
    void Check()
    {
        if (TrainController.Instance != null)
        {
            SwitchCamera(TrainController.Instance._cabineCamera);
            CancelInvoke("Check");
        }
           
    }

    /// <summary>
    /// Настройка камер при новой позиции состава на станции
    /// </summary>
    internal void SetStation()
    {
        idCam = 0;       
        stationCam = true;
        // Station cameras come from the station the train is targeting, so
        // currentTargetStationIndex must already point at it.
        currentStation = TrainController.Instance.stationParts[TrainController.Instance.currentTargetStationIndex].GetComponent<WayPart>();
        SwitchStationCameras();
    }

    /// <summary>
    /// Метод вызываемый в середине анимации
    /// </summary>
    public void SwitchStationCameras()
    {
        if (stationCam)
        {
           // A station with no cameras only flips the mode, so that call shows no camera.
           if (currentStation.stationCameras.Length > 0)
           {
                SwitchCamera(currentStation.stationCameras[idCam]);
                idCam++;
                if (idCam >= currentStation.stationCameras.Length)
                {
                    idCam = 0;
                    // Once the last station camera has been shown, the next call moves on to the
                    // carriage cameras.
                    stationCam = false;
                }
            }
            else 
                stationCam = false;
        }
        else
        {
            if (TrainController.Instance.carriageTrainCameras.Length > 0)
            {
                SwitchCamera(TrainController.Instance.carriageTrainCameras[idCam]);
                idCam++;
                if (idCam >= TrainController.Instance.carriageTrainCameras.Length)
                {
                    idCam = 0;
                    stationCam = true;
                }
            }
            else
                stationCam = true;
        }
    }

    /// <summary>
    /// Switches between the cab view and the outside view, and turns lens flares on only for the
    /// outside view.
    /// </summary>
    public void SwitchTrainCamera()
    {
        if (currentCamera == TrainController.Instance._cabineCamera)
        {
            //Если сейчас включена камера кабины поезда отключаем её и включенаем вид со стороны
            SwitchCamera(TrainController.Instance._trainCamera);
            TrainController.Instance.EnabledAllLensFlares(true);
        }
        else
        {
            //Если сейчас включен вид со стороны то отключаем его и включаем вид из кабины
            SwitchCamera(TrainController.Instance._cabineCamera);
            TrainController.Instance.EnabledAllLensFlares(false);
        }
    }

    /// <summary>
    /// Метод переключения текущей активной камеры
    /// </summary>
    /// <param name="cameraGO">Объект с камерой, которую надо подключить</param>
    private void SwitchCamera(GameObject cameraGO)
    {
        if (currentCamera != null)
            currentCamera.SetActive(false);

        // Turning it off and then on again makes its OnEnable run even when the same camera is
        // chosen twice.
        cameraGO.SetActive(false);
        currentCamera = cameraGO;
        currentCamera.SetActive(true);
    }

}
