/*
 * Copies the sprite's width-to-height ratio onto the sibling AspectRatioFitter on wake, also in
 * the editor.
 */
using UnityEngine;
using UnityEngine.UI;
[ExecuteInEditMode]
public class AspectRatioHelper : MonoBehaviour {

    
    AspectRatioFitter fitter;
    Image img;
    void Awake () {
       Do();
	}

    void Do()
    {
        fitter = GetComponent<AspectRatioFitter>();
        img = GetComponent<Image>();
        if(img.sprite != null)
        {            
            // A 200 by 100 sprite rect gives 2; with no sprite the fitter keeps its ratio.
            float aspect = img.sprite.rect.width / img.sprite.rect.height;
            fitter.aspectRatio = aspect;
        }
    }
	
	
}
