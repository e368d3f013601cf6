/*
 * On start, tweens this object's local position to endMove's local position over one second.
 */
using UnityEngine;

public class MoveTween : MonoBehaviour
{
    private GameObject thisGO;
    public RectTransform endMove;
    // Use this for initialization
    void OnEnable()
    {
        thisGO = this.gameObject;
    }

    void Start()
    {
        LeanTween.moveLocal(thisGO, endMove.localPosition, 1);
    }
}
