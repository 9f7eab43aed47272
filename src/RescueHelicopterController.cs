/*
 * Flies a rescue helicopter from the left of the board to a victim's trap and removes the trap. It
 * then flies to a random free tile, marks it with a cross, places a pooled victim there with a
 * sardine bonus, and finally flies back and deactivates. Each SetXState method swaps the behavior
 * delegate run in FixedUpdate and starts a polled distance check on HelicopterPauseController
 * timers that moves on to the next state. VictimTargetTrap and Hash must be set before Init. If
 * the game has left the Start status, or no tile is free, it leaves without placing a victim.
 */
using UnityEngine;
using System.Collections.Generic;

public class RescueHelicopterController : MonoBehaviour
{
    public GameObject Shadow;
    private GameObject mShadow;
    public RescueHelicopterStates mState;
    private delegate void RescueHelicopterBehaviorDelegate();
    private RescueHelicopterBehaviorDelegate RescueHelicopterBehavior;
    private Vector3 StartPoint;
    private Vector3 EndPoint;
    private Animator mAnimator;
    public float DropHeight = 5f;
    public float FlyHeight = 7f;
    [HideInInspector]
    public float SpeedFactor = 0.3f;
    public float DestroyTrapDistance = 3f;
    public float CreateVictimDistance = 4.5f;
    /// <summary>
    /// Multiplies the distance in Move to give a target speed, which is then clamped between
    /// MinSpeed and MaxSpeed; with both at the default 10, the target is always 10.
    /// </summary>
    public float SpedFactor = 1f;
    public float MaxSpeed = 10f;
    public float MinSpeed = 10f;
    public float RotateSpeed = 10f;
    public float DestroyDistance = 25f;
    public GameObject Cross;
    private CrossController mCross;
    [HideInInspector]
    public GameObject VictimTargetTrap;
    private Vector3 mTarget;
    private List<NodeIndex> FreeNodeFrontMap = new List<NodeIndex>();
    /// <summary>
    /// The last trigger sent to the Animator; it is empty at first, so the first ChangeAnimation
    /// always fires.
    /// </summary>
    private string mTrigger = string.Empty;
    /// <summary>
    /// Pool key used to fetch the victim from PoolManagerVictim.
    /// </summary>
    public string Hash;
    public float mSpeed;

    public void Init()
    {
        // Start and end share one point left of the board: with NodeSize 2 and NodesCountX 10 it
        // is x = -17.
        EndPoint = new Vector3(-SurfaceGenerator.Instance.NodeSize * SurfaceGenerator.Instance.NodesCountX + 3, FlyHeight, 0);
        StartPoint = EndPoint;
        transform.position = StartPoint;
        mState = RescueHelicopterStates.Init;
        SetGoToTrapState();
        mAnimator = gameObject.GetComponent<Animator>();
        mAnimator.enabled = true;
    }

    void OnEnable()
    {
        mShadow = Instantiate(Shadow);
    }

    protected void OnDisable()
    {
        Destroy(mShadow);

        if (mCross != null)
            mCross.Delete();

        HelicopterPauseController.Instance.CancelInvokeTimer(gameObject);
    }

    void SetGoToTrapState()
    {
        mTarget = VictimTargetTrap.transform.position;
        mState = RescueHelicopterStates.GoToTrap;
        RescueHelicopterBehavior = GoToTrapBehavior;
        // May move straight on to GoToNode if the helicopter already starts within
        // DestroyTrapDistance.
        DestroyTrapProcess();
        mSpeed = MaxSpeed;
    }

    void SetGoToNodeState()
    {
        // Each leg records its start so that Move can measure the whole length of the leg.
        StartPoint = gameObject.transform.position;
        FindFreeNodeFront();
        SetRandomNodeInTarget();
        mState = RescueHelicopterStates.GoToNode;
        RescueHelicopterBehavior = GoToNodeFrontBehavior;

        // If the game is no longer running, no victim is placed and the helicopter leaves
        // directly.
        if (LevelGenerator.Instance.StatusGame == GameStatus.Start)
        {
            CreateRescueVictimProcess();
        }
        else
        {
            SetGoAwayState();
        }

        mSpeed = 0f;
    }

    void SetGoAwayState()
    {
        StartPoint = gameObject.transform.position;
        mTarget = EndPoint;
        mState = RescueHelicopterStates.GoAway;
        RescueHelicopterBehavior = GoAwayBehavior;
        // mCross is null when no free tile was found.
        if (mCross != null)
            mCross.Delete();
        CheckDestroyProces();
        mSpeed = 0f;
    }

    void GoToTrapBehavior()
    {
        Move();
        Rotate();
        mShadow.transform.position = new Vector3(transform.position.x, mShadow.transform.position.y, transform.position.z);
    }

    void GoToNodeFrontBehavior()
    {
        Move();
        Rotate();
        mShadow.transform.position = new Vector3(transform.position.x, mShadow.transform.position.y, transform.position.z);
    }

    void GoAwayBehavior()
    {
        Move();
        Rotate();
        mShadow.transform.position = new Vector3(transform.position.x, mShadow.transform.position.y, transform.position.z);
    }

    private void DestroyTrapProcess()
    {
        if (Vector3.Distance(gameObject.transform.position, mTarget) < DestroyTrapDistance)
        {
            VictimTargetTrap.SetActive(false);
            SetGoToNodeState();
        }
        else
        {
            HelicopterPauseController.Instance.InvokeTimer(gameObject, () => DestroyTrapProcess(), 0.2f);
        }
    }

