/*
 * Spins the object by angle every 0.1 s while enabled, -30° on z per tick by default; OnDisable
 * cancels the repeat, and the IsInvoking check avoids scheduling it twice.
 */
using UnityEngine;

namespace LANVILIN
{
    public class LoadingCircleAnim : MonoBehaviour
    {

        [SerializeField]
        Vector3 angle = new Vector3(0, 0, -30);
        void OnEnable()
        {
            if (!IsInvoking("rotate"))
                InvokeRepeating("rotate", 0, 0.1f);
        }

        void OnDisable()
        {
            CancelInvoke("rotate");
        }

        void rotate()
        {
            transform.Rotate(angle);
        }
    }
}
