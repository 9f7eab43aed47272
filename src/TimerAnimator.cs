/*
 * Shows on a UILabel the gap between now and the timer's Time as minutes and seconds, refreshed
 * once a second by rescheduling itself with Invoke.
 */
using UnityEngine;
using System;

public class TimerAnimator : MonoBehaviour
{
    UILabel mLabel;
    TemplateTimer mTimer;

    // Public

    public void Initialize(UILabel label, TemplateTimer timer)
    {
        mLabel = label;
        mTimer = timer;
        OnUpdate();
    }

    // Private

    void OnUpdate()
    {
        if (mTimer != null && mLabel != null)
        {
            TimeSpan difference = DateTime.UtcNow - mTimer.Time;
            // Absolute values show the gap without a sign either way: 75 seconds before or after
            // Time both read 01:15.
            mLabel.text = string.Format("{0:D2}:{1:D2}", Math.Abs((int)difference.TotalMinutes), Math.Abs(difference.Seconds));
        }

        Invoke("OnUpdate", 1f);
    }
}
