/*
 * Holding F, U and N together sets a random rotation on every physics step. Releasing any of them
 * restores the rotation captured in Start.
 */
using System;
using UnityEngine;

public class JustKiddingCam : MonoBehaviour {

    Quaternion startRotation;
    bool on;

	// Use this for initialization
	void Start ()
    {
        on = false;
        startRotation = transform.rotation;
    }
	
	void FixedUpdate ()
    {
        if(Input.GetKey(KeyCode.F) && Input.GetKey(KeyCode.U) && Input.GetKey(KeyCode.N))
        {
            transform.rotation = UnityEngine.Random.rotation;
            on = true;
        }
        else
        {
            on = false;
        }

        if(!on)
        {
            transform.rotation = startRotation;
        }
	}
}
