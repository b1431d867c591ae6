using UnityEngine;

/// <summary>
/// Counts a duration down as Update is given the time that passed.
/// </summary>
public class Timer
{
    private float duration;
    private float remaining;

    /// <summary>
    /// A timer made with StartElapsed set starts with nothing left.
    /// </summary>
    public Timer(float Duration, bool StartElapsed = false)
    {
        duration = Duration;
        remaining = StartElapsed ? 0f : Duration;
    }

    public void Update(float DeltaTime)
    {
        remaining -= DeltaTime;
    }

    public bool GetIsElapsed()
    {
        return remaining <= 0f;
    }

    /// <summary>
    /// 0 at the start of the duration, 1 once it has run out.
    /// </summary>
    public float GetElapsedAsPercent()
    {
        if (duration <= 0f)
        {
            return 1f;
        }

        return Mathf.Clamp((duration - remaining) / duration, 0f, 1f);
    }

    public void Reset()
    {
        remaining = duration;
    }

    public void SetRemaining(float Seconds)
    {
        remaining = Seconds;
    }
}
