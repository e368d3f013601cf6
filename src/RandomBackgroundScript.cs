/*
 * At Start, picks one random sprite and assigns that same sprite to every listed image, so all
 * backgrounds match.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class RandomBackgroundScript : MonoBehaviour
{
    public Image[] backGroundsInCanvas;
    public Sprite[] backGroundsSpritesPrefabs;

    void Start()
    {
        int randomIndex = UnityEngine.Random.Range(0, backGroundsSpritesPrefabs.Length);

        for (int i = 0; i < backGroundsInCanvas.Length; i++)
        {
            backGroundsInCanvas[i].sprite = backGroundsSpritesPrefabs[randomIndex];
        }
    }
}
