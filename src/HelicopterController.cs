/*
 * Flies a helicopter in from the left edge to hover beside a random victim, drops a set number of
 * hunters there, then accelerates away to the right and deactivates itself. A delegate holds the
 * behavior run on each physics step, and each SetXState method swaps it, so the flow goes Init,
 * Down, Drop, Up. Arrival and exit are found by self-rescheduling checks on
 * HelicopterPauseController timers, which each state change cancels first. Generate sets the
 * hunter count and restarts the flight.
 */
using UnityEngine;

public class HelicopterController : MonoBehaviour, IWaveGenerator
{
    public GameObject Shadow;
    private GameObject mShadow;
    private int AmountHunters;
    private bool IsRandomDropPoint = true;
    private float FlyHeight = 9;
    private float DropHeight = 5.2f;
    private delegate void HelicopterBehaiorDelegate();
    private HelicopterBehaiorDelegate HelicopterBehavior;
    private Vector3 StartPoint;
    private Vector3 DropPoint;
    /// <summary>
    /// The helicopter hovers here, 2 units along x from DropPoint, where the hunters are placed.
    /// </summary>
    private Vector3 DropPointHelicopter;
    private Vector3 EndPoint;
    private float mDistanceStartDrop;
    private float mDistanceDropEnd;
    private Animator mAnimator;
    public HelicopterStates mState;
    private float mSpeed = 40f;
    private float mAcceleration = 4f;
    private float mTimer;
    private float TimeToDrop;
    private Vector3 mDirection = new Vector3();


    public void MoveTo(Vector3 to, int speed)
    {
        Move(transform.position, to, speed);
    }

    public void Move(Vector3 from, Vector3 to, int speed)
    {
        HelicopterFlightAudioPlay();
        mAnimator.SetTrigger("Move");
        // Vector3.Lerp clamps its factor to 0..1, so a speed of 1 or more puts the helicopter at
        // to, and 0 leaves it at from.
        transform.position = Vector3.Lerp(from, to, speed);
    }

    public void Init()
    {
        mSpeed = 30f;
        transform.position = StartPoint;
        SetInitState();
    }

    void OnEnable()
    {
        mSpeed = 30f;
        // A fresh shadow is made on every enable and destroyed in OnDisable, so the object can be
        // enabled again for another flight.
        mShadow = Instantiate(Shadow);
        transform.position = StartPoint;
        SetInitState();
        mAnimator.enabled = true;
    }

    protected void OnDisable()
    {
        Destroy(mShadow);
        HelicopterPauseController.Instance.CancelInvokeTimer(gameObject);
    }

    public void Generate(int count)
    {
        AmountHunters = count;
        Init();
    }

    void SetInitState()
    {
        HelicopterPauseController.Instance.CancelInvokeTimer(gameObject);
        mState = HelicopterStates.Init;
        HelicopterBehavior = InitBehavior;
        var width = SurfaceGenerator.Instance.NodeSize * SurfaceGenerator.Instance.NodesCountX;
        // StartX equals the full board width: with NodeSize 2 and NodesCountX 10 the width is 20,
        // so the flight runs from x -20 to x 20 at FlyHeight.
        var StartX = width / 2 + width / 2;
        StartPoint = new Vector3(-StartX, FlyHeight, 0);

        if (IsRandomDropPoint)
        {
            var victims = BotVictim.GetVictims();
            var index = Random.Range(0, victims.Count);
            var target = victims[index];
            DropPoint = new Vector3(target.transform.position.x, DropHeight, target.transform.position.z);
            DropPointHelicopter = DropPoint + new Vector3(2, 0, 0);
        }
        else
        {
            DropPoint = new Vector3(0, DropHeight, 0);
            DropPointHelicopter = new Vector3(2, DropHeight, 0);
        }

        EndPoint = new Vector3(StartX, FlyHeight, 0);
        mAnimator = gameObject.GetComponent<Animator>();
        // The Init state lasts only within this call because SetDownState follows at once, and
        // mAnimator is fetched just above because SetDownState sets a trigger on it.
        SetDownState();
    }

    void SetDownState()
    {
        // Measured once, from the current position; Down divides by it to turn mSpeed into a
        // fraction of the remaining path.
        mDistanceStartDrop = Vector3.Distance(transform.position, DropPointHelicopter);
        HelicopterPauseController.Instance.CancelInvokeTimer(gameObject);
        mState = HelicopterStates.Down;
        HelicopterBehavior = DownBehavior;
        mAnimator.SetTrigger("Stop");
        CheckDropProcess();
    }

