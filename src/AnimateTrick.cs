/*
 * Starts a repeating call every timer seconds that steps count through the texture list's indices
 * and wraps it back to zero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AnimateTrick : MonoBehaviour {

    public List<Texture> texture = new List<Texture>();
    int count;
    public float timer;

	void Start () {
        count = 0;
        InvokeRepeating("Animate", 0, timer);
        
	}

    void Animate()
    {
        count++;
        if (count >= texture.Count)
        { count = 0; }

    }
}
