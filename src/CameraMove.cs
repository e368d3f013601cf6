/*
 * Moves the camera between Points by retargeting the TweenTransform on the same object: Start aims
 * it from point 0 to point 1, and each ChangePoints call tweens onward from the current point.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraMove : MonoBehaviour
{

    public GameObject[] Points;

    private TweenTransform _Tween;
    public Image bloom;

    private int numPoint;

    bool prov;



    // Use this for initialization
    void Start()
    {
        _Tween = this.gameObject.GetComponent<TweenTransform>();
        _Tween.From = Points[0].gameObject.transform;
        _Tween.To = Points[1].gameObject.transform;
        numPoint++;
    }

    public void ChangePoints()
    {
        _Tween.From = Points[numPoint].gameObject.transform;

        if (numPoint < Points.Length - 1)
        {
            numPoint++;
            _Tween.To = Points[numPoint].gameObject.transform;
        }
        else
            numPoint = 0;
        _Tween.To = Points[numPoint].gameObject.transform;
        _Tween.enabled = true;
        _Tween.PlayForwrd();

    }

    public void TweenReverse()
    {
    }
}
