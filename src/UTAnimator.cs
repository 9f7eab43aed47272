/*
 * Tracks playback time for an interpolator. Update moves LocalTime forward while the animator is
 * both enabled and playing, and Animate reads the interpolator's value at that time. Past the
 * interpolator's Length the time returns to 0, and playback then goes on when cycled or stops when
 * not.
 */
using UnityEngine;

public class UTAnimator
{
    public UTAnimator()
    {
        IsCycled = false;
    }

    public UTAnimator(bool cycled)
    {
        IsCycled = cycled;
    }

    public UTAnimator(UTIInterpolator interpolator)
    {
        Interpolator = interpolator;
        IsCycled = false;
    }

    public UTAnimator(UTIInterpolator interpolator, bool cycled)
    {
        Interpolator = interpolator;
        IsCycled = cycled;
    }

    public UTIInterpolator Interpolator { get; set; }

    public float LocalTime { get; private set; }

    public bool IsCycled { get; set; }

    public void Update(float deltaTime)
    {
        // IsEnabled starts false, so Update does nothing until it is set, even after Play.
        if (!IsEnabled)
            return;

        if (!IsPlaing)
            return;
   
        LocalTime += deltaTime;

        // The overshoot is dropped: with Length 2, a step from 1.9 to 2.3 restarts at 0, not at
        // 0.3.
        if (LocalTime > Interpolator.Length)
        {
            if (IsCycled)
            {
                Restart();
            }
            else
            {
                Stop();
            }
        }
    }

    // playback control

    public void Play()
    {
        IsPlaing = true;
    }

    public void Pause()
    {
        IsPlaing = false;
    }

    public void Stop()
    {
        IsPlaing = false;
        LocalTime = 0;
    }

    public void Restart()
    {
        IsPlaing = true;
        LocalTime = 0;
    }

    public float Animate()
    {
        return Interpolator.Interpolatate(LocalTime);
    }

    public bool IsPlaing { get; private set; }

    public bool IsEnabled { get; set; }
}
