using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A tap-to-dismiss hint whose image is visible only while passangers is above 1.
/// </summary>
public class OneTapDestroyer : MonoBehaviour
{
    Image img;
    // Start is called before the first frame update
    void Start()
    {
        img = this.GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        // Requires ScoreController.Instance to exist on every frame.
        img.enabled = ScoreController.Instance.passangers > 1;
    }

    public void Destroy()
    {
        Destroy(this.gameObject);
    }
}
