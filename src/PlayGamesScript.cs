using UnityEngine;
using GooglePlayGames;

/// <summary>
/// Reports achievement progress to Google Play Games.
/// </summary>
public class PlayGamesScript : MonoBehaviour
{
    public static void IncrementAchievement(string id, int stepsToIncrement)
    {
        PlayGamesPlatform.Instance.IncrementAchievement(id, stepsToIncrement, success => { });
    }

    public static void UnlockAchievement(string id)
    {
        PlayGamesPlatform.Instance.UnlockAchievement(id, success => { });
    }
}
