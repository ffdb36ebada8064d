using UnityEngine;

/// <summary>
/// The game-over screen: GameController shows it on death, and a continue hides it again.
/// </summary>
public class AnimationUI : MonoBehaviour
{
    public void Return()
    {
        gameObject.SetActive(false);
    }
}
