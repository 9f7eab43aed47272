/*
 * Each frame, unless paused, turns mouse or first-touch input into a press phase, raycasts at the
 * cursor and raises the event for that phase. The 2D camera is tried first, and the main camera is
 * used only when that ray hits nothing and the game status is Start. The hits are left in the
 * static ActiveObjects for event handlers to read.
 */
using UnityEngine;

public class InputController : MonoBehaviour
{

    private Camera Camera2D;
    public static InputController Instance;
    public static Vector3 CursorPosition;
    private NodeIndex mStartNodeIndex;
    public static GameObject[] ActiveObjects;
    /// <summary>
    /// Begins at Up, so the first unpressed frame moves it to UnPressed.
    /// </summary>
    private PressStates mPressState = PressStates.Up;

    public delegate void DownEventHandler();
    public delegate void EnterEventHandler();
    public delegate void UpEventHandler();

    public event DownEventHandler OnTouchDown;
    public event EnterEventHandler OnTouchStay;
    public event UpEventHandler OnTouchUp;

    public void Update()
    {
        if (Timer.Instance.Pause)
        {
            return;
        }

        GetPressedPosition();
        GetPressedState();
        ActiveObjects = GetPressedObjects(Camera2D);

        // Events fire only when the ray hits something, so a release over empty space raises no Up
        // event.
        if (ActiveObjects.Length > 0)
        {
            TriggerEvents();
            return;
        }

        if (LevelGenerator.Instance.StatusGame != GameStatus.Start)
        {
            return;
        }

        ActiveObjects = GetPressedObjects(Camera.main);

        if (ActiveObjects.Length > 0)
        {
            TriggerEvents();
            return;
        }
    }

    public void Init()
    {
        // Looks up the scene object named Camera to use for the 2D raycasts.
        Camera2D = GameObject.Find("Camera").GetComponent<Camera>();
        SplitController.Instance.Init();
    }

    void Awake()
    {
        Instance = this;
    }

    private bool IsPressed()
    {
        if (Input.GetMouseButton(0))
        {
            return true;
        }

        if (Input.touchCount > 0)
        {
            return true;
        }

        return false;
    }

    private void GetPressedPosition()
    {
        // A touch wins over the mouse; with neither pressed, CursorPosition keeps its last value.
        if (Input.touchCount > 0)
        {
            CursorPosition = Input.touches[0].position;
        }
        else if (Input.GetMouseButton(0))
        {
            CursorPosition = Input.mousePosition;
        }
    }

    private void GetPressedState()
    {
        var isPressed = IsPressed();

        // Phases advance one per frame: UnPressed, then Down on the first pressed frame, Stay
        // while held, Up on release, then UnPressed again; a press released right after Down goes
        // straight to Up.
        if (isPressed && mPressState == PressStates.UnPressed)
        {
            mPressState = PressStates.Down;
        }
        else if (isPressed && mPressState == PressStates.Down)
        {
            mPressState = PressStates.Stay;
        }
        else if (!isPressed && mPressState == PressStates.Stay)
        {
            mPressState = PressStates.Up;
        }
        else if (!isPressed && mPressState == PressStates.Up)
        {
            mPressState = PressStates.UnPressed;
        }
        else if (!isPressed && mPressState == PressStates.Down)
        {
            mPressState = PressStates.Up;
        }
    }

    private GameObject[] GetPressedObjects(Camera camera)
    {
        var ray = camera.ScreenPointToRay(CursorPosition);
        // Collects every collider along the ray, not only the nearest, and the array is empty when
        // nothing is hit.
        var hitObjects = Physics.RaycastAll(ray);
        var result = new GameObject[hitObjects.Length];

        for (var i = 0; i < hitObjects.Length; i++)
        {
            result[i] = hitObjects[i].collider.transform.gameObject;
        }

        return result;
    }

    private void TriggerEvents()
    {
        // UnPressed raises no event.
        if (mPressState == PressStates.Down)
        {
            OnTouchDown();
        }
        else if (mPressState == PressStates.Stay)
        {
            OnTouchStay();
        }
        else if (mPressState == PressStates.Up)
        {
            OnTouchUp();
        }
    }
}
