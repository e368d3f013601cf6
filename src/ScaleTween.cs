/*
 * On start, tweens the object's scale to 1,1,1 over one second and logs when it finishes.
 */
using UnityEngine;

public class ScaleTween : MonoBehaviour
{

    private GameObject thisGO;
    private Vector3 one = new Vector3(1f, 1f, 1f);
	// Use this for initialization
	void OnEnable ()
    {
        thisGO = this.gameObject;
	}
	
	void Start () {
        LeanTween.scale(thisGO, one, 1).setOnComplete(endScale);
    }

    void endScale()
    {
        Debug.Log("EndScale");
    }
    
}