    private void CreateRescueVictimProcess()
    {
        if (Vector3.Distance(gameObject.transform.position, mTarget) < CreateVictimDistance)
        {
            var bot = PoolManagerVictim.Instance.GetObjectByHash(Hash) as BotVictim;
            bot.SetPosition(mTarget.x, mTarget.z);
            AddSardines(bot);
            SetGoAwayState();
        }
        else
        {
            HelicopterPauseController.Instance.InvokeTimer(gameObject, () => CreateRescueVictimProcess(), 0.2f);
        }
    }

    private void AddSardines(BotVictim bot)
    {
        // The victim gets its ForfeitBonus as sardines, and a pooled floating text at its x and z
        // shows the amount.
        bot.SetSardin(bot.ForfeitBonus);
        var textSardine = PoolManagerGUICouneSardines.Instance.GetObjectByHash("CountAddSardines") as GUICountControllerSardines;
        textSardine.transform.position = new Vector3(bot.transform.position.x, textSardine.transform.position.y, bot.transform.position.z);
        textSardine.text.text = bot.ForfeitBonus.ToString();
        AudioController.Instance.PlayAudio("Scores");
    }

    private void CheckDestroyProces()
    {
        // The helicopter is deactivated once within DestroyDistance (25) of EndPoint rather than
        // on arrival, checked once per second.
        if (Vector3.Distance(transform.position, EndPoint) < DestroyDistance)
        {
            gameObject.SetActive(false);
        }
        else
        {
            HelicopterPauseController.Instance.InvokeTimer(gameObject, () => CheckDestroyProces(), 1f);
        }
    }

    void FixedUpdate()
    {
        if (Timer.Instance.Pause)
        {
            return;
        }

        RescueHelicopterBehavior();
    }

    void Rotate()
    {
        var rotationAngle = new Quaternion();
        rotationAngle = Quaternion.LookRotation(mTarget - transform.position, Vector3.up);
        // Zeroing the x and z parts leaves only a turn about the vertical axis, so the helicopter
        // yaws toward the target without pitching.
        rotationAngle.x = 0;
        rotationAngle.z = 0;
        transform.rotation = Quaternion.Lerp(transform.rotation, rotationAngle, Time.deltaTime * RotateSpeed);
    }

    void Move()
    {
        var distance = Vector3.Distance(gameObject.transform.position, mTarget);
        var speed = 0f;

        if (distance != 0)
        {
            speed = Mathf.Clamp(distance * SpedFactor, MinSpeed, MaxSpeed);
        }
        else
        {
            speed = MaxSpeed;
        }

        // mSpeed eases toward the target speed instead of jumping, so legs that reset it to 0
        // start slowly.
        mSpeed = Mathf.Lerp(mSpeed, speed, Time.deltaTime);
        var maxDistance = Vector3.Distance(StartPoint, mTarget);

        // The Move animation plays over the first half of each leg and Stop over the second half.
        if (distance > maxDistance / 2)
        {
            ChangeAnimation("Move");
        }
        else
        {
            ChangeAnimation("Stop");
        }

        var pos = distance / maxDistance;
        // The factor reduces to mSpeed * Time.deltaTime / distance, so each step covers about
        // mSpeed * Time.deltaTime units: with mSpeed 10, a 0.02 s step and 20 units left, the
        // factor is 0.01 and the move is 0.2 units.
        transform.position = Vector3.Lerp(transform.position, mTarget, mSpeed * Time.deltaTime / maxDistance / pos);
    }

    void FindFreeNodeFront()
    {
        FreeNodeFrontMap.Clear();

        // Collects every tile that is neither destroyed nor an obstacle, refilling the list from
        // scratch each time.
        for (int j = 0; j < SurfaceGenerator.Instance.NodesMapFront.GetLength(1); j++)
        {
            for (int i = 0; i < SurfaceGenerator.Instance.NodesMapFront.GetLength(0); i++)
            {
                if (!SurfaceGenerator.Instance.NodesMapFront[i, j].IsDestroyed && !SurfaceGenerator.Instance.NodesMapFront[i, j].IsObstacle)
                {
                    FreeNodeFrontMap.Add(new NodeIndex(i, j));
                }
            }
        }
    }

    void SetRandomNodeInTarget()
    {
        var countFreeNodes = FreeNodeFrontMap.Count;

        if (countFreeNodes == 0)
        {
            SetGoAwayState();
            return;
        }

        var index = FreeNodeFrontMap[Random.Range(0, countFreeNodes)];
        mTarget = SurfaceGenerator.Instance.NodesMapFront[index.i, index.j].gameObject.transform.position;
        // The cross marks the chosen tile and is deleted when the helicopter leaves or is
        // disabled.
        var cross = Instantiate(Cross) as GameObject;
        mCross = cross.GetComponent<CrossController>();
        mCross.Init(index);
    }

    private void ChangeAnimation(string nameTrigger)
    {
        // Skips repeated triggers, so Move, which runs on every physics step, does not fire the
        // same animation again.
        if (nameTrigger == mTrigger)
            return;

        mAnimator.SetTrigger(nameTrigger);
        mTrigger = nameTrigger;
    }

    private void PlayHelicopterFlight()
    {
        AudioController.Instance.PlayAudio("HelicopterFlight");
    }
}
