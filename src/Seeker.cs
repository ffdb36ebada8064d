/*
 * Acts as a trigger that catches the first obstacle it touches, stops detecting, and gives that
 * obstacle to its child SeekingBullet as the target. ReAdd turns detection back on once the bullet
 * has lost its target.
 */
using UnityEngine;

public class Seeker : MonoBehaviour
{
    SeekingBullet Bullet;
    bool active = true;
    private void Start()
    {
        Bullet = GetComponentInChildren<SeekingBullet>();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Obstacle")
        {
            GetComponent<Collider2D>().enabled = false;

            Destroy(GetComponent<Rigidbody2D>());

            Bullet.target = other.transform;
            active = false;
        }
    }

    public void ReAdd()
    {
        if (active)
            return;

        active = true;
        GetComponent<Collider2D>().enabled = true;

        // A kinematic Rigidbody2D is added again so this collider can raise trigger events once
        // more.
        gameObject.AddComponent<Rigidbody2D>();
        GetComponent<Rigidbody2D>().isKinematic = true;
    }
}
