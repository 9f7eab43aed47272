// Stand-in for the NGUI UI library: buttons. Clicks arrive as the OnClick/OnPress messages the event
// camera sends to the GameObject under the touch; a disabled image button turns its collider off, so
// the touch passes it by.
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public bool isEnabled { get; set; } = true;
}

public class UIImageButton : MonoBehaviour
{
    bool mEnabled = true;

    public bool isEnabled
    {
        get { return mEnabled; }
        set
        {
            mEnabled = value;
            Collider button = GetComponent<Collider>();
            if (button != null) button.enabled = value;
        }
    }
}
