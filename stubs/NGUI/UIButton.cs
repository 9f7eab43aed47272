// Stand-in for the NGUI UI library: buttons. Clicks arrive as the OnClick/OnPress messages a driver
// sends to the GameObject; the button itself only keeps its enabled state.
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public bool isEnabled { get; set; } = true;
}

public class UIImageButton : MonoBehaviour
{
    public bool isEnabled { get; set; } = true;
}
