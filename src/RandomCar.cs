/*
 * On each enable, activates one randomly chosen car and deactivates the rest; disabling hides them
 * all. Because of ExecuteInEditMode this also changes scene objects in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RandomCar : MonoBehaviour
{
    public GameObject[] cars;

    private void OnEnable()
    {
        int r = Random.Range(0, cars.Length);
        for (int i = 0; i < cars.Length; i++)
        {
            if (i == r)
            {
                cars[i].SetActive(true);
            }
            else
            {
                cars[i].SetActive(false);
            }
        }
    }

    private void OnDisable()
    {
        for (int i = 0; i < cars.Length; i++)
        {
            cars[i].SetActive(false);
        }
    }
}
