/*
 * Moves a thrown projectile right and settles what it hits. A miss past x 10 resets the shooter's
 * combo. A hit on an Obstacle or Blast collider damages Bob, Bryan or Billy through their own
 * methods, or destroys anything else, then has the shooter tally combo points.
 */
using UnityEngine;

public class Bullet : MonoBehaviour 
{
    public GameObject SnowEffect;

    public float Speed;

    Rigidbody2D rigid;

    JJ_Shoot shooter;

	// Use this for initialization
	void Start () 
	{
        // The sprite and combo come from the first JJ_Shoot found, so one must be in the scene.
        shooter = FindObjectOfType<JJ_Shoot>();

        GetComponent<SpriteRenderer>().sprite = shooter.BulletSprite;

        rigid = GetComponent<Rigidbody2D>();

        rigid.AddForce(new Vector2(Speed, 0));
    }
	
	// Update is called once per frame
	void Update () 
	{
        transform.Rotate(0, 0, -300 * Speed * Time.deltaTime);

        if (this.transform.position.x > 10)
        {
            shooter.SetComboToZero();

            Destroy(this.gameObject);
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Obstacle" || other.tag == "Blast")
        {
            // Removing the collider first keeps a second overlap from hitting again before Destroy
            // completes at frame end.
            Destroy(this.gameObject.GetComponent<Collider2D>());
            Destroy(Instantiate(SnowEffect, this.transform.position, this.transform.rotation), 2);

            if(other.gameObject.GetComponent<BobBehaviour>() != null)
            {
                shooter.IncreaseCombo();
                other.gameObject.GetComponent<BobBehaviour>().Died();
                GameController.instance.BirdScored();
            }

            else if(other.gameObject.GetComponent<BryanBehaviour>() != null)
            {
                shooter.IncreaseCombo();
                other.gameObject.GetComponent<BryanBehaviour>().HitPoint();
            }

            else if (other.gameObject.GetComponent<BillyBehaviour>() != null)
            {
                shooter.IncreaseCombo();
                other.gameObject.GetComponent<BillyBehaviour>().Died();
            }

            else
            {
                Destroy(other.gameObject);      //The fish
            }

            
            shooter.ComboPoints();
            Destroy(this.gameObject);
        }
    }
}
