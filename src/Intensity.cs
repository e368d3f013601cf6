/*
 * Each frame, dims a light and switches a lens flare on or off by distance from the train pivot
 * found in Start.
 */
using UnityEngine;

public class Intensity : MonoBehaviour {
    public Light light;
    public LensFlare flare;
    public Transform player;
	public float Dis;
	// Use this for initialization
	void Start () {
        player = RouteController.Instance.PivotTrain;
	}
	
	// Update is called once per frame
	void Update () {
        Vector3 DistFlare = player.position-transform.position;
        Dis = DistFlare.magnitude;
        // Capping at 50 keeps intensity from going below zero.
        if (Dis > 50)
            Dis = 50;
        // Linear falloff from 4 at distance 0; for example, 25 units gives 2.
        light.intensity = 4 - (Dis/50) * 4;
        // Uses the uncapped distance, so the flare stays on out to 200 units with brightness equal
        // to that distance.
        if (DistFlare.magnitude > 200)
        {
            flare.brightness = 0;
            flare.enabled = false;
        }
            
        else
        {
            flare.brightness = DistFlare.magnitude;
            flare.enabled = true;
        }
	}
}
