/*
 * Sets the alpha of every Image and Text under this object to one of two levels when the "AlphaUP"
 * and "AlphaDown" events arrive, and listens for them only while enabled. The child lists are
 * gathered once in Start, so children added later keep their alpha.
 */
using UnityEngine.UI;
using UnityEngine;

public class AlphaParent : MonoBehaviour {
    
    Image[] images;
    Text[] textes;
    public float minAlpha = 80f;
    public float maxAlpha = 255f;
    float alpha = 255f;
	void Start () {
        images = GetComponentsInChildren<Image>();
        textes = GetComponentsInChildren<Text>();
	}
    private void OnEnable()
    {
        EventAgregator.AddListener("AlphaUP", AlphaUp);
        EventAgregator.AddListener("AlphaDown", AlphaDown);
    }

    public void AlphaUp()
    {
        // alpha starts at maxAlpha, so AlphaUp does nothing until AlphaDown has run, and repeated
        // events skip the colour rewrite.
        if (alpha != maxAlpha)
        {
            alpha = maxAlpha;
            foreach (Image image in images)
                image.color = new Color(image.color.r, image.color.g, image.color.b, alpha / 255);
            foreach (Text text in textes)
                text.color = new Color(text.color.r, text.color.g, text.color.b, alpha / 255);
        }
    }
    public void AlphaDown()
    {
        if (alpha != minAlpha)
        {

            alpha = minAlpha;
            foreach (Image image in images)
                image.color = new Color(image.color.r, image.color.g, image.color.b, alpha / 255);
            foreach (Text text in textes)
                text.color = new Color(text.color.r, text.color.g, text.color.b, alpha / 255);
        }
    }

    private void OnDisable()
    {
        EventAgregator.RemoveListener("AlphaUP", AlphaUp);
        EventAgregator.RemoveListener("AlphaDown", AlphaDown);
    }
}
