/*
 * Works out each wagon's offsets along the train once. The head wagon, with no prevWagon, takes
 * its values from its own front coupler or platform point. Each following wagon waits in
 * FixedUpdate until the wagon ahead is ready, then builds on that wagon's results. When a wagon is
 * done, it disables itself, so FixedUpdate stops.
 */
using UnityEngine;

public class WagonController : MonoBehaviour
{
    [HideInInspector]
    public float  wagonOffset;
    [HideInInspector]
    public float  platformOffset;

    [Header("впередистоящий вагон (если нет, то это головной вагон)")]
    public Transform prevWagon;
    [Header("точка начала перрона (для головного вагона)")]
    public Transform platformPoint;
    [Header("передняя автосцепка")]
    public Transform frontLock;
    [Header("задняя автосцепка")]
    public Transform rearLock;

    [HideInInspector]
    public bool wagonReady;
	
	[HideInInspector]
    public float wayToPointCutThis;
	
	[HideInInspector]
	public float head;

    void Start()
    {
		// Cleared here, so wagons further back keep waiting until this wagon has initialized.
		wagonReady = false;

		wagonOffset = 0;
		platformOffset = 0;
    }

    void FixedUpdate()
    {
        if(!wagonReady){
            WagonInitialization();
        }
    }
    void WagonInitialization(){
        
        if(prevWagon != null){
            
            if(prevWagon.GetComponent<WagonController>().wagonReady){

                // Adds the gap between the couplers to the offset of the wagon ahead. For example,
                // 10 plus |-6| plus |6| gives 22.
                wagonOffset = prevWagon.gameObject.GetComponent<WagonController>().wagonOffset + Mathf.Abs(prevWagon.gameObject.GetComponent<WagonController>().rearLock.localPosition.z) + Mathf.Abs(frontLock.localPosition.z);

                // Platform offset and head are passed down the chain unchanged, so every wagon
                // holds the head wagon's values.
                platformOffset = prevWagon.gameObject.GetComponent<WagonController>().platformOffset;
				
				head = prevWagon.gameObject.GetComponent<WagonController>().head;
				
                wagonReady = true;

                GetComponent<WagonController>().enabled = false;
            }    
        }else{
            if(platformPoint != null){

                // The head wagon's wagonOffset stays 0, as set in Start.
                platformOffset = platformPoint.localPosition.z;

            }else{
                platformOffset = frontLock.localPosition.z;
            }            

			head = frontLock.localPosition.z;
            wagonReady = true;
            // The offset fields stay readable by the following wagons after this component is
            // disabled.
            GetComponent<WagonController>().enabled = false;
        }
    }
}
