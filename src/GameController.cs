using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One per scene: keeps this game's score, fish and game-over state, and drives the HUD.
/// </summary>
public class GameController : MonoBehaviour
{
    public static GameController instance;

    public float scrollSpeed = -1.5f;
    public bool gameOver;
    // True until a continue is used.
    public bool NewTry = true;
    public bool ContinueButtonPressed;
    public int score;
    public int fish;

    public Text scoreText;
    public GameObject pauseButton;
    public GameObject startPrompt;
    public AnimationUI gameOverScreen;

    private int fishOfFirstTry;

    void Awake()
    {
        instance = this;
    }

    public void BirdScored()
    {
        BirdScored(1);
    }

    public void BirdScored(int points)
    {
        score += points;
        scoreText.text = score.ToString();
    }

    public void BirdDead()
    {
        gameOver = true;
        pauseButton.SetActive(false);
        gameOverScreen.gameObject.SetActive(true);

        FindObjectOfType<ScoreKeeper>().UpdateStuff(!FindObjectOfType<bird>().GameMode2);
        // Remembered after the fish are banked, so a death after a continue banks only the fish
        // caught since.
        if (NewTry)
        {
            fishOfFirstTry = fish;
        }

        foreach (var bob in FindObjectsOfType<BobBehaviour>())
        {
            bob.StopAnimations();
        }
    }

    public int GetFishOfFirstTry()
    {
        return fishOfFirstTry;
    }

    public void GameStarted()
    {
        startPrompt.SetActive(false);
        pauseButton.SetActive(true);
    }

    public void SetActivePauseButton()
    {
        pauseButton.SetActive(true);
    }

    public void Pause(bool isPausing)
    {
        Time.timeScale = isPausing ? 0f : 1f;
        FindObjectOfType<ScoreKeeper>().ToogleMusicForPause(isPausing);
    }

    /// <summary>
    /// Continues the first death for 20 of the saved fish.
    /// </summary>
    public void ContinueWithFish()
    {
        ScoreKeeper keeper = FindObjectOfType<ScoreKeeper>();
        if (gameOver && NewTry && keeper.fishes >= 20)
        {
            keeper.fishes -= 20;
            PlayerPrefs.SetInt("Fishes", keeper.fishes);
            FindObjectOfType<SkinHandler>().FishUpdate();
            FindObjectOfType<bird>().Revive();
        }
    }
}
