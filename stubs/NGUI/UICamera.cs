// Stand-in for the NGUI UI library: the event camera. It turns the touch (or the mouse button) into
// NGUI's messages on the object whose collider lies under it: OnPress(true) when the touch begins,
// OnDrag while it moves, OnPress(false) when it ends, then OnClick if it ends over the same object.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    /// <summary>The camera and the screen point of the touch being handled.</summary>
    public static Camera currentCamera;
    public static Vector2 lastTouchPosition;

    Camera mCamera;
    GameObject mPressed;
    bool mWasDown;

    void Awake()
    {
        mCamera = GetComponent<Camera>();
    }

    GameObject Hovered(Vector3 position)
    {
        RaycastHit hit;
        return Physics.Raycast(mCamera.ScreenPointToRay(position), out hit, float.PositiveInfinity, Physics.DefaultRaycastLayers) ? hit.collider.gameObject : null;
    }

    void Update()
    {
        bool down = Input.touchCount > 0 || Input.GetMouseButton(0);
        Vector3 position = Input.touchCount > 0 ? (Vector3)Input.touches[0].position : Input.mousePosition;
        Vector2 delta = position - (Vector3)lastTouchPosition;
        currentCamera = mCamera;
        lastTouchPosition = position;
        if (down && !mWasDown)
        {
            mPressed = Hovered(position);
            if (mPressed != null) mPressed.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        }
        else if (down && mPressed != null && (Vector3)delta != Vector3.zero)
        {
            mPressed.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
        }
        else if (!down && mWasDown && mPressed != null)
        {
            GameObject pressed = mPressed;
            mPressed = null;
            pressed.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            if (Hovered(position) == pressed) pressed.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
        }
        mWasDown = down;
    }
}
