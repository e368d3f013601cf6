using UnityEngine;

public class SoundExample : MonoBehaviour
{
    

    // Start is called before the first frame update
    void Start()
    {
        // Plays the sound registered under "s" at full volume once on start.
        SoundPlayer.Instance.Play("s", 1f);
    }

    // Update is called once per frame
    void Update()
    {
       
    }
}
