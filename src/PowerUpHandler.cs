using UnityEngine;

/// <summary>
/// Keeps one timer bar for each running power-up, packed from the first bar.
/// </summary>
public class PowerUpHandler : MonoBehaviour
{
    public Timer[] Timers;

    // The kind each bar serves.
    private PowerUp.Kind[] kinds;

    void Awake()
    {
        kinds = new PowerUp.Kind[Timers.Length];
    }

    public void StartTimer(PowerUp.Kind kind, Sprite icon, float duration)
    {
        // The running bars come first, so this stops at the bar of this kind or else the first free one.
        int bar = 0;
        while (Timers[bar].GetDuration() > 0 && kinds[bar] != kind)
        {
            bar++;
        }

        kinds[bar] = kind;
        Timers[bar].gameObject.SetActive(true);
        Timers[bar].StartTimer(icon, duration, duration);
    }

    public void StopTimer(int number)
    {
        if (kinds[number] == PowerUp.Kind.Homing)
        {
            FindObjectOfType<JJ_Shoot>().Homing = false;
        }

        // Each running bar after this one moves down one place.
        int last = number;
        while (last + 1 < Timers.Length && Timers[last + 1].GetDuration() > 0)
        {
            Timer next = Timers[last + 1];
            kinds[last] = kinds[last + 1];
            Timers[last].StartTimer(next.GetIcon(), next.GetTimeLeft(), next.GetDuration());
            last++;
        }

        // Freed without Stop, which would report here again.
        Timers[last].SetDuration(0);
        Timers[last].gameObject.SetActive(false);
    }
}
