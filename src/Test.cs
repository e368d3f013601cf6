/*
 * Moves a Rigidbody up and down between min and max to follow a UI slider, easing toward it with
 * separate rates for rising and falling.
 */
using UnityEngine;
using UnityEngine.UI;

public class Test : MonoBehaviour {
    public float min;
    public float max;
    public float speedUp;
    public float speedDn;
    private float hiShare;
    private float hig;
    public Slider slider;
    private Rigidbody thisRB;
    private void Awake() {
        thisRB = GetComponent<Rigidbody>();
        hiShare = 0;
        slider.value = 0f;
        hig = min;
    }
    void Start () {		
	}

    void FixedUpdate () {	
        if(slider.value > hiShare){
            // With a fixed step of 0.02 and speedUp 5, each step closes 10% of the remaining gap.
            hiShare = Mathf.Lerp(hiShare, slider.value, Time.deltaTime * speedUp);
        }else{
            hiShare = Mathf.Lerp(hiShare, slider.value, Time.deltaTime * speedDn);
        }
        // For example, min 1, max 5 and share 0.5 give height 3.
        hig = min +  hiShare * (max - min);
        thisRB.MovePosition(new Vector3(0, hig, 0));
	}
}
