using UnityEngine;

/// <summary>
/// Throws the penguin's snowballs in mode 2 and keeps the combo of hits in a row.
/// </summary>
public class JJ_Shoot : MonoBehaviour
{
    public Sprite BulletSprite;
    public GameObject Bullet;
    public GameObject Seeker;
    // Set while the homing power-up runs.
    public bool Homing;

    private int combo;

    public void Shoot()
    {
        if (!GameController.instance.gameOver)
        {
            Instantiate(Homing ? Seeker : Bullet, transform.position, Quaternion.identity);
        }
    }

    public void IncreaseCombo()
    {
        combo++;
    }

    public void SetComboToZero()
    {
        combo = 0;
    }

    /// <summary>
    /// From the third hit in a row, each hit scores one point more.
    /// </summary>
    public void ComboPoints()
    {
        if (combo >= 3)
        {
            GameController.instance.BirdScored();
        }
    }
}
