/*
 * Moves its object left every frame at scrollSpeed units per second, switching to the game's speed
 * when that is faster. It can also swap the sprite on its first two children.
 */
using UnityEngine;

public class ScrollingObject : MonoBehaviour
{
    public float scrollSpeed = -1.5f;

    void Start()
    {
        // Speeds are negative, so a lower value is faster to the left. For example, a game speed
        // of -3 replaces the default of -1.5.
        if (GameController.instance.scrollSpeed < scrollSpeed)
        {
            scrollSpeed = GameController.instance.scrollSpeed;
        }
    }

    void Update()
    {
        transform.Translate(new Vector3(scrollSpeed, 0, 0) * Time.deltaTime);
    }

    public void ChangeSprite(Sprite spr)
    {
        //The BackGround
        transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = spr;
        transform.GetChild(1).GetComponent<SpriteRenderer>().sprite = spr;
    }
}
