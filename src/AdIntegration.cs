using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Shows the rewarded video that continues the game.
/// </summary>
public class AdIntegration : MonoBehaviour
{
    public void ShowVideoAd()
    {
        Advertisement.Show("rewardedVideo", new ShowOptions { resultCallback = HandleShowResult });
    }

    void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            if (GameController.instance.ContinueButtonPressed)
            {
                GameController.instance.ContinueButtonPressed = false;
                FindObjectOfType<bird>().Revive();
            }
        }
        else
        {
            // Skipped or failed: the continue button may be tried again.
            FindObjectOfType<bird>().EnableButton();
        }
    }
}
