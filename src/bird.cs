/*
 * Controls the player bird: it flaps on input, detects hits, scores columns, and handles shields,
 * invincibility and revive after game over. Physics stays frozen until StartGame, which picks the
 * spawners for the active game mode and lets the bird fall. OnTriggerEnter2D works out each
 * contact from the other collider's tag and reports deaths and points to the shared GameController
 * instance. Timed effects such as flap animation, blinking and the perfect-score banner run as
 * coroutines. The isDead and invicible flags together decide whether hits kill, are absorbed or
 * are ignored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class bird : MonoBehaviour
{
    /// <summary>
    /// Chooses the spawners in StartGame and hides the +1 popup when fish are collected.
    /// </summary>
    public bool GameMode2;
    /// <summary>
    /// Also set true during power invincibility, so the OnCollision handlers, which check only this
    /// flag, ignore contacts while it lasts.
    /// </summary>
    private bool isDead;
    private bool invicible = false;
    public bool HasShield = false;
    public float upForce = 200f;
    /// <summary>
    /// Cleared by a "Perfect" trigger and checked at the next scoring trigger; it decides whether a
    /// column is worth 2 points or 1.
    /// </summary>
    private bool PerfectBird = true;
    /// <summary>
    /// Turned off and on together to make the bird blink while invincible.
    /// </summary>
    public GameObject[] JJSprites;

    private Rigidbody2D rb2d;
    private Animator anim;
    private float MaxHeight;
    private Camera cam;
    private columnPool handler;
    public AnimationUI gameOverScreen;
    public Button continueButton;
    public RectTransform perfectText;
    public Text plusText;
    [SerializeField]
    private GameObject ExplosionEffect;
    //SFX

    private SoundsManagment soundM;

    /// <summary>
    /// Seconds left in the current invincibility; MakeInvicible can reset it while the blink loop
    /// is running.
    /// </summary>
    private float invicibleTime;

    #region Start & Update

    void Start()
    {
        invicible = false;
        rb2d = GetComponent<Rigidbody2D>();
        // All motion is frozen until StartGame, so the bird hangs in place before the run begins.
        rb2d.constraints = RigidbodyConstraints2D.FreezePosition;
        anim = GetComponent<Animator>();
        cam = FindObjectOfType<Camera>();
        handler = FindObjectOfType<columnPool>();
        // World y of the top screen edge; flaps at or above it are ignored, so the bird cannot fly
        // off screen.
        MaxHeight = cam.ScreenToWorldPoint(new Vector2(0, Screen.height)).y;
        soundM = FindObjectOfType<SoundsManagment>();
    }

    void Update()
    {
        // Input is accepted when alive or invincible, because invincibility also sets isDead.
        if (!isDead || invicible)
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
                if (transform.position.y < MaxHeight && Time.timeScale > 0f && !GameController.instance.gameOver)
                {
                    // Velocity is zeroed before the force is added, so every flap gives the same
                    // lift whatever the fall speed.
                    rb2d.velocity = Vector2.zero;
                    rb2d.AddForce(new Vector2(0, upForce));
                    soundM.PlaySound(3);
                    // Stopping before starting restarts the short flap animation instead of
                    // running two copies at once.
                    StopCoroutine("FlapLast");
                    StartCoroutine("FlapLast");
                }
            }
        }
    }
    /// <summary>
    /// Touch or button entry point with the same checks and lift as the Space key in Update.
    /// </summary>
    public void Flap()
    {
        if (!isDead || invicible)
        {

            if (transform.position.y < MaxHeight && Time.timeScale > 0f && !GameController.instance.gameOver)
            {
                rb2d.velocity = Vector2.zero;
                rb2d.AddForce(new Vector2(0, upForce));
                soundM.PlaySound(3);
                StopCoroutine("FlapLast");
                StartCoroutine("FlapLast");
            }
        }
    }
    #endregion

    #region Perfect Text & Points
    /// <summary>
    /// Grows the banner's x scale at 5 per second to 1.25, shrinks it back to 1, holds it for a
    /// second, then fades alpha at 1 per second. Starting from the reset scale of 0, the growth
    /// takes 0.25 s.
    /// </summary>
    IEnumerator ShowPerfectText()
    {
        if (!isDead)
        {
            perfectText.gameObject.SetActive(true);

            while (perfectText.localScale.x < 1.25f)
            {
                perfectText.localScale += new Vector3(5 * Time.deltaTime, 0, 0);
                yield return null;
            }

            while (perfectText.localScale.x > 1)
            {
                perfectText.localScale -= new Vector3(5 * Time.deltaTime, 0, 0);
                yield return null;
            }

            yield return new WaitForSeconds(1f);

            Text text = perfectText.GetComponent<Text>();
            while (text.color.a > 0)
            {
                Color temp = text.color;
                temp.a -= Time.deltaTime;
                text.color = temp;
                yield return null;
            }

            // Scale x goes back to 0 and alpha to full, so the next run starts from a collapsed
            // but opaque banner.
            perfectText.localScale = new Vector3(0, 1, 1);
            Color temp2 = text.color;
            temp2.a = 1f;
            text.color = temp2;

            perfectText.gameObject.SetActive(false);
        }

    }

    void ShowPlusPoints(bool is1)
    {
        plusText.gameObject.SetActive(true);
        if (is1)
        {
            plusText.text = "+1";
        }
        else
        {
            plusText.text = "+2";
        }

        plusText.gameObject.GetComponent<Animation>().Play();
    }

    #endregion

    /// <summary>
    /// The bool is cleared, set, and cleared again after 0.1 s, giving the animator one short flap
    /// pulse.
    /// </summary>
    IEnumerator FlapLast()
    {
        anim.SetBool("Flap", false);
        anim.SetBool("Flap", true);
        yield return new WaitForSeconds(0.1f);
        anim.SetBool("Flap", false);
    }

    #region COllision Action

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Obstacle" || collision.tag == "Blast")
        {

            if (!isDead || invicible)
            {
                // A shield or invincibility absorbs the hit. The shield breaks only if the bird is
                // not already invincible, so a shield outlasts hits taken while invincible.
                if (HasShield || invicible)
                {
                    if (HasShield && !invicible)
                    {
                        BreakShield();
                    }

                    // Obstacles are damaged or killed through whichever behaviour they carry;
                    // blasts are simply destroyed.
                    if (collision.tag == "Obstacle")
                    {
                        if (collision.GetComponent<BryanBehaviour>() != null)
                        {
                            collision.GetComponent<BryanBehaviour>().HitPoint();
                        }
                        else if (collision.GetComponent<BobBehaviour>() != null)
                        {
                            collision.GetComponent<BobBehaviour>().Died();
                        }
                        else if (collision.GetComponent<BillyBehaviour>() != null)
                        {
                            collision.GetComponent<BillyBehaviour>().Died();
                        }
                    }
                    else
                    {
                        Destroy(collision.gameObject);
                    }

                    return;
                }

                if (collision.tag == "Blast")
                {
                    Destroy(collision.gameObject);
                }
                // The explosion appears half a unit behind the bird and is destroyed after 2
                // seconds.
                Destroy(Instantiate(ExplosionEffect, new Vector2(transform.position.x - 0.5f, transform.position.y), transform.rotation), 2);

                GameController.instance.BirdDead();
                FindObjectOfType<SoundsManagment>().PlaySound(1);
                FindObjectOfType<SoundsManagment>().PlaySound(2);
                isDead = true;
                anim.SetBool("Die", true);
            }

        }
        else if (collision.tag == "Untagged")
        {
            if (!GameController.instance.gameOver)
            {
                // No "Perfect" trigger cleared the flag since the last column, so this column
                // gives 2 points. Otherwise it gives 1 and the flag is set again for the next
                // column.
                if (PerfectBird)//Perfect
                {
                    StartCoroutine("ShowPerfectText");
                    GameController.instance.BirdScored(2);
                    ShowPlusPoints(false);
                    PlayGamesScript.IncrementAchievement("ACHIEVEMENT_PERFECTIONIST_ID", 1);
                    PlayGamesScript.IncrementAchievement("ACHIEVEMENT_PASSIONIST_ID", 1);
                    soundM.PlaySound(6);
                }
                else
                {
                    ShowPlusPoints(true);
                    GameController.instance.BirdScored();
                    PerfectBird = true;
                    soundM.PlaySound(5);
                }

                //Achivements

                PlayGamesScript.UnlockAchievement("ACHIEVEMENT_BEGINNER_ID");
                PlayGamesScript.IncrementAchievement("ACHIEVEMENT_MEDIOCRE_ID", 1);
                PlayGamesScript.IncrementAchievement("ACHIEVEMENT_TRYHARD_ID", 1);
                PlayGamesScript.IncrementAchievement("ACHIEVEMENT_EXPERIENCED_ID", 1);
            }

            // The column is handed back to the pool even after game over, so recycling continues.
            handler.NewColumn(collision.gameObject);

        }
        else if (collision.tag == "Fish")
        {
            collision.gameObject.GetComponent<Fish>().isCollected();
            if (!GameMode2)
            {
                ShowPlusPoints(true);
            }
        }
        else if (collision.tag == "PowerUp")
        {
            if (!GameController.instance.gameOver)
            {
                collision.gameObject.GetComponent<PowerUp>().Activate();
            }
        }
        else if (collision.tag == "Perfect")
        {
            PerfectBird = false;
        }
    }

    /// <summary>
    /// A physics contact kills unless a shield absorbs it. During invincibility isDead is true, so
    /// these contacts are ignored.
    /// </summary>
    void OnCollisionEnter2D(Collision2D collision)
    {

        if (!isDead)
        {
            if (HasShield)
            {
                BreakShield();
                return;
            }
            GameController.instance.BirdDead();
            FindObjectOfType<SoundsManagment>().PlaySound(2);
            isDead = true;
            anim.SetBool("Die", true);
        }

    }

    void OnCollisionStay2D(Collision2D collision)
    {
        if (!isDead)
        {
            if (HasShield)
            {
                BreakShield();
                return;
            }
            GameController.instance.BirdDead();
            FindObjectOfType<SoundsManagment>().PlaySound(2);
            isDead = true;
            anim.SetBool("Die", true);
        }
    }

    #endregion

    #region Continue Using 20 fish & VideoAd
    /// <summary>
    /// Clears game over and starts the revive at half speed.
    /// </summary>
    public void Revive()
    {
        GameController.instance.gameOver = false;
        GameController.instance.NewTry = false;

        gameOverScreen.GetComponent<AnimationUI>().Return();

        Time.timeScale = 0.5f;
        StartCoroutine("ReviveCo");
    }

    /// <summary>
    /// WaitForSeconds runs on scaled time, so at timeScale 0.5 this one-second wait lasts about two
    /// real seconds. After it the bird gets double lift, an upright pose and 3 seconds of
    /// invincibility.
    /// </summary>
    IEnumerator ReviveCo()
    {
        yield return new WaitForSeconds(1f);
        GameController.instance.SetActivePauseButton();
        Time.timeScale = 1f;
        rb2d.AddForce(new Vector2(0, upForce * 2));
        anim.SetBool("Die", false);
        transform.rotation = Quaternion.Euler(0, 0, 0);
        MakeInvicible(3f);
    }

    /// <summary>
    /// Works only while NewTry is set, and disables the continue button so the ad cannot be asked
    /// for twice; EnableButton turns it back on.
    /// </summary>
    public void VideoAd()
    {
        if (GameController.instance.NewTry)
        {
            FindObjectOfType<AdIntegration>().ShowVideoAd();
            GameController.instance.ContinueButtonPressed = true;
            continueButton.GetComponent<Button>().interactable = false;
        }
    }

    public void EnableButton()
    {
        continueButton.GetComponent<Button>().interactable = true;
    }

    #endregion

    void ToogleSprites(bool enable)
    {
        for (int i = 0; i < JJSprites.Length; i++)
        {
            JJSprites[i].SetActive(enable);
        }
    }

    public void StartGame()
    {
        GameController.instance.GameStarted();
        if (!GameMode2)
        {
            handler.StartSpawn();
        }
        else
        {
            FindObjectOfType<BobSpawn>().StartSpawning();
            FindObjectOfType<PowerUpSpawner>().StartSpawn();
        }
        // Freeing Y lets gravity and flaps move the bird, while X and rotation stay locked.
        rb2d.constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation;
    }

    /// <summary>
    /// Blinks ten times over about 3 seconds, then clears the dead and invincible flags only if no
    /// timed invincibility is still counting down.
    /// </summary>
    IEnumerator Invicibility()
    {
        int times = 0;

        while (times < 10)
        {
            ToogleSprites(false);
            yield return new WaitForSeconds(0.15f);
            ToogleSprites(true);
            yield return new WaitForSeconds(0.15f);
            times++;
            yield return null;
        }

        transform.rotation = Quaternion.Euler(0, 0, 0);

        if (invicibleTime <= 0)
        {
            isDead = false;
            invicible = false;
        }
    }

    #region PowerUp

    /// <summary>
    /// Each pass blinks once and takes 0.3 from the remaining time, so 3 seconds gives about ten
    /// blinks. Setting isDead makes the OnCollision handlers ignore contacts; invicible keeps flaps
    /// and trigger handling active.
    /// </summary>
    IEnumerator PowerInvincibility(float time)
    {
        isDead = true;
        invicible = true;
        invicibleTime = time;

        while (invicibleTime > 0f)
        {
            ToogleSprites(false);
            // When 0.15 s or less remains, the waits are skipped so the last pass ends at once.
            if (TimeIsEnough(invicibleTime))
            {
                yield return new WaitForSeconds(0.15f);
            }
            ToogleSprites(true);
            if (TimeIsEnough(invicibleTime))
            {
                yield return new WaitForSeconds(0.15f);
            }

            invicibleTime -= 0.3f;
            yield return null;
        }

        // Clearing both flags at the end also brings back a bird that had died before the revive.
        invicible = false;
        isDead = false;
    }

    bool TimeIsEnough(float time)
    {
        if (time > 0.15f)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// While invincible, calling again only resets the remaining time, so the effect is extended
    /// rather than run twice.
    /// </summary>
    public void MakeInvicible(float time)
    {
        if (invicible)
        {
            invicibleTime = time;
        }
        else
        {
            StartCoroutine(PowerInvincibility(time));
        }
    }


    void BreakShield()
    {
        // The child at index 11 is hidden, so this depends on the order of children in the bird's
        // hierarchy.
        transform.GetChild(11).gameObject.SetActive(false);
        MakeInvicible(3f);
        HasShield = false;
    }

    #endregion
}
