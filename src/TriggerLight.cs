using UnityEngine;

/// <summary>
/// Holds no code; adding this component has no effect.
/// </summary>
public class TriggerLight : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
