// Stand-in for the NGUI UI library: progress bar, slider and toggle. Setting value to a different
// value fires every delegate in onChange, as the game's bindings rely on.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();

    private float mValue = 1f;

    /// <summary>Kept within 0..1.</summary>
    public float value
    {
        get { return mValue; }
        set
        {
            float clamped = value < 0f ? 0f : (value > 1f ? 1f : value);
            if (clamped == mValue) return;
            mValue = clamped;
            EventDelegate.Execute(onChange);
        }
    }
}

public class UISlider : UIProgressBar
{
}

public class UIToggle : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();

    private bool mValue;

    public bool value
    {
        get { return mValue; }
        set
        {
            if (value == mValue) return;
            mValue = value;
            EventDelegate.Execute(onChange);
        }
    }
}
