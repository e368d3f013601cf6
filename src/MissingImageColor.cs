/*
 * On wake, tints a sibling Image that has no sprite with color.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissingImageColor : MonoBehaviour
{
    public Color color = Color.black;

    void Awake()
    {
        var img = GetComponent<Image>();
        
        if(img && !img.sprite) img.color = color;
    }
}
