using System.Collections;
using UnityEngine;

/// <summary>
/// Enemy that comes in with the waves. One hit kills it, and it scores its own point.
/// </summary>
public class BillyBehaviour : MonoBehaviour
{
    private Animator anim;

    void Start()
    {
        anim = GetComponent<Animator>();
    }

    void Update()
    {
        // Past x = -12 Billy is off screen and removed without dying.
        if (transform.position.x < -12)
        {
            Destroy(gameObject);
        }
    }

    public void Died()
    {
        // Only the first hit counts.
        if (anim.GetBool("Death"))
        {
            return;
        }

        anim.SetBool("Death", true);
        GetComponent<Collider2D>().enabled = false;
        PlayGamesScript.IncrementAchievement("YOUR_ACHIEVEMENT_ID_1", 1);
        PlayGamesScript.IncrementAchievement("YOUR_ACHIEVEMENT_ID_2", 1);
        PlayGamesScript.IncrementAchievement("YOUR_ACHIEVEMENT_ID_3", 1);

        // The snowballs don't score Billy.
        GameController.instance.BirdScored();
        FindObjectOfType<SoundsManagment>().PlaySound(8);
        StartCoroutine("FallDown");
    }

    IEnumerator FallDown()
    {
        while (transform.position.y > -6)
        {
            transform.Translate(new Vector2(0, -7) * Time.deltaTime);
            yield return null;
        }

        Destroy(gameObject);
    }
}
