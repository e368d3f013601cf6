/*
 * Spawns traffic as children of this object. On enable it fills the road ahead with cars spaced 20
 * to 90 units apart, then adds a car at the origin every 0.5 to 5 seconds. The children move
 * themselves through LocalMoveCar.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RandomStartCar : MonoBehaviour
{
    public GameObject car;
    private float l;
    /// <summary>
    /// 100 km/h converted to metres per second, about 27.8.
    /// </summary>
    public float startSpeed = 100f/3.6f;
    void OnEnable()
    {
        l = 0f;
        // The check runs before each gap is added, so the last car can land past 300. Example:
        // gaps 40, 85, 70, 60, 50 give 40, 125, 195, 255, 305.
        while (l < 300)
        {
            l += Random.Range(20f, 90f);
            Instantiate(car, transform.position + l * transform.forward, transform.rotation, transform);
        }
        
        StartCoroutine(SpawnCarCorutine());
    }

    IEnumerator SpawnCarCorutine()
    {
        // Scaled time, so spawning pauses while Time.timeScale is 0.
        yield return new WaitForSeconds(Random.Range(0.5f, 5f));
        Instantiate(car, transform.position, transform.rotation, transform);
        StartCoroutine(SpawnCarCorutine());
    }

    private void OnDisable()
    {
        StopCoroutine(SpawnCarCorutine());
    }
}
