/*
 * These rules tests drive the game through GameTest helpers. Each one loads a scene in mode 1 or
 * 2, clicks named buttons, runs the engine, and then checks game state, saved PlayerPrefs, shown
 * text and Play Games unlocks. The mode number passed to Fresh or Scene.Load picks which rules
 * apply.
 */
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// The rules, branches and error paths that the jobs rest on.
public class RuleTests : GameTest
{
    [Fact]
    public void FlapIsIgnoredWhilePausedAtTheTopOrAfterGameOver()
    {
        Fresh(1);
        Click("start");
        Engine.Run(0.2f);
        Click("pause");
        Click("flap");
        // The bird fell for 0.2 seconds before the pause, so its velocity is already negative. A
        // flap that got through while paused would have turned it upward.
        Assert.True(Body.velocity.y < 0);
        Click("resume");

        // The bird is moved to height 5, at the top, where a flap must also be refused.
        Body.transform.position = new Vector3(Body.transform.position.x, 5, 0);
        Click("flap");
        Assert.True(Body.velocity.y < 0);

        Die();
        Click("flap");
        // After death the body's vertical velocity is exactly zero, and a flap must not change it.
        Assert.Equal(0, Body.velocity.y);
    }

    [Fact]
    public void TouchingAGapEdgeScoresOneAndRearmsPerfect()
    {
        Fresh(1);
        Click("start");
        // Holding 1.2 above the gap centre for 4 seconds grazes an edge. That gives one plain
        // point and no Perfect text.
        Hold(() => NextGap() + 1.2f, 4);
        Assert.Equal(1, Game.score);
        Assert.Equal("+1", Shown("Plus"));
        Assert.Null(Shown("Perfect"));

        // From a score of 1, holding at the gap centre for 7 seconds must bring the score to 3.
        Hold(NextGap, 7);
        Assert.Equal(3, Game.score);
    }

    [Fact]
    public void BestScoreIsReplacedOnlyWhenBeatenInItsOwnMode()
    {
        Fresh(1);
        Click("start");
        Game.BirdScored(3);
        Die();
        // The scene is reloaded with Scene.Load, so the Best of 3 saved by the first run must
        // still be there for the asserts below.
        Scene.Load(1);
        Click("start");
        Game.BirdScored(2);
        Die();
        Assert.Equal(3, PlayerPrefs.GetInt("Best"));
        Assert.Equal("3", Shown("Best"));
        Assert.Null(Shown("New Best"));
        // Two runs in mode 1 alone must not unlock the both-modes achievement.
        Assert.DoesNotContain("ACHIEVEMENT_PLAY_BOTH_MODES_ID", PlayGamesPlatform.Instance.Unlocked);

        // Mode 2 saves under its own key, Best2. So a score of 1 there is a new best even though
        // it is below mode 1's 3.
        Scene.Load(2);
        Click("start");
        Game.BirdScored(1);
        Die();
        Assert.Equal(1, PlayerPrefs.GetInt("Best2"));
        Assert.Equal("1", Shown("Best"));
        Assert.Equal("NEW BEST!", Shown("New Best"));
        Assert.Contains("ACHIEVEMENT_PLAY_BOTH_MODES_ID", PlayGamesPlatform.Instance.Unlocked);
    }

    [Fact]
    public void APipeABlastOrABobKillsThePenguin()
    {
        Fresh(1);
        Click("start");
        // Holding 2 above the gap centre runs the penguin into the pipe.
        Hold(() => NextGap() + 2, 4);
        Assert.True(Game.gameOver);

        Fresh(2);
        Click("start");
        Transform blast = Spawn(Find<BobSpawn>().BobPrefab, -3, 0).GetComponent<BobBehaviour>().Blast;
        Hold(0, 1.2f);
        Assert.True(Game.gameOver);
        // The blast is caught before it goes off. Unity's overloaded == reports a destroyed object
        // as null.
        Assert.True(blast == null);

        Fresh(2);
        Click("start");
        GameObject bob = Spawn(Find<BobSpawn>().BobPrefab);
        Touch(bob);
        Assert.True(Game.gameOver);
        // A bob that kills the penguin by touch has its first child's Animator switched off.
        Assert.False(bob.transform.GetChild(0).GetComponent<Animator>().enabled);
    }

    [Fact]
    public void ContinueIsRefusedWithTooFewFishAndAfterASkippedVideo()
    {
        Fresh(1, savedFish: 19);
        Click("start");
        Die();
        // With 19 saved fish the fish continue is refused and the saved count stays at 19.
        Click("continue-fish");
        Assert.True(Game.gameOver);
        Assert.Equal(19, PlayerPrefs.GetInt("Fishes"));

        Advertisement.NextResult = ShowResult.Skipped;
        Click("continue-ad");
        // A pending ad disables the continue button. One engine step later the skipped result
        // leaves the game over and enables the button again.
        Assert.False(Find<bird>().continueButton.interactable);
        Engine.Run(Engine.Step);
        Assert.True(Game.gameOver);
        Assert.True(Find<bird>().continueButton.interactable);

        Click("continue-ad");
        Engine.Run(Engine.Step);
        Assert.False(Game.gameOver);
    }

