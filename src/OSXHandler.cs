/*
 * Keeps one persistent object in macOS players only, drawing the label OS X Build in fully
 * transparent black each frame through OnGUI. On other platforms, and for any duplicate, the
 * object destroys itself on wake.
 */
using UnityEngine;

public class OSXHandler : MonoBehaviour
{

    public static OSXHandler Instance;

    private GUIStyle style;

    private string text = "OS X Build";
    private Rect rect = new Rect(0,0,100,100);
    private Color color = new Color(0, 0, 0, 0);

    void Awake()
    {
        if (Application.platform != RuntimePlatform.OSXPlayer)
        {
            Destroy(gameObject);
            return;
        }

        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
            transform.parent = null;

            style = new GUIStyle();
            style.normal.textColor = color;
        }
        else
        {
            Destroy(gameObject);
        }
    }
    void OnGUI()
    {
        GUI.Label(rect, text, style);
    }
}
