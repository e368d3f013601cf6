/*
 * On start, when the screen is exactly 2436 by 1125 pixels, moves the rects in iphoneX: in a menu
 * only the y of the first three, otherwise the x of five entries and also the y of the fifth.
 */
using UnityEngine;

public class IphoneX : MonoBehaviour {

    public RectTransform[] iphoneX;
    public bool menu;

	// Use this for initialization
	void Start () {
        
        // Only this exact size matches; 1125 by 2436 leaves the layout untouched.
        if (Screen.width == 2436 && Screen.height == 1125)
        {
            // The menu branch needs at least three entries, the other at least five.
            if (menu)
            {
                iphoneX[0].anchoredPosition = new Vector2(iphoneX[0].anchoredPosition.x, 21);
                iphoneX[1].anchoredPosition = new Vector2(iphoneX[1].anchoredPosition.x, -35);
                iphoneX[2].anchoredPosition = new Vector2(iphoneX[2].anchoredPosition.x, 22.7f);
            }
            else
            { 
                iphoneX[0].anchoredPosition = new Vector2(123, iphoneX[0].anchoredPosition.y);

                iphoneX[1].anchoredPosition = new Vector2(111, iphoneX[1].anchoredPosition.y);
                iphoneX[2].anchoredPosition = new Vector2(111, iphoneX[2].anchoredPosition.y);
                iphoneX[3].anchoredPosition = new Vector2(116.8f, iphoneX[3].anchoredPosition.y);
                iphoneX[4].anchoredPosition = new Vector2(163.6f, -185);
            }
        }
	}
	
}
