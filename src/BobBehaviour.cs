/*
 * Drives one scrolling enemy that shoots and can be killed. Once its x passes a random threshold,
 * it plays an attack and releases its child Blast as a separate scrolling object. Died turns off
 * its colliders, counts achievements, plays sounds, spawns an explosion and makes it fall off
 * screen. ShootTime doubles as a death marker.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class BobBehaviour : MonoBehaviour 
{
    public Transform Blast;

    /// <summary>
    /// Integer x threshold from Random.Range(-2, 10), so -2 through 9: a Bob shoots when it scrolls
    /// past it.
    /// </summary>
    private int ShootTime;

    private bool HasShot;

    private Animator anim;

    [SerializeField] private GameObject ExplosionEffect;

	// Use this for initialization
	void Start ()
    { 
        HasShot = false;
        // The Animator is on the first child, so the prefab must keep that child first.
        anim = transform.GetChild(0).GetComponent<Animator>();
        //Random shoot time for the bob
        ShootTime = Random.Range(-2, 10);
    }
	
	// Update is called once per frame
	void Update ()
    {
		if(this.transform.position.x < - 12)
        {
            Destroy(this.gameObject);
        }
        else if(this.transform.position.x < ShootTime && !HasShot)
        {
            this.StartCoroutine("Shoot");
            HasShot = true;
        }
    }

    public void Died()
    {
        // The Death flag turns repeat hits into no-ops, so achievements and sounds fire once.
        if(anim.GetBool("Death"))
        {
            return;
        }

        anim.SetBool("Death", true);

        //Destroy this object colliders
        GetComponent<BoxCollider2D>().enabled = false;
        GetComponent<CircleCollider2D>().enabled = false;
        PlayGamesScript.IncrementAchievement("YOUR_ACHIEVEMENT_ID_1", 1);
        PlayGamesScript.IncrementAchievement("YOUR_ACHIEVEMENT_ID_2", 1);
        PlayGamesScript.IncrementAchievement("YOUR_ACHIEVEMENT_ID_3", 1);

        // Shoot reads -12 as dead and skips releasing the blast. Update checks x < -12 first, so
        // its shoot branch cannot fire again either.
        ShootTime = -12;

        FindObjectOfType<SoundsManagment>().PlaySound(8);
        //Destroy this objects scrippt
        Destroy(this.GetComponent<ScrollingObject>());

        Destroy(Instantiate(ExplosionEffect, new Vector2(this.transform.position.x - 0.5f, 
            this.transform.position.y), this.transform.rotation), 2);


        FindObjectOfType<SoundsManagment>().PlaySound(10);
        StartCoroutine("FallDown");
    }

    IEnumerator FallDown()
    {
        while (transform.position.y > -6)
        {
            transform.Translate(new Vector2(0, -7) * Time.deltaTime);

            yield return null;
        }

        Destroy(this.gameObject);
    }

    IEnumerator Shoot()
    {
        anim.SetBool("Attack", true);

        yield return new WaitForSeconds(0.5f);

        //This is the case where the bob hasn't died
        if (ShootTime != -12)
        {
            //Makes him normal
            Blast.rotation = Quaternion.Euler(0, 0, 0);

            anim.SetBool("Attack", false);

            // Unparenting lets the blast move on its own and outlive the Bob. If the Bob died
            // during the 0.5 s wait, the blast stays a child.
            Blast.transform.parent = null;

            Blast.gameObject.AddComponent<ScrollingBackGround>();

            Blast.GetComponent<ScrollingBackGround>().speed = -2 + GameController.instance.scrollSpeed;

            this.StartCoroutine("SortBlast");
            Destroy(Blast.gameObject, 4);
        }
    }

    IEnumerator SortBlast()
    {
        yield return new WaitForSeconds(0.3f);

        if(Blast != null)
            Blast.GetComponent<SpriteRenderer>().sortingOrder = 2;
    }

    public void StopAnimations()
    {
        anim.enabled = false;
    }
}
