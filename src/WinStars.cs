using UnityEngine;

/// <summary>
/// The stars on the win panel. ScoreController.Scoring calls CalculateWinStar once the silver of a
/// won run is known: a win is worth one star, and the silver against the perfect run's maxSilver
/// adds the second and third.
/// </summary>
public class WinStars : MonoBehaviour
{
    public static WinStars Instance;

    /// <summary>
    /// The star objects in order; the first starCount are shown, the rest hidden.
    /// </summary>
    public GameObject[] stars = new GameObject[0];

    /// <summary>
    /// Share of maxSilver needed for the second and the third star.
    /// </summary>
    public float secondStarShare = 0.5f;
    public float thirdStarShare = 0.9f;

    /// <summary>
    /// Stars of the last won run, 1 to 3; 0 before any.
    /// </summary>
    public int starCount;

    void Awake()
    {
        Instance = this;
    }

    public void CalculateWinStar()
    {
        ScoreController score = ScoreController.Instance;
        float share = score.maxSilver > 0 ? score.silver / score.maxSilver : 1f;
        starCount = 1;
        if (share >= secondStarShare)
        {
            starCount++;
        }
        if (share >= thirdStarShare)
        {
            starCount++;
        }
        for (int i = 0; i < stars.Length; i++)
        {
            if (stars[i] != null)
            {
                stars[i].SetActive(i < starCount);
            }
        }
    }
}
