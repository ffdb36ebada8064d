using UnityEngine;

/// <summary>
/// A fish to catch, or in mode 2 a flying one to dodge. Past x = -12 it is off screen and removed.
/// </summary>
public class Fish : MonoBehaviour
{
    void Update()
    {
        if (transform.position.x < -12)
        {
            Destroy(gameObject);
        }
    }

    public void isCollected()
    {
        GameController.instance.fish++;
        Destroy(gameObject);
    }
}
