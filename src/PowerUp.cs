using UnityEngine;

/// <summary>
/// A power-up to pick up in mode 2. Its sprite is also its timer's icon.
/// </summary>
public class PowerUp : MonoBehaviour
{
    public enum Kind
    {
        Shield,
        Invincibility,
        Homing
    }

    public Kind kind;
    // Seconds, for the timed kinds.
    public float duration = 5f;

    public void Activate()
    {
        bird penguin = FindObjectOfType<bird>();
        if (kind == Kind.Shield)
        {
            // Child 11 is the shield that bird.BreakShield hides.
            penguin.HasShield = true;
            penguin.transform.GetChild(11).gameObject.SetActive(true);
        }
        else
        {
            if (kind == Kind.Invincibility)
            {
                penguin.MakeInvicible(duration);
            }
            else
            {
                FindObjectOfType<JJ_Shoot>().Homing = true;
            }
            FindObjectOfType<PowerUpHandler>().StartTimer(kind, GetComponent<SpriteRenderer>().sprite, duration);
        }

        Destroy(gameObject);
    }
}
