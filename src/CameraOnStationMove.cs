/*
 * Turns this object every frame so it faces target.
 */
using UnityEngine;

public class CameraOnStationMove : MonoBehaviour {

    public Transform target;

	void Start () {	
	}

	void Update () {
        transform.LookAt(target);
	}
}
