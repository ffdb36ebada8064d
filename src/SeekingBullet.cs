/*
 * A projectile that homes on the obstacle its parent Seeker assigned, turning to face it while
 * moving at twice Speed. When it has no target, it asks the parent Seeker to search again. When it
 * hits an obstacle or blast, it spawns a snow effect, applies the hit according to the enemy type,
 * updates the JJ_Shoot combo and destroys itself. If it flies past x = 10, it resets the combo
 * instead.
 */
using UnityEngine;

public class SeekingBullet : MonoBehaviour
{
    public GameObject SnowEffect;
    public float Speed;
    public Transform target;
    bool seekerAgain;

    JJ_Shoot shooter;

    void Start()
    {
        shooter = FindObjectOfType<JJ_Shoot>();
    }
    void Update()
    {
        // points towards target
        if (target != null)
        {
            transform.position = Vector2.MoveTowards(transform.position, target.position, Speed * 2 * Time.deltaTime);
            Vector3 diff = target.position - transform.position;
            float angle = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;
            transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        }
        else
        {
            // A null target also covers a target that Unity has destroyed. While the Seeker is
            // still active, ReAdd returns early, so calling it on every such frame changes nothing
            // after the first call.
            seekerAgain = true;
        }

        if (seekerAgain)
        {
            transform.parent.GetComponent<Seeker>().ReAdd();
            seekerAgain = false;
        }

        // if we've gone far enough to the right, destroy ourselves
        if (transform.position.x > 10)
        {
            shooter.SetComboToZero();
            Destroy(gameObject);
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Obstacle" || other.tag == "Blast")
        {
            //Effect
            Destroy(gameObject.GetComponent<Collider2D>());
            // The spawned snow effect is destroyed 2 seconds later.
            Destroy(Instantiate(SnowEffect, transform.position, transform.rotation), 2);

            //Points
            if (other.gameObject.GetComponent<BobBehaviour>() != null)
            {
                shooter.IncreaseCombo();
                other.gameObject.GetComponent<BobBehaviour>().Died();
                GameController.instance.BirdScored();
            }
            else if (other.gameObject.GetComponent<BryanBehaviour>() != null)
            {
                shooter.IncreaseCombo();
                // Bryan takes a hit through HitPoint rather than dying at once. Any obstacle
                // without one of these three components is simply destroyed.
                other.gameObject.GetComponent<BryanBehaviour>().HitPoint();
            }
            else if (other.gameObject.GetComponent<BillyBehaviour>() != null)
            {
                shooter.IncreaseCombo();
                other.gameObject.GetComponent<BillyBehaviour>().Died();
            }
            else
                Destroy(other.gameObject);

            // ComboPoints runs after every hit, whatever the enemy type.
            shooter.ComboPoints();
            Destroy(gameObject);
        }
    }
}
