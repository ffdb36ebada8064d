/*
 * Checks one job of the game per test. Each test starts with Fresh from GameTest, which resets the
 * engine, the saved settings and the unlocked achievements, saves a fish count and loads scene
 * mode 1 or 2. From there, Click calls a named button and Engine.Run advances simulated seconds.
 * Touch, Hold and Die place the penguin so that contacts happen on the following frames. Results
 * are read back from live objects, saved PlayerPrefs and on-screen texts.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// One test for each job the game does.
public class JobTests : GameTest
{
    /// <summary>
    /// Before start, the penguin stays at height 0 for half a second; after start it falls. Space,
    /// after one step, turns its velocity upward. The flap button does the same with no frame run
    /// at all.
    /// </summary>
    [Fact]
    public void StartFreesThePenguinAndSpaceOrFlapLiftsIt()
    {
        Fresh(1);
        Engine.Run(0.5f);
        Assert.Equal(0, Height);

        Click("start");
        Engine.Run(0.3f);
        Assert.True(Height < 0 && Body.velocity.y < 0);
        Engine.Press(KeyCode.Space);
        Engine.Run(Engine.Step);
        Assert.True(Body.velocity.y > 0);
        Engine.Run(0.5f);
        Click("flap");
        Assert.True(Body.velocity.y > 0);
    }

    /// <summary>
    /// Holding the penguin at each next gap's own height makes the first pass score +2 as PERFECT.
    /// Two passes reach 4. By then the first column is past x = 30, so it was moved ahead rather
    /// than left behind.
    /// </summary>
    [Fact]
    public void PassingAGapScoresAndMovesTheColumnAheadOnePassLate()
    {
        Fresh(1);
        Click("start");
        Assert.Equal(5, Object.FindObjectsOfType<Column>().Length);
        Transform first = Object.FindObjectsOfType<Column>().OrderBy(c => c.transform.position.x).First().transform;

        Hold(NextGap, 4);
        Assert.Equal(2, Game.score);
        Assert.Equal("PERFECT", Shown("Perfect"));
        Assert.Equal("+2", Shown("Plus"));
        Assert.True(first.position.x < 0);

        Hold(NextGap, 7);
        Assert.Equal(4, Game.score);
        Assert.True(first.position.x > 30);
        Hold(NextGap, 6.7f);
        // The fish placed with the moved column sits halfway between it and the column before.
        Assert.Contains(Object.FindObjectsOfType<Fish>(), fish => fish.transform.position.x > 25
            && Object.FindObjectsOfType<Column>().Any(c => System.Math.Abs(c.transform.position.x - 5 - fish.transform.position.x) < 0.1f));
    }

    /// <summary>
    /// The catch is destroyed, which the stub's == shows by comparing equal to null. After death
    /// the fish appears in ScoreKeeper and the saved Fishes: 0 + 1 = 1.
    /// </summary>
    [Fact]
    public void ACaughtFishCountsForTheGameAndIsBankedAtGameOver()
    {
        Fresh(1);
        Click("start");
        Fish fish = Find<Fish>();
        Touch(fish.gameObject);
        Assert.Equal(1, Game.fish);
        Assert.True(fish == null);
        Assert.Equal("+1", Shown("Plus"));

        Die();
        Assert.Equal(1, Find<ScoreKeeper>().fishes);
        Assert.Equal(1, PlayerPrefs.GetInt("Fishes"));
    }

    [Fact]
    public void DeathShowsGameOverAndSavesTheBestScore()
    {
        Fresh(1);
        Click("start");
        // Sets a score of 3 directly instead of flying through gaps.
        Game.BirdScored(3);
        Die();

        Assert.True(Game.gameOver);
        Assert.False(Game.pauseButton.activeSelf);
        Assert.True(Game.gameOverScreen.gameObject.activeSelf);
        Assert.True(Find<SoundsManagment>().sounds[2].isPlaying);
        // Fresh cleared the saved prefs, so any score counts as a new best here.
        Assert.Equal(3, PlayerPrefs.GetInt("Best"));
        Assert.Equal("3", Shown("Best"));
        Assert.Equal("NEW BEST!", Shown("New Best"));
    }

    /// <summary>
    /// The numbers: 45 saved plus one caught gives 46 at death. Continuing costs 20, which leaves
    /// 26, and the game runs at half speed until about two seconds have passed.
    /// </summary>
    [Fact]
    public void ContinueForTwentyFishRevivesOnceAndBanksOnlyLaterFish()
    {
        Fresh(1, savedFish: 45);
        Click("start");
        Touch(Find<Fish>().gameObject);
        Die();
        Assert.Equal(46, Find<ScoreKeeper>().fishes);

        Click("continue-fish");
        Assert.False(Game.gameOver);
        Assert.Equal(26, PlayerPrefs.GetInt("Fishes"));
        Assert.Equal("26", Shown("Fish"));
        Assert.Equal(0.5f, Time.timeScale);
        Assert.Null(Shown("Continue"));

        Engine.Run(2.1f);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Game.pauseButton.activeSelf);
        Touch(Find<Fish>().gameObject);
        Engine.Run(1);
        Assert.False(Game.gameOver);

        // Lying on the ground kills once the invincibility is over.
        Engine.Run(4);
        Assert.True(Game.gameOver);
        // The fish caught after the revive takes the bank from 26 to 27, so the 46 already banked
        // is not counted twice. A second continue leaves the game over.
        Assert.Equal(27, PlayerPrefs.GetInt("Fishes"));
        Click("continue-fish");
        Assert.True(Game.gameOver);
    }

    /// <summary>
    /// Each bob sits on one of five exact lanes. After 28 more seconds the first bob is gone, its
    /// Blast is destroyed or detached, and PossibleMaxSpawns is 1.
    /// </summary>
    [Fact]
    public void BobsComeInWavesShootOnceAndLeaveAtTheLeftEdge()
    {
        Fresh(2);
        Click("start");
        Hold(5.5f, 2.1f);
        BobBehaviour[] wave = Object.FindObjectsOfType<BobBehaviour>();
        Assert.NotEmpty(wave);
        Assert.All(wave, bob => Assert.Contains(bob.transform.position.y, new[] { -4f, -2f, 0f, 2f, 4f }));
        // Blast is read now because the bobs are gone by the later checks.
        Transform blast = wave[0].Blast;

        Hold(5.5f, 28);
        Assert.Equal(1, Find<BobSpawn>().PossibleMaxSpawns);
        Assert.True(wave[0] == null);
        Assert.True(blast == null || blast.parent == null);
        Assert.NotEmpty(Object.FindObjectsOfType<ScrollingBackGround>());
        Assert.NotNull(Find<BryanBehaviour>());
    }

    /// <summary>
    /// A bob at x = -2, level with a penguin held at height 0, dies to one straight shot.
    /// PowerUps[2], which the bars test shows to be homing, then lets a shot reach a bob three
    /// units higher.
    /// </summary>
    [Fact]
    public void ASnowballKillsABobAndHomingSnowballsSeekTheirTarget()
    {
        Fresh(2);
        Click("start");
        BobSpawn spawn = Find<BobSpawn>();
        GameObject bob = Spawn(spawn.BobPrefab, -2, 0);
        Click("shoot");
        Hold(0, 0.5f);
        Assert.Equal(1, Game.score);
        Assert.True(bob.transform.GetChild(0).GetComponent<Animator>().GetBool("Death"));

        Touch(Spawn(Find<PowerUpSpawner>().PowerUps[2]));
        Spawn(spawn.BobPrefab, 0, 3);
        Click("shoot");
        Hold(0, 1);
        Assert.Equal(2, Game.score);
    }

    /// <summary>
    /// The shield shows child 11 and absorbs one bob hit without a game over, then hides it.
    /// Invincibility, taken a second before homing, has the shorter bar. After 4.5 more seconds
    /// homing has moved into bar 0; one second later it is over too.
    /// </summary>
    [Fact]
    public void PowerUpsGiveAShieldOrTimedPowersWithBarsThatCloseUp()
    {
        Fresh(2);
        Click("start");
        Hold(5.5f, 10.1f);
        Assert.NotNull(Find<PowerUp>());

        GameObject[] powerUps = Find<PowerUpSpawner>().PowerUps;
        Touch(Spawn(powerUps[0]));
        Assert.True(Find<bird>().HasShield);
        Assert.True(Find<bird>().transform.GetChild(11).gameObject.activeSelf);
        Touch(Spawn(Find<BobSpawn>().BobPrefab));
        Hold(0, 0.1f);
        Assert.False(Game.gameOver);
        Assert.False(Find<bird>().transform.GetChild(11).gameObject.activeSelf);

        Touch(Spawn(powerUps[1]));
        Hold(0, 1);
        Touch(Spawn(powerUps[2]));
        Timer[] bars = Find<PowerUpHandler>().Timers;
        Assert.Equal(new[] { "Invincibility", "Homing" }, bars.Select(b => b.GetIcon().name));
        Assert.True(bars[0].TimeTr.localScale.x < bars[1].TimeTr.localScale.x);

        Hold(0, 4.5f);
        Assert.Equal("Homing", bars[0].GetIcon().name);
        Assert.True(bars[0].gameObject.activeSelf && !bars[1].gameObject.activeSelf);
        Hold(0, 1);
        Assert.False(bars[0].gameObject.activeSelf);
        Assert.False(Find<JJ_Shoot>().Homing);
    }

    /// <summary>
    /// While paused, one second leaves the height unchanged and every song muted. The saved Music
    /// stays 0 rather than the 1 the music button saves, so pausing mutes without changing the
    /// setting.
    /// </summary>
    [Fact]
    public void PauseStopsTimeAndMutesTheMusicUntilResume()
    {
        Fresh(1);
        Click("start");
        Click("pause");
        AudioSource[] songs = Find<ScoreKeeper>().MusicSongs;
        float height = Height;
        Engine.Run(1);
        Assert.Equal(height, Height);
        Assert.All(songs, song => Assert.True(song.mute));
        Assert.Equal(0, PlayerPrefs.GetInt("Music"));

        Click("resume");
        Engine.Run(0.1f);
        Assert.True(Height < height);
        Assert.All(songs, song => Assert.False(song.mute));
    }

    [Fact]
    public void EquippingASkinChangesThePenguinAndIsRemembered()
    {
        Fresh(2);
        Click("next");
        Engine.Run(0.6f);
        // With precision 1, the values are compared after rounding to one decimal place, so the
        // preview has slid to the centre within 0.6 seconds.
        Assert.Equal(0, Find<SkinHandler>().SkinPreviews[1].GetComponent<RectTransform>().anchoredPosition.x, 1);
        Assert.Equal("EQUIP", Shown("Equip 1"));

        Click("equip", 3);
        Assert.Equal("BlueJack", Find<SkinHandler>().JJ[0].sprite.name);
        Assert.Equal("Snowball 3", Find<JJ_Shoot>().BulletSprite.name);
        Assert.Equal("EQUIPPED", Find<SkinHandler>().SkinPreviews[3].GetComponent<PreviewBehaviour>().equipText.text);
        Assert.Equal("EQUIP", Shown("Equip 0"));

        // Reloading without Fresh keeps the saved prefs, so the equipped skin has to come back
        // from them.
        Scene.Load(2);
        Assert.Equal("BlueJack", Find<SkinHandler>().JJ[0].sprite.name);
        Assert.Equal("EQUIPPED", Shown("Equip 3"));
    }

    [Fact]
    public void SettingsAreSavedAndTheLandscapeSwitchFadesToItsSong()
    {
        Fresh(1);
        Click("music");
        Assert.Equal(1, PlayerPrefs.GetInt("Music"));
        Assert.All(Find<ScoreKeeper>().MusicSongs, song => Assert.True(song.mute));

        Click("sound");
        Click("start");
        Click("flap");
        Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
        Assert.False(Find<SoundsManagment>().sounds[3].isPlaying);

        // The three sizes cycle, so the fourth click wraps back to SMALL, which is saved as 1.
        string[] sizes = { "SMALL", "MEDIUM", "LARGE", "SMALL" };
        foreach (string size in sizes)
        {
            Click("size");
            Assert.Equal(size, Shown("Size"));
        }
        Assert.Equal(1, PlayerPrefs.GetInt("SnowballSize"));

        // After 2.5 seconds the screen has turned, the second song plays at full volume and the
        // first has stopped.
        Click("landscape");
        Engine.Run(2.5f);
        AudioSource[] songs = Find<ScoreKeeper>().MusicSongs;
        Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
        Assert.True(songs[1].isPlaying && songs[1].volume == 1);
        Assert.False(songs[0].isPlaying);
    }

    [Fact]
    public void BuyingFishCreditsThemOnlyWhenPaid()
    {
        Fresh(1);
        Click("buy-fish");
        Assert.Equal(0, Find<ScoreKeeper>().fishes);
        Assert.False(Find<ScoreKeeper>().GetNoAdsBool());

        StoreStandIn.PayNextPurchase();
        Click("buy-fish");
        Assert.Equal(100, PlayerPrefs.GetInt("Fishes"));
        Assert.Equal("100", Shown("Shop Fish"));
        Assert.Equal(1, PlayerPrefs.GetInt("NoAds"));
    }
}
