/*
 * Rotates the handle object to match the GlobalValues slider. Start sets the initial pose and
 * subscribes to slider changes, and each change recomputes the pitch and eases the optional brake
 * piece toward one of two poses.
 */
using UnityEngine;

public class HandspikeControll : MonoBehaviour
{
    public static HandspikeControll Instance;

    public float minAngle = -40;
    public float maxAngle = -90;

    public float angleY = -90;
    float angle;
    public Quaternion endPosition;

    internal GameObject _handspike;
    public GameObject _handspikeBrake;

    // Use this for initialization
    void Start()
    {
        _handspike = this.gameObject;
        // Pitch is the slider value times maxAngle plus minAngle: with the defaults, value 0 gives
        // -40 and value 1 gives -130.
        _handspike.transform.localRotation = Quaternion.Euler(GlobalValues.Instance.slider.value * (maxAngle) + minAngle, angleY, gameObject.transform.localRotation.z);
        GlobalValues.Instance.slider.onValueChanged.AddListener((float x) =>
        {
            TurnHandspike();
        }
        );
    }

    private void Awake()
    {
        Instance = this;
    }

    public void TurnHandspike()
    {
        if (_handspike != null)
        {
            _handspike.transform.localRotation = Quaternion.Euler(GlobalValues.Instance.slider.value * (maxAngle) + minAngle, angleY, gameObject.transform.localRotation.z);
            if (_handspikeBrake)
            {
                if (GlobalValues.Instance.slider.value != 0)
                {
                    // Lerp at 0.5 moves the brake only halfway per slider change, so it reaches
                    // its pose over several changes.
                    _handspikeBrake.transform.localRotation = Quaternion.Lerp(_handspikeBrake.transform.localRotation, Quaternion.Euler(-90, 0, 0), 0.5f);
                }
                else
                    _handspikeBrake.transform.localRotation = Quaternion.Lerp(_handspikeBrake.transform.localRotation, Quaternion.Euler(-90, -90, 0), 0.5f);
            }

        }
    }


}
