/*
 * Runs a hopping enemy that takes several hits. Each contact with an untagged collider turns
 * scrolling on, and 2 seconds later it jumps with scrolling off. HitPoint lowers Health, knocking
 * off a copy of the hat at 1. At 0 it strips its colliders, scores twice and sinks off screen
 * through the same FallDown used for the hat.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BryanBehaviour : MonoBehaviour 
{
    public int Health;

    private Rigidbody2D rigid;

    private Animator anim;

    public BoxCollider2D SecondBox;

    /// <summary>
    /// Gates the landing trigger. It is cleared for 2.2 s after each landing and again on death.
    /// </summary>
    bool JumpCoolness = true;

    public GameObject hat;

    ScrollingObject scroll;

	// Use this for initialization
	void Start () 
    {
        anim = GetComponent<Animator>();

        rigid = GetComponent<Rigidbody2D>();

        scroll = GetComponent<ScrollingObject>();
    }
	
	// Update is called once per frame
	void Update () 
    {
        if (this.transform.position.x < -12)
        {
            Destroy(this.gameObject);
        }
		
	}

    public void HitPoint()
    {
        Health--;
        // Exact match: with Health 2 the first hit drops the hat and the second kills, while
        // starting at 1 skips the hat.
        if(Health == 1)
        {
            GameObject FallingHat = Instantiate(hat, hat.transform.position, hat.transform.rotation);

            hat.SetActive(false);

            FallingHat.AddComponent<Rigidbody2D>();

            FallingHat.GetComponent<Rigidbody2D>().AddForce(new Vector2(0, 100));

            StartCoroutine(FallDown(FallingHat.transform));
            Destroy(FallingHat, 5);
        }

        if(Health <= 0)
        {
            PlayGamesScript.IncrementAchievement("YOUR_ACHIEVEMENT_ID_1", 1);
            PlayGamesScript.IncrementAchievement("YOUR_ACHIEVEMENT_ID_2", 1);
            PlayGamesScript.IncrementAchievement("YOUR_ACHIEVEMENT_ID_3", 1);

            anim.SetBool("Dead", true);

            rigid.AddForce(new Vector2(0, -40));

            Destroy(this.GetComponent<BoxCollider2D>());
            Destroy(this.GetComponent<CircleCollider2D>());
            Destroy(SecondBox);

            
            FindObjectOfType<SoundsManagment>().PlaySound(7);

            // Stops a later collision from starting Disable, which would re-enable scrolling and
            // launch the dying body.
            JumpCoolness = false;
            StartCoroutine(FallDown(this.transform));

            GameController.instance.BirdScored();
            GameController.instance.BirdScored();
        }
    }

    IEnumerator FallDown(Transform obj)
    {
        while (obj.transform.position.y > -6)
        {
            obj.transform.Translate(new Vector2(0, -2) * Time.deltaTime);

            yield return null;
        }

        Destroy(obj.gameObject);
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if(other.gameObject.tag == "Untagged" && JumpCoolness)
        {
            this.StartCoroutine("Disable");
        }
    }

    IEnumerator Disable()
    {
        JumpCoolness = false;

        scroll.enabled = true;

        this.StartCoroutine("WaitForAnotherJump");

        // The 2.2 s cooldown outlasts the 2 s jump delay, so contact still present when the jump
        // fires cannot restart the cycle.
        yield return new WaitForSeconds(2.2f);

        JumpCoolness = true;

    }

    IEnumerator WaitForAnotherJump()
    {
        anim.SetBool("isGrounded", true);

        yield return new WaitForSeconds(2);

        AddForce();
    }

    private void AddForce()
    {
        rigid.AddForce(new Vector2(0, 600));

        anim.SetBool("isGrounded", false);

        scroll.enabled = false;
    }
}
