/*
 * Shows a numbered fact under a heading and fades both texts in from clear over durationLerp. The
 * fact number is kept in prefs and advances on each wake, so successive runs show facts 1 to 6 in
 * turn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class SubwayFactsUI : MonoBehaviour
{
    public Text Main;
    public Text Fact;
    public float durationLerp;

    private Color finalFact;
    private Color finalMain;

    private int numFact;
    void Awake()
    {
        numFact = PlayerPrefs.GetInt("numFact",1);
        // Stored 6 shows fact 6 and saves 7; the next wake reads 7, resets to 1 and saves 2.
        if (numFact > 6)
            numFact = 1;
        PlayerPrefs.SetInt("numFact", numFact + 1);
        PlayerPrefs.Save();
    }
    // Use this for initialization
    void Start()
    {

        finalFact = Fact.color;
        finalMain = Main.color;
        Fact.color = Color.clear;
        Main.color = Color.clear;
        StartCoroutine("Lerp");
        // The texts are filled 0.2 seconds after start, while the fade is already running.
        Invoke("Loc", 0.2f);
    }

    void Loc()
    {
        Main.text = "" + Localizator.GetString("didyouknow");
        Fact.text = "" + Localizator.GetString("fact"+ numFact);
    }


    IEnumerator Lerp()
    {
        float end;
        float t = 0.0f;

        end = Time.time + durationLerp;
        // Start set Fact.color to clear before starting this coroutine, so both texts fade from
        // clear.
        Color startColor = Fact.color;

        while (Time.time < end)
        {
            // t goes from 0 to 1 over durationLerp. The loop can stop just before t reaches 1, so
            // the final colours are set after it.
            t = (end - Time.time) / durationLerp;
            t = 1.0f - t;

            Fact.color = Color32.Lerp(startColor, finalFact, t);
            Main.color = Color32.Lerp(startColor, finalMain, t);
            yield return null;
        }
        Fact.color = finalFact;
        Main.color = finalMain;
    }
}