    void SetDropState()
    {
        HelicopterPauseController.Instance.CancelInvokeTimer(gameObject);
        mAnimator.SetTrigger("Move");
        mState = HelicopterStates.Drop;
        HelicopterBehavior = DropBehavior;
    }

    public void SetUpState()
    {
        mDistanceDropEnd = Vector3.Distance(EndPoint, DropPointHelicopter);
        // Direction and distance are taken from the hover point, not the current position, and
        // speed restarts at 0 so that Up accelerates from rest.
        mDirection = (EndPoint - DropPointHelicopter).normalized;
        mSpeed = 0f;
        HelicopterPauseController.Instance.CancelInvokeTimer(gameObject);
        mState = HelicopterStates.Up;
        HelicopterBehavior = UpBehavior;
        CheckEndProcess();
    }

    private void CheckDropProcess()
    {
        // Within 2 units of the hover point counts as arrived. Until then the check keeps
        // rescheduling itself; each SetXState cancels the timer before a new one starts.
        if (Vector3.Distance(transform.position, DropPointHelicopter) < 2)
        {
            SetDropState();
            return;
        }

        HelicopterPauseController.Instance.InvokeTimer(gameObject, CheckDropProcess, Lib.RandomizeTimer(.04f));
    }

    private void CheckEndProcess()
    {
        // The flight ends once the helicopter is farther from the hover point than EndPoint is,
        // that is, once it has passed EndPoint.
        if (Vector3.Distance(transform.position, DropPointHelicopter) > Vector3.Distance(EndPoint, DropPointHelicopter))
        {
            HelicopterPauseController.Instance.CancelInvokeTimer(gameObject);
            gameObject.SetActive(false);
            return;
        }

        HelicopterPauseController.Instance.InvokeTimer(gameObject, CheckEndProcess, Lib.RandomizeTimer(0.01f));
    }

    private void InitBehavior()
    {
    }

    private void DownBehavior()
    {
        Down();
        mShadow.transform.position = new Vector3(transform.position.x, mShadow.transform.position.y, transform.position.z);
    }

    private void DropBehavior()
    {
        CreateHunter();
        mShadow.transform.position = new Vector3(transform.position.x, mShadow.transform.position.y, transform.position.z);
    }

    private void UpBehavior()
    {
        Up();
        mShadow.transform.position = new Vector3(transform.position.x, mShadow.transform.position.y, transform.position.z);
    }

    void FixedUpdate()
    {
        // The current state's behavior runs once per physics step, and nothing moves or drops
        // while the game timer is paused.
        if (Timer.Instance.Pause)
            return;

        HelicopterBehavior();
    }

    void Down()
    {
        var rotationAngle = Quaternion.LookRotation(DropPointHelicopter - transform.position);
        transform.rotation = Quaternion.Lerp(transform.rotation, rotationAngle, Time.deltaTime * 2);
        // Each step closes Time.deltaTime * mSpeed / mDistanceStartDrop of the remaining gap, so
        // the helicopter slows as it nears: with mSpeed 30, a distance of 30 and a 0.02 s step, it
        // closes 2% of the gap per step.
        transform.position = Vector3.Lerp(transform.position, DropPointHelicopter, Time.deltaTime * mSpeed / mDistanceStartDrop);
    }

    void Up()
    {
        var rotationAngle = Quaternion.LookRotation(EndPoint - transform.position);
        transform.rotation = Quaternion.Lerp(transform.rotation, rotationAngle, Time.deltaTime * 2);

        // Speed grows by mAcceleration (4) per second from 0 along the direction fixed in
        // SetUpState, while the rotation turns toward EndPoint on its own.
        mSpeed = mSpeed + mAcceleration * Time.deltaTime;
        transform.position = transform.position + mDirection * mSpeed * Time.deltaTime;
    }

    private void CreateHunter()
    {
        // One hunter is placed per physics step; once all are out, the helicopter waits until 0.3
        // s after the last one before climbing.
        if (AmountHunters == 0 && mState == HelicopterStates.Drop)
        {
            if (Time.time >= mTimer)
            {
                SetUpState();
            }

            return;
        }

        var hunter = PoolManagerHunter.Instance.GetObjectByRandom() as BotHunter;
        hunter.SetStateInit(new Vector3(DropPoint.x, hunter.transform.position.y, DropPoint.z));
        AmountHunters--;
        mTimer = Time.time + 0.3f;
    }

    private void HelicopterFlightAudioPlay()
    {
        AudioController.Instance.PlayAudio("HelicopterFlight");
    }
}
