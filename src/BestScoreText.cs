using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the best score of the mode just played, with its mark when this game beat it.
/// </summary>
public class BestScoreText : MonoBehaviour
{
    public GameObject NewBestMark;

    public void ScoreUpdate(int best, bool isBestScore)
    {
        GetComponent<Text>().text = best.ToString();
        NewBestMark.SetActive(isBestScore);
    }
}
