/*
 * Each frame, colors the text with enColor while the button is interactable and with disColor
 * otherwise, assigning only when the color differs.
 */
using UnityEngine;
using UnityEngine.UI;
public class TextColotr : MonoBehaviour {

    public Button targetImg;
    public Text targetText;
    public Color disColor;
    public Color enColor;

    void Update()
    {
        if(targetImg.interactable)
        {
            if(targetText.color != enColor)
            targetText.color = enColor;
        }
        else 
        {
            if(targetText.color != disColor)
            targetText.color = disColor;
        }
    }
}