    [Fact]
    public void BryanLandsJumpsDropsHisHatAtOneHealthAndScoresTwo()
    {
        Fresh(2);
        Click("start");
        BryanBehaviour bryan = Spawn(Find<BobSpawn>().BryanPrefab, 2, 0).GetComponent<BryanBehaviour>();
        // Bryan must settle at -3.75 within 1.2 seconds. He jumps above -3.5 in the next 2 seconds
        // and is back on the ground after 1 more.
        Hold(-3.75f, 1.2f);
        Assert.Equal(-3.75f, bryan.transform.position.y, 2);
        Hold(-3.75f, 2);
        Assert.True(bryan.transform.position.y > -3.5f);
        Hold(-3.75f, 1);
        Assert.Equal(-3.75f, bryan.transform.position.y, 2);

        Click("shoot");
        Hold(-3.75f, 0.5f);
        Assert.True(bryan.hat.activeSelf);
        // The first shot leaves the hat on. The second knocks it off as a separate "Hat" sprite
        // and still scores nothing.
        Click("shoot");
        Hold(-3.75f, 0.5f);
        Assert.False(bryan.hat.activeSelf);
        Assert.Contains(Object.FindObjectsOfType<SpriteRenderer>(), sprite => sprite.gameObject.name == "Hat");
        Assert.Equal(0, Game.score);
        Click("shoot");
        Hold(-3.75f, 0.5f);
        // 2 for Bryan and 1 for the third hit in a row.
        Assert.Equal(3, Game.score);
    }

    [Fact]
    public void TheThirdEnemyHitInARowScoresOneMoreAndAMissResetsTheCombo()
    {
        Fresh(2);
        Click("start");
        BobSpawn spawn = Find<BobSpawn>();
        Hold(1, Engine.Step);
        foreach (GameObject target in new[] { spawn.BillyPrefab, spawn.Fish, spawn.BobPrefab, spawn.BobPrefab })
        {
            Spawn(target, -2, 1);
            Click("shoot");
            Hold(1, 0.5f);
        }
        // Billy scores his own point and the flying fish none.
        Assert.Equal(4, Game.score);

        // This shot hits nothing, so it is a miss that resets the combo. The next Bob hit then
        // adds just one point.
        Click("shoot");
        Hold(1, 1.7f);
        Spawn(spawn.BobPrefab, -2, 1);
        Click("shoot");
        Hold(1, 0.5f);
        Assert.Equal(5, Game.score);
    }

    [Fact]
    public void AShieldTakesOneHitThenLeavesThreeSecondsOfInvincibility()
    {
        Fresh(2);
        Click("start");
        GameObject bob = Find<BobSpawn>().BobPrefab;
        Touch(Spawn(Find<PowerUpSpawner>().PowerUps[0]));
        // The shield, PowerUps[0], absorbs this hit. The test then checks that the shield is gone.
        Touch(Spawn(bob));
        Assert.False(Find<bird>().HasShield);
        Hold(0, 2.5f);
        Touch(Spawn(bob));
        Assert.False(Game.gameOver);

        // At 3.7 seconds after the hit the invincibility is over, so the next Bob kills.
        Hold(0, 1.2f);
        Touch(Spawn(bob));
        Assert.True(Game.gameOver);
    }

    [Fact]
    public void ASecondInvincibilityOnlyResetsItsTimeAndItsBar()
    {
        Fresh(2);
        Click("start");
        GameObject invincibility = Find<PowerUpSpawner>().PowerUps[1];
        Touch(Spawn(invincibility));
        Hold(0, 3);
        // The second pickup comes 3 seconds after the first.
        Touch(Spawn(invincibility));
        Assert.False(Find<PowerUpHandler>().Timers[1].gameObject.activeSelf);

        // At 7 seconds after the first pickup the penguin still survives, which shows the time
        // restarted. At 9.5 seconds it dies.
        Hold(0, 4);
        Touch(Spawn(Find<BobSpawn>().BobPrefab));
        Assert.False(Game.gameOver);
        Hold(0, 2.5f);
        Touch(Spawn(Find<BobSpawn>().BobPrefab));
        Assert.True(Game.gameOver);
    }

    [Fact]
    public void ThePreviewButtonsStopAtBothEnds()
    {
        Fresh(1);
        RectTransform[] previews = Find<SkinHandler>().SkinPreviews.Select(p => p.GetComponent<RectTransform>()).ToArray();
        Click("prev");
        Engine.Run(0.6f);
        Assert.Equal(0, previews[0].anchoredPosition.x, 1);

        // Seventeen next clicks is one more than needed to reach preview 16. The extra click must
        // leave preview 16 in place.
        for (int i = 0; i < 17; i++)
        {
            Click("next");
            Engine.Run(0.6f);
        }
        Assert.Equal(0, previews[16].anchoredPosition.x, 1);
    }

    [Fact]
    public void MusicTurnedOffStaysOffThroughAPause()
    {
        Fresh(1);
        // Music is turned off before the run. It must stay muted after pause and resume, and the
        // Music pref must read 1.
        Click("music");
        Click("start");
        Click("pause");
        Click("resume");
        Assert.All(Find<ScoreKeeper>().MusicSongs, song => Assert.True(song.mute));
        Assert.Equal(1, PlayerPrefs.GetInt("Music"));
    }
}
