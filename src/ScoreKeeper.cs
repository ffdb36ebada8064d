/*
 * Holds the game state that persists across scene loads: the best scores for two modes, the fish
 * currency, and the music and no-ads flags. These values are read from PlayerPrefs in Awake and
 * written back whenever they change. Music plays on an array of AudioSources, with index 0 for
 * portrait and index 1 for landscape, and an orientation change crossfades between them in a
 * coroutine. At the end of a round, UpdateStuff reads the score and fish from GameController,
 * saves any record and refreshes BestScoreText.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScoreKeeper : MonoBehaviour
{
    public int BestScore; 
    public int BestScore2;
    public AudioSource[] MusicSongs;
    int ActiveSong;

    public int MusicOFF;

    //Money
    public int fishes;

    //Ads
    int NoAds;

    private void Awake()
    {
        // If the instance that is found is not this one, this copy is treated as a duplicate and
        // its GameObject is destroyed, so only the kept instance carries the saved state.
        if(FindObjectOfType<ScoreKeeper>() != this)
        {
            Destroy(gameObject);
        }
        else
        {
            BestScore = PlayerPrefs.GetInt("Best");
            BestScore2 = PlayerPrefs.GetInt("Best2");
            MusicOFF = PlayerPrefs.GetInt("Music");
            fishes = PlayerPrefs.GetInt("Fishes");
            // A stored 1 means the player turned music off, so every track starts muted.
            if (MusicOFF == 1)
            {
                foreach (var sound in MusicSongs)
                {
                    sound.mute = true;
                }
            }

            DontDestroyOnLoad(gameObject);
        }

        MusicSongs[0].Play();
        // The landscape track starts silent, so the first crossfade to it ramps up from zero.
        MusicSongs[1].volume = 0;
        NoAds = PlayerPrefs.GetInt("NoAds");
        
    }

    public bool ChangeMusicSetting()
    {
        // MusicOFF is 0 for on and 1 for off. The method flips it, saves it, and returns true when
        // music ends up on.
        if (MusicOFF == 0)
        {
            MusicOFF = 1;
            foreach (var sound in MusicSongs)
            {
                sound.mute = true;
            }
        }
        else
        {
            MusicOFF = 0;
            GetComponent<AudioSource>().mute = false;
            foreach (var sound in MusicSongs)
            {
                sound.mute = false;
            }
        }
        PlayerPrefs.SetInt("Music", MusicOFF);
        return MusicOFF == 0 ? true : false;
    }

    public void ToogleMusicForPause(bool isPausing)
    {
        foreach (var sound in MusicSongs)
        {
            // Pausing mutes everything. Resuming unmutes only when the music setting is on, so a
            // pause never overrides the player's choice.
            sound.mute = isPausing || MusicOFF == 1;
        }
    }

    public void UpdateStuff(bool firstMode)
    {
        int bestScore = BestScore;
        string playerPrefText = "Best";

        if (!firstMode)
        {
            bestScore = BestScore2;
            playerPrefText = "Best2";
        }

        bool isBestScore = false;
        // Only a strictly higher score counts as a record. On a tie, bestScore keeps the existing
        // record for the display call and isBestScore stays false.
        if (GameController.instance.score > bestScore)
        {
            if (firstMode)
            {
                BestScore = GameController.instance.score;
                bestScore = BestScore;
            }
            else
            {
                BestScore2 = GameController.instance.score;
                bestScore = BestScore2;
            }

            PlayerPrefs.SetInt(playerPrefText, bestScore);
            isBestScore = true;
        }

        //Update Fishes
        fishes += GameController.instance.fish - GameController.instance.GetFishOfFirstTry();
        // The new total is saved right away, so fish earned in the round are kept even if the game
        // is closed.
        PlayerPrefs.SetInt("Fishes", fishes);

        FindObjectOfType<BestScoreText>().ScoreUpdate(bestScore, isBestScore);

        //Check Achievement 
        if (BestScore != 0 && BestScore2 != 0)
        {
            // This unlocks only when both records are nonzero, meaning each mode has scored at
            // least once.
            PlayGamesScript.UnlockAchievement("ACHIEVEMENT_PLAY_BOTH_MODES_ID");
        }
    }

    public void ChangeMusic(int song)
    {
        MusicSongs[song].Play();
        // Stopping running coroutines first cancels any crossfade still in progress, so two fades
        // never change the same volumes at once.
        StopAllCoroutines();
        StartCoroutine(MusicSmoothChange(ActiveSong,song));
        ActiveSong = song;
    }

    IEnumerator MusicSmoothChange(int songPlaying, int songToPlay)
    {
        // Each frame moves deltaTime/2 of volume from the old track to the new one, so a fade from
        // 0 takes about two seconds. At 60 fps that is about 0.0083 per frame, or roughly 120
        // frames.
        while (MusicSongs[songToPlay].volume < 1)
        {
            float T = Time.deltaTime;

            MusicSongs[songToPlay].volume += T / 2;
            MusicSongs[songPlaying].volume -= T / 2;
            yield return null;
        }
        // The last step can overshoot, so the volumes are snapped to exactly 1 and 0 before the
        // old track is stopped.
        MusicSongs[songToPlay].volume = 1;
        MusicSongs[songPlaying].volume = 0;
        MusicSongs[songPlaying].Stop();
    }

    public void ChangeMobilesMode(bool doItLandscape)
    {
        if (doItLandscape)
        {
            ChangeMusic(1);
            Screen.orientation = ScreenOrientation.LandscapeLeft;
        }
        else
        {
            ChangeMusic(0);
            Screen.orientation = ScreenOrientation.Portrait;
        }
    }

    public bool GetNoAdsBool()
    {
        return NoAds == 1 ? true : false;
    }

    public void PurchaseFish(int amount)
    {
        fishes += amount;
        PlayerPrefs.SetInt("Fishes", fishes);
        // Any fish purchase also sets the no-ads flag and saves it.
        PlayerPrefs.SetInt("NoAds", 1);
        NoAds = 1;
        // The SkinHandler labels are refreshed so they show the new fish total.
        FindObjectOfType<SkinHandler>().FishUpdate();
    }
}
