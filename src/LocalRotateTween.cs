/*
 * Snaps the object to 175 degrees about Y, then tweens its local rotation to rotateVecLocNext over
 * one second, on start and on each RotateNext.
 */
using UnityEngine;

public class LocalRotateTween : MonoBehaviour {

    private GameObject thisGO;
    public Vector3 rotateVecLocNext;
	// Use this for initialization
	void OnEnable () {
        thisGO = this.gameObject;
	}

    void Start()
    {
        RotateNext();
    }

    internal void RotateNext()
    {
        LeanTween.cancel(thisGO);
        thisGO.transform.localRotation = Quaternion.Euler(0, 175, 0);
        LeanTween.rotateLocal(thisGO, rotateVecLocNext, 1);
    }
}
