/*
 * Drives a shrinking bar for a power-up. StartTimer restarts the Countdown coroutine, which scales
 * TimeTr horizontally by the remaining fraction. Once that fraction falls below 0, it calls Stop,
 * which reports this timer's number to PowerUpHandler.
 */
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour
{
    public RectTransform TimeTr;
    public Image IconObj;
    public float Duration = 0;
    public float TimeLeft;
    public int number;

    public void Stop()
    {
        Duration = 0;
        StopCoroutine("Countdown");
        FindObjectOfType<PowerUpHandler>().StopTimer(number);
    }
    
    public void SetDuration(float _duration)
    {
        Duration = _duration;
    }

    public float GetDuration()
    {
        return Duration;
    }

    public float GetTimeLeft()
    {
        return TimeLeft;
    }

    public Sprite GetIcon()
    {
        return IconObj.sprite;
    }

    public void StartTimer(Sprite Icon, float timeLeft, float duration)
    {
        IconObj.sprite = Icon;
        TimeLeft = timeLeft;
        Duration = duration;
        StopCoroutine("Countdown");
        StartCoroutine("Countdown");
    }

    System.Collections.IEnumerator Countdown()
    {
        // A TimeLeft equal to Duration marks a fresh start and becomes 1. Any other value is used
        // as a fraction that is already normalized.
        if (TimeLeft == Duration)
        {
            TimeLeft = TimeLeft / Duration;
        }
        while (TimeLeft >= 0)
        {
            TimeTr.localScale = new Vector2(TimeLeft, TimeTr.localScale.y);
            // Subtracting deltaTime / Duration empties the bar in Duration seconds. With a
            // Duration of 5, the bar loses 0.2 per second.
            TimeLeft -= Time.deltaTime / Duration;
            yield return null;
        }

        Stop();
    }
}
