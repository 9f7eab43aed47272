// Stand-in for the NGUI UI library: progress bar, slider and toggle. Setting value to a different
// value fires every delegate in onChange, as the game's bindings rely on. A press or a drag on a
// slider sets its value from where the touch lies along its box collider (0 at the left end, 1 at
// the right); a click on a toggle flips it.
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
    void OnPress(bool pressed)
    {
        if (pressed) ValueAt(UICamera.lastTouchPosition);
    }

    void OnDrag(Vector2 delta)
    {
        ValueAt(UICamera.lastTouchPosition);
    }

    /// <summary>The touch projected on the line between the collider's two ends on the screen.</summary>
    void ValueAt(Vector2 touch)
    {
        BoxCollider box = GetComponent<BoxCollider>();
        Vector2 left = UICamera.currentCamera.WorldToScreenPoint(transform.TransformPoint(box.center - new Vector3(box.size.x / 2, 0, 0)));
        Vector2 right = UICamera.currentCamera.WorldToScreenPoint(transform.TransformPoint(box.center + new Vector3(box.size.x / 2, 0, 0)));
        Vector3 along = right - left;
        value = Vector3.Dot(touch - left, along) / along.sqrMagnitude;
    }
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

    void OnClick()
    {
        value = !value;
    }
}
