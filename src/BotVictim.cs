/*
 * Drives one prey animal on the ice grid as a state machine with the states Init, Normal, Run,
 * Slow, RunToNormal, Fall and Win. Each Set...State method first checks the current state and
 * returns unless the move is allowed. It then cancels every pending BotsPauseControll timer for
 * this object and swaps the BotBehavior delegate that FixedUpdate runs each physics step. Finally
 * it restarts the self-rescheduling check loops that state needs: hunter proximity, wall
 * reflection, follower balancing, win and fall. A static list of active victims is shared by all
 * instances, and static queries filter it by IsTargetable and IsCatcheable.
 */
using UnityEngine;
using System.Collections.Generic;

public class BotVictim : BotGeneric, IDrown, IInit
{
    /// <summary>
    /// Subtracted from the level's sardine total, and shown as a negative number, whenever
    /// TakeSardines runs: on Catch and on CreateTrap.
    /// </summary>
    public int ForfeitBonus = 50;
    public int BonusLevelForSardines;
    public int LifeTime;
    public float MoveSpeedNormal = 5.0f;
    public float RotateSpeedNormal = 5.0f;
    public float MoveSpeedRun = 10.0f;
    public float RotateSpeedRun = 10.0f;
    /// <summary>
    /// Seconds Run lasts before its timer calls SetRunToNormalState, unless a fall or a win cancels
    /// the timers first.
    /// </summary>
    public float RunTime = 2.0f;
    public float MoveSpeedReflect = 3.0f;
    public float RotateSpeedReflect = 3.0f;
    public float ReflectTime = 0.5f;
    /// <summary>
    /// Bound, in degrees, of the random jitter added on every Rotate call, scaled by speed and
    /// deltaTime like the planned turn.
    /// </summary>
    public float RotateSpeedRandom = 90.0f;
    public string HashIceBlock;
    public string HashCage;
    [HideInInspector]
    public bool IsCatcheable = false;
    [HideInInspector]
    public bool IsTargetable = false;
    public VictimStates mState;
    /// <summary>
    /// Set by Reflect and used by Rotate as a turn rate factor; mAngleRotationLeft holds the
    /// degrees still to turn, and Rotate zeroes the rate once that budget drops below zero.
    /// </summary>
    protected float mAngleRotation;
    protected float mAngleRotationLeft;
    /// <summary>
    /// Length of the layer-8 ray in IsBlock; mRaySlowLenht is the longer all-layer ray
    /// FindPassageProces polls while Slow.
    /// </summary>
    private float RayLenght = 1.0f;
    private float mRaySlowLenht = 2.5f;
    /// <summary>
    /// Collider radius; CheckRunState starts Run when any hunter is closer than twice this value.
    /// </summary>
    protected float mSize;
    private float WinDelay = 1.0f;
    private float FallDelay = 0.2f;
    /// <summary>
    /// Base delays passed through Lib.RandomizeTimer before each check loop reschedules itself.
    /// </summary>
    protected float mProcessDelay = 1.0f;
    protected float mRunProcessDelay = 0.2f;
    protected Vector3 mCatchPosition;
    protected Quaternion RotatioCage;
    protected List<BotHunter> mBotsFollowers = new List<BotHunter>();
    protected Animator mAnimation;
    [HideInInspector]
    public SphereCollider mCollider;
    /// <summary>
    /// Node the animal slides toward while falling; CheckFall sets it, and FallBehavior does
    /// nothing but log while it is null.
    /// </summary>
    private NodeFront mNodeSink;
    /// <summary>
    /// Last animator trigger set; it starts as "Init", so the ChangeAnimation("Init") call in
    /// SetInitState is skipped until another trigger has been set.
    /// </summary>
    protected string mTrigger = "Init";

    static protected List<BotVictim> mBotsVictims = new List<BotVictim>();

    /// <summary>
    /// Caches the Animator and SphereCollider; OnEnable, OnDisable and SetInitState dereference
    /// these, so they depend on Init having run first.
    /// </summary>
    public void Init()
    {
        mAnimation = gameObject.GetComponent<Animator>();
        mCollider = gameObject.GetComponent<SphereCollider>();
        AddVictim(this);
        GetSize();
        SetInitState();
    }

    /// <summary>
    /// Cancels this object's timers so no loop fires while it is inactive, unsubscribes from touch
    /// input, and refreshes the GUI victim count.
    /// </summary>
    protected void OnDisable()
    {
        mAnimation.enabled = false;
        BotsPauseControll.Instance.CancelInvokeTimer(gameObject);
        IsCatcheable = false;
        IsTargetable = false;
        InputController.Instance.OnTouchDown -= OnTouchDown;
        GUIWrapper.Instance.ParameterCountVictimLast.Value = GetVictims().Count;
    }

    protected void OnEnable()
    {
        mAnimation.enabled = true;
        SetInitState();
        InputController.Instance.OnTouchDown += OnTouchDown;
        GUIWrapper.Instance.ParameterCountVictimLast.Value = GetVictims().Count;
        InitWinSounds();
    }
    protected virtual void InitWinSounds()
    {

    }
    /// <summary>
    /// Resets the animal to standing on a random free node: it clears the sink and followers,
    /// re-registers itself, and sets the idle behavior. Both calls at the end use
    /// MonoBehaviour.Invoke by method name, so renaming OffTrigger or SetNormalState would silently
    /// break them.
    /// </summary>
    protected void SetInitState()
    {
        mNodeSink = null;
        AddVictim(this);
        mCollider.enabled = true;
        IgnoreCollisionsHunters();
        ClearList();
        OnTrigger();
        BotsPauseControll.Instance.CancelInvokeTimer(gameObject);
        SetPosition();
        BotBehavior = new BotBehaviorDelegate(InitBehavior);
        mState = VictimStates.Init;
        ChangeAnimation("Init");
        Invoke("OffTrigger", 0.04f);
        Invoke("SetNormalState", 0.04f);
        
    }

    protected void SetNormalState()
    {
        // Run is not accepted here; a running animal must pass through SetRunToNormalState, which
        // sets RunToNormal first.
        if (mState != VictimStates.Init && mState != VictimStates.RunToNormal && mState != VictimStates.Slow)
        {
            return;
        }
                
        BotsPauseControll.Instance.CancelInvokeTimer(gameObject);
        BotBehavior = new BotBehaviorDelegate(NormalBehavior);
        IsCatcheable = true;
        IsTargetable = true;
        mState = VictimStates.Normal;
        ChangeAnimation("Walk");
        RandomizeAnimation();
        BotsPauseControll.Instance.InvokeTimer(gameObject, FindFollowerProcess, Lib.RandomizeTimer(0.3f));
        RunStateProcess();
        // A hunter close by has already switched the victim to Run, which started its own processes.
        if (mState != VictimStates.Normal)
        {
            return;
        }
        // Starts the reflect, win and fall loops at once; each one reschedules itself until the
        // timers are cancelled.
        ReflectStateProcess();
        WinProcess();
        CheckFallProcess();
    }

    /// <summary>
    /// Entered from Normal or Slow, by touch or a nearby hunter; calling it again while in Run hits
    /// the guard and does not extend RunTime. RunStateProcess is not restarted here, because
    /// CheckRunState ignores the Run state.
    /// </summary>
    protected void SetRunState()
    {
        if (mState != VictimStates.Normal && mState != VictimStates.Slow)
        {
            return;
        }
        BotsPauseControll.Instance.CancelInvokeTimer(gameObject);
        IsCatcheable = true;
        IsTargetable = true;
        BotBehavior = new BotBehaviorDelegate(RunBehavior);
        mState = VictimStates.Run;
        ChangeAnimation("Run");
        BotsPauseControll.Instance.InvokeTimer(gameObject, SetRunToNormalState, RunTime);
        BotsPauseControll.Instance.InvokeTimer(gameObject, FindFollowerProcess, Lib.RandomizeTimer(0.3f));
        // The first wall check comes after about 2 s (RandomizeTimer of 2.0); after that
        // ReflectStateProcess repeats on mProcessDelay.
        BotsPauseControll.Instance.InvokeTimer(gameObject, ReflectStateProcess, Lib.RandomizeTimer(2.0f));
        
        WinProcess();
        CheckFallProcess();
    }

    /// <summary>
    /// Reached from CheckReflectState after Reflect has set the turn. The reflect loop is not
    /// restarted in Slow, and OnCollisionEnter skips Slow, so no new reflections start until the
    /// state changes.
    /// </summary>
    protected void SetReflectState()
    {
        if (mState != VictimStates.Normal && mState != VictimStates.Run)
        {
            return;
        }
        BotsPauseControll.Instance.CancelInvokeTimer(gameObject);
        IsCatcheable = true;
        IsTargetable = true;
        mState = VictimStates.Slow;
        BotBehavior = new BotBehaviorDelegate(SlowBehavior);
        BotsPauseControll.Instance.InvokeTimer(gameObject, FindFollowerProcess, Lib.RandomizeTimer(0.3f));
        ChangeAnimation("Walk");
        // May switch to Run straight away if a hunter is close, which is why the state is checked
        // again below.
        RunStateProcess();
        if (mState != VictimStates.Slow)
        {
            return;
        }
        WinProcess();
        CheckFallProcess();
        // vectorDown points from the animal straight down to y = 0. Only if something lies within
        // 3 units below does the passage poll start; otherwise Slow lasts until a hunter, a fall
        // or a win changes the state.
        Vector3 vectorDown = new Vector3(transform.position.x, 0, transform.position.z) - transform.position;
        if (Physics.Raycast(transform.position, vectorDown, 3.0f))
        {
            FindPassageProces();
        }
        
    }

    /// <summary>
    /// Intermediate step that exists because SetNormalState rejects Run; it sets RunToNormal and
    /// then hands over.
    /// </summary>
    protected void SetRunToNormalState()
    {
        if (mState != VictimStates.Run)
        {
            return;
        }
        BotsPauseControll.Instance.CancelInvokeTimer(gameObject);
        IsCatcheable = true;
        IsTargetable = true;
        mState = VictimStates.RunToNormal;
        SetNormalState();
    }

    /// <summary>
    /// Accepted from every state except Init and Fall, including Win. It disables the collider and
    /// restarts no loops, so only FallBehavior keeps running.
    /// </summary>
    protected void SetFallState()
    {
        if (mState == VictimStates.Init || mState == VictimStates.Fall)
        {
            return;
        }
        BotsPauseControll.Instance.CancelInvokeTimer(gameObject);
        RemoveVictim(this);
        IsCatcheable = false;
        IsTargetable = false;
        mState = VictimStates.Fall;
        BotBehavior = new BotBehaviorDelegate(FallBehavior);
        mCollider.enabled = false;
        ChangeAnimation("Death");
    }

    /// <summary>
    /// Only the fall loop is restarted, so a winning animal can still drop through a destroyed
    /// node.
    /// </summary>
    protected virtual void SetWinState()
    {
        if (mState != VictimStates.Normal && mState != VictimStates.Run && mState != VictimStates.Slow)
        {
            return;
        }
        BotsPauseControll.Instance.CancelInvokeTimer(gameObject);
        RemoveVictim(this);
        IsCatcheable = false;
        IsTargetable = false;
        mState = VictimStates.Win;
        BotBehavior = new BotBehaviorDelegate(WinBehavior);
        ChangeAnimation("Win");
        PlayWinSound();
        CheckFallProcess();
        AchievementsController.Instance.UpParameterRescuedAnimals();
    }

    protected virtual void PlayWinSound()
    {

    }

    /// <summary>
    /// Empty, so the animal stands still for the 0.04 s before SetNormalState runs.
    /// </summary>
    protected void InitBehavior()
    {

    }

    protected override void NormalBehavior()
    {
        Move(MoveSpeedNormal);
        Rotate(RotateSpeedNormal);
    }

    protected void RunBehavior()
    {
        Move(MoveSpeedRun);
        Rotate(RotateSpeedRun);
    }

    protected void SlowBehavior()
    {
        Move(MoveSpeedReflect);
        Rotate(RotateSpeedReflect);
    }

    /// <summary>
    /// Each physics step closes part of the horizontal gap to the sink node and keeps the height.
    /// For example, with a fixed step of 0.02 s the factor is 0.04, so 4% of the remaining distance
    /// is covered per step.
    /// </summary>
    protected override void FallBehavior()
    {
        if (mNodeSink == null)
        {
            Debug.LogError("Shit happening");
            return;
        }
        transform.position = Vector3.Lerp(transform.position, new Vector3(mNodeSink.transform.position.x, transform.position.y,
            mNodeSink.transform.position.z), Time.deltaTime * 2.0f);
    }
    /// <summary>
    /// Polls every 0.06 s; the poll stops when the timers are cancelled or when the forward ray
    /// hits nothing. Unlike IsBlock, this ray tests all layers. Once the way is clear, the pending
    /// turn is zeroed and the animal returns to Normal.
    /// </summary>
    private void FindPassageProces()
    {
        Debug.DrawRay(transform.position, transform.forward * mRaySlowLenht);
        if (!Physics.Raycast(transform.position, transform.forward, mRaySlowLenht))
        {
            mAngleRotation = 0;
            SetNormalState();
            return;
        }
        BotsPauseControll.Instance.InvokeTimer(gameObject, FindPassageProces, 0.06f);
    }
    protected void RunStateProcess()
    {
        CheckRunState();
        BotsPauseControll.Instance.InvokeTimer(gameObject, RunStateProcess, Lib.RandomizeTimer(mRunProcessDelay));
    }

    /// <summary>
    /// Returns on the first hunter in range. For example, with a radius of 0.5, any hunter nearer
    /// than 1.0 triggers Run.
    /// </summary>
    protected void CheckRunState()
    {
        if (mState == VictimStates.Run)
        {
            return;
        }
        List<BotHunter> hunters = BotHunter.GetHunters();
        for (int i = 0; i < hunters.Count; i++)
        {
            if (Lib.GetDistance(hunters[i], this) < mSize * 2)
            {
                SetRunState();
                return;
            }
        }
    }

    protected void ReflectStateProcess()
    {
        CheckReflectState();
        BotsPauseControll.Instance.InvokeTimer(gameObject, ReflectStateProcess, Lib.RandomizeTimer(mProcessDelay));
    }

    /// <summary>
    /// Reflect must set the new turn before SetReflectState, because the state change alone does
    /// not alter the heading.
    /// </summary>
    protected void CheckReflectState()
    {
        RaycastHit hit;
        if (IsBlock(out hit))
        {
            Reflect(hit.normal);
            SetReflectState();
        }
    }

    protected void FindFollowerProcess()
    {
        GetFollower();
        BotsPauseControll.Instance.InvokeTimer(gameObject, FindFollowerProcess, Lib.RandomizeTimer(mProcessDelay));
    }

    /// <summary>
    /// Balances the hunters across victims. It takes the victim with the most followers in
    /// available states, if that count exceeds 1, and compares it with this victim's unfiltered
    /// follower count. For example, 3 against 1 gives a difference of 2, so the nearest of those 3
    /// hunters is retargeted here. If the busiest victim is this one, the difference is 0 and
    /// nothing changes.
    /// </summary>
    protected void GetFollower()
    {
        RemoveBotFollower(null);
        BotVictim busiestVictim = GetVictimMaxHunters();
        if (busiestVictim == null)
        {
            return;
        }
        List<BotHunter> maxFollowers = busiestVictim.GetBotsFollowers(BotHunter.GetAwailableStates());
        if ( (maxFollowers.Count - GetBotsFollowers().Count) <= 1 )
        {
            return;
        }
        BotHunter follower = GetHunterMinDistance(maxFollowers);
        follower.SetTarget(this);
    }

    protected void WinProcess()
    {
        CheckWin();
        BotsPauseControll.Instance.InvokeTimer(gameObject, WinProcess, Lib.RandomizeTimer(WinDelay));
    }

    /// <summary>
    /// Polled rather than event-driven: the win loop reads LevelGenerator's status about every
    /// second.
    /// </summary>
    protected void CheckWin()
    {
        if (LevelGenerator.Instance.StatusGame == GameStatus.Win)
        {
            SetWinState();
        }
    }

    private void CheckFallProcess()
    {
        CheckFall();
        BotsPauseControll.Instance.InvokeTimer(gameObject, CheckFallProcess, Lib.RandomizeTimer(FallDelay));
    }
    
        /// <summary>
        /// Every overload keeps the current height and resets the movement and rotation speeds to
        /// the normal values.
        /// </summary>
        public void SetPosition()
    {
        SetPosition(Lib.FindFreeNodeFront());
        mMoveSpeed = MoveSpeedNormal;
        mRotateSpeed = RotateSpeedNormal;
    }

    public void SetPosition(NodeFront node)
    {
        transform.position = new Vector3(node.transform.position.x, transform.position.y,
                                            node.transform.position.z);
        mMoveSpeed = MoveSpeedNormal;
        mRotateSpeed = RotateSpeedNormal;
    }

    public void SetPosition(float x, float z)
    {
        transform.position = new Vector3(x, transform.position.y, z);
        mMoveSpeed = MoveSpeedNormal;
        mRotateSpeed = RotateSpeedNormal;
    }

    /// <summary>
    /// Returns the live field itself. The next prune replaces the field with a new list, so a list
    /// returned earlier keeps its old contents.
    /// </summary>
    public List<BotHunter> GetBotsFollowers()
    {
        RemoveBotFollower(null);
        return mBotsFollowers;
    }

    /// <summary>
    /// Both filtered overloads prune first and then copy out the followers whose GetState matches.
    /// </summary>
    public List<BotHunter> GetBotsFollowers(HunterStates state)
    {
        RemoveBotFollower(null);
        List<BotHunter> listState = new List<BotHunter>();
        for (int i = 0; i < mBotsFollowers.Count; i++)
        {
            if (mBotsFollowers[i].GetState() != state)
            {
                continue;
            }
            listState.Add(mBotsFollowers[i]);
        }
        return listState;
        
    }

    public List<BotHunter> GetBotsFollowers(List<HunterStates> states)
    {
        RemoveBotFollower(null);
        List<BotHunter> listState = new List<BotHunter>();
        for (int i = 0; i < mBotsFollowers.Count; i++)
        {
            if (!states.Contains(mBotsFollowers[i].GetState()))
            {
                continue;
            }
            listState.Add(mBotsFollowers[i]);
        }
        return listState;
    }

    public void AddBotFollower(BotHunter follower)
    {
        if (!mBotsFollowers.Contains(follower))
        {
            mBotsFollowers.Add(follower);
        }
    }

    /// <summary>
    /// Replaces the list with a filtered copy that drops inactive hunters and the given one; with
    /// null as the item, only inactive hunters are dropped.
    /// </summary>
    public void RemoveBotFollower(BotHunter follower)
    {
        mBotsFollowers = BotsGenerator.GetActiveObjects<BotHunter>(mBotsFollowers, follower);
    }

    /// <summary>
    /// Only deactivates the GameObject, through OnDestroy, which then triggers OnDisable.
    /// </summary>
    public void DestroyMe()
    {
        OnDestroy();
    }

    /// <summary>
    /// Prunes inactive victims on every read, so deactivating an animal removes it from all the
    /// static queries.
    /// </summary>
    static public List<BotVictim> GetVictims()
    {
        mBotsVictims = BotsGenerator.GetActiveObjects<BotVictim>(mBotsVictims);
        return mBotsVictims;
    }

    static public List<BotVictim> GetVictimsTargetable()
    {
        List<BotVictim> victims = GetVictims();
        List<BotVictim> result = new List<BotVictim>();
        foreach (BotVictim victim in victims)
        {
            if (victim.IsTargetable)
            {
                result.Add(victim);
            }
        }
        return result;
    }

    static public List<BotVictim> GetVictimsCatcheable()
    {
        List<BotVictim> victims = GetVictims();
        List<BotVictim> result = new List<BotVictim>();
        foreach (BotVictim victim in victims)
        {
            if (victim.IsCatcheable)
            {
                result.Add(victim);
            }
        }
        return result;
    }

    /// <summary>
    /// Prunes the list first, then adds the victim without creating duplicates.
    /// </summary>
    static public void AddVictim(BotVictim victim)
    {
        mBotsVictims = BotsGenerator.GetActiveObjects<BotVictim>(mBotsVictims);
        if (!mBotsVictims.Contains(victim))
        {
            mBotsVictims.Add(victim);
        }
    }

    static public void RemoveVictim(BotVictim victim)
    {
        mBotsVictims = BotsGenerator.GetActiveObjects<BotVictim>(mBotsVictims, victim);
    }

    /// <summary>
    /// Cancels the timers and deactivates the animal, then takes a cage from the pool, places it at
    /// the animal's horizontal position and rotation, and deducts sardines.
    /// </summary>
    public void Catch()
    {
        BotsPauseControll.Instance.CancelInvokeTimer(gameObject);
        DestroyMe();
        Cage cage = PoolManagerCage.Instance.GetObjectByHash(HashCage) as Cage;
        cage.gameObject.transform.position = new Vector3(transform.position.x, cage.transform.position.y,
                    transform.position.z);
        cage.gameObject.transform.rotation = transform.rotation;
        TakeSardines();
    }

    private void TakeSardines()
    {
        SetSardin(-ForfeitBonus);
        GUICountControllerSardines count = (GUICountControllerSardines)PoolManagerGUICouneSardines.Instance.GetObjectByHash("CountTakeSardines");
        count.transform.position = new Vector3(transform.position.x, count.transform.position.y, transform.position.z);
        count.text.text = (-ForfeitBonus).ToString();
    }

    /// <summary>
    /// Runs an immediate fall check outside the regular 0.2 s loop.
    /// </summary>
    public void Drown()
    {
        CheckFall();
    }

    /// <summary>
    /// While the game timer is paused, the current state's behavior is skipped, so the animal
    /// neither moves nor turns.
    /// </summary>
    protected void FixedUpdate()
    {
        if (Timer.Instance.Pause)
        {
            return;
        }
        BotBehavior();
    }

    /// <summary>
    /// Turn per step is (mAngleRotation + jitter) × speed × deltaTime. For example, with a rate of
    /// 90, speed 3 and a step of 0.02 s, the planned part is 5.4° and the jitter at most ±5.4°. The
    /// jitter also consumes the remaining budget.
    /// </summary>
    protected void Rotate(float speed)
    {
        float angle = mAngleRotation * speed * Time.deltaTime + Random.Range(-RotateSpeedRandom, RotateSpeedRandom) * speed * Time.deltaTime;
        transform.RotateAround(transform.position, Vector3.up, angle);
        mAngleRotationLeft -= Mathf.Abs(angle);
        if (mAngleRotationLeft < 0)
        {
            mAngleRotation = 0;
        }
    }

    protected void Move(float speed)
    {
        transform.Translate(this.transform.forward * Time.deltaTime * speed, Space.World);
    }

    /// <summary>
    /// Doubles the angle between the backward direction and the wall normal, plus jitter, adds 180,
    /// and wraps the result into about (-180, 180]. Head-on gives angle 0 and a turn of 180; angle
    /// 30 with sign +1 gives 240, which becomes -120. The budget mAngleRotationLeft equals the size
    /// of the turn.
    /// </summary>
    protected void Reflect(Vector3 normal)
    {
        float angle = Vector3.Angle(-transform.forward, normal);
        angle += Random.Range(-10, 10);
        mAngleRotation = 180 + VectorsAngleSign(-transform.forward, normal) * angle * 2;
        mAngleRotation = mAngleRotation % 360;
        if (mAngleRotation > 180)
        {
            mAngleRotation = mAngleRotation - 360;
        }
        else
            if (mAngleRotation < -180)
            {
                // C#'s % keeps the sign of the dividend, so for example -200 stays -200 and is
                // mapped to 160 here.
                mAngleRotation = 360 - Mathf.Abs(mAngleRotation);
            }
        mAngleRotationLeft = Mathf.Abs(mAngleRotation);
    }

    /// <summary>
    /// Mask 1 &lt;&lt; 8 limits the ray to layer 8 only.
    /// </summary>
    protected bool IsBlock(out RaycastHit rayHit)
    {
        rayHit = new RaycastHit();
        Ray ray = new Ray(transform.position, transform.forward);
        Debug.DrawRay(transform.position, transform.forward * RayLenght, Color.red);
        int layerMask = 1 << 8;

        if (Physics.Raycast(ray, out rayHit, RayLenght, layerMask))
        {
            return true;
        }
        return false;
    }

    protected float VectorsAngleSign(Vector3 v1, Vector3 v2)
    {
        // Uses the sign of the cross product's y, the up axis the turn is made around.
        return (Vector3.Cross(v1, v2).y < 0) ? -1 : 1;
    }

    protected void OnDestroy()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Any collision outside Slow runs the reflect check, which still needs the layer-8 ray to hit
    /// something.
    /// </summary>
    protected void OnCollisionEnter()
    {
        if (mState == VictimStates.Slow)
        {
            return;
        }
        CheckReflectState();
    }

    /// <summary>
    /// Clamps the total at zero; for example, a total of 30 with a count of -50 stores 0.
    /// </summary>
    public void SetSardin(int count)
    {
        int numSardoneLvl = GUIWrapper.Instance.ParameterTotalSardins.ValueAsInteger;
        numSardoneLvl += count;
        if (numSardoneLvl < 0)
        {
            numSardoneLvl = 0;
        }
        GUIWrapper.Instance.ParameterTotalSardins.Value = numSardoneLvl;
    }

    /// <summary>
    /// Skips inactive objects and disabled colliders; SetInitState enables this collider just
    /// before calling it.
    /// </summary>
    protected void IgnoreCollisionsHunters()
    {
        List<BotHunter> hunters = BotHunter.GetHunters();
        for (int i = 0; i < hunters.Count; i++)
        {
            if (!hunters[i].gameObject.activeSelf || !gameObject.activeSelf)
            {
                continue;
            }
            if (!hunters[i].mCollider.enabled || !mCollider.enabled)
            {
                continue;
            }
            Physics.IgnoreCollision(hunters[i].GetCollider(), GetCollider());
        }
        
    }

    /// <summary>
    /// Starts the current animation at a random normalized time, so animals do not move in step.
    /// </summary>
    protected void RandomizeAnimation()
    {
        mAnimation.ForceStateNormalizedTime(Random.Range(0.0f, 1.0f));
    }

    protected void GetSize()
    {
        mSize = mCollider.radius;
    }

    /// <summary>
    /// Ties keep the earliest victim. Returns null when there are no victims or when no victim has
    /// more than one available follower.
    /// </summary>
    protected BotVictim GetVictimMaxHunters()
    {
        List<BotVictim> victims = GetVictims();
        if (victims.Count == 0)
        {
            return null;
        }
        int max = victims[0].GetBotsFollowers(BotHunter.GetAwailableStates()).Count;
        int index = 0;
        for (int i = 1; i < victims.Count; i++)
        {
            int count = victims[i].GetBotsFollowers(BotHunter.GetAwailableStates()).Count;
            if (count > max)
            {
                max = count;
                index = i;
            }
        }
        if (max <= 1)
        {
            return null;
        }
        return victims[index];
    }

    /// <summary>
    /// Expects a non-empty list; GetFollower only calls it once the busiest victim has at least 2
    /// followers.
    /// </summary>
    protected BotHunter GetHunterMinDistance(List<BotHunter> hunters)
    {
        int index = 0;
        float distance = Lib.GetDistance(hunters[0], this);
        for (int i = 1; i < hunters.Count; i++)
        {
            float newDistance = Lib.GetDistance(hunters[i], this);
            if (distance > newDistance)
            {
                index = i;
                distance = newDistance;
            }
        }
        return hunters[index];
    }

    protected void OnTrigger()
    {        
    }

    protected void OffTrigger()
    {
    }

    /// <summary>
    /// An ice block from the pool goes to the sink node's position, with the Vector2 used as x and
    /// z, or to the animal's own position. Sardines are deducted before the animal deactivates.
    /// </summary>
    protected void CreateTrap()
    {
        IsTargetable = false;
        IsCatcheable = false;
        Trap trap = PoolManagerTrap.Instance.GetObjectByHash(HashIceBlock) as Trap;
        if (mNodeSink != null)
        {
            Vector2 position = mNodeSink.GetSinkPosition();
            trap.gameObject.transform.position = new Vector3(position.x, transform.position.y,
                        position.y);
            trap.gameObject.transform.rotation = transform.rotation;
            trap.Node = mNodeSink;
        }
        else
        {
            trap.gameObject.transform.position = transform.position;
            trap.gameObject.transform.rotation = transform.rotation;
            trap.Node = null;
        }
        TakeSardines();
        DestroyMe();
    }

    /// <summary>
    /// Resets the previous trigger so that a stale queued trigger cannot fire after the new one.
    /// </summary>
    protected void ChangeAnimation(string nameTrigger)
    {
        if (nameTrigger == mTrigger)
        {
            return;
        }
        if (mTrigger != string.Empty)
        {
            mAnimation.ResetTrigger(mTrigger);
        }
        mAnimation.SetTrigger(nameTrigger);
        mTrigger = nameTrigger;
    }

    protected void ClearList()
    {
        mBotsFollowers.Clear();
    }

    public SphereCollider GetCollider()
    {
        return mCollider;
    }

    /// <summary>
    /// Three cases. If the position is off the grid, the animal snaps to the nearest destroyed node
    /// when there is one, then falls. On a destroyed single node, it is moved to the nearest path
    /// neighbour, or falls if there is none. On a destroyed node that is not single, it falls at
    /// once.
    /// </summary>
    private void CheckFall()
    {
        NodeIndex index = SurfaceGenerator.Instance.GetNodeIndexByPosition(transform.position);
        if (!NodeFront.IsNodeValid(index))
        {
            NodeFront nodeDestroyed = NodeFront.GetNearestNodeDestroyed(transform.position);
            if (nodeDestroyed != null)
            {
                transform.position = new Vector3(nodeDestroyed.transform.position.x, transform.position.y,
                    nodeDestroyed.transform.position.z);
                mNodeSink = nodeDestroyed;
            }
            SetFallState();
            return;
        }
        
        if (SurfaceGenerator.Instance.NodesMapFront[index.i, index.j].IsDestroyed && SurfaceGenerator.Instance.NodesMapFront[index.i, index.j].IsSingle)
        {
            NodeFront nodeNew = GetNearestNodePath(index);
            if (nodeNew != null)
            {
                transform.position = new Vector3(nodeNew.transform.position.x, transform.position.y,
                    nodeNew.transform.position.z);
            }
            else
            {
                mNodeSink = SurfaceGenerator.Instance.NodesMapFront[index.i, index.j];
                SetFallState();
            }
        }
        if (SurfaceGenerator.Instance.NodesMapFront[index.i, index.j].IsDestroyed && !SurfaceGenerator.Instance.NodesMapFront[index.i, index.j].IsSingle)
        {
            mNodeSink = SurfaceGenerator.Instance.NodesMapFront[index.i, index.j];
            SetFallState();
        }
    }

    /// <summary>
    /// Picks the nearest of the node's path neighbours by straight-line distance; returns null when
    /// it has none.
    /// </summary>
    private NodeFront GetNearestNodePath(NodeIndex index)
    {
        List<NodeIndex> indexes = SurfaceGenerator.Instance.NodesMapFront[index.i, index.j].GetNeigbourNodesPath();
        if (indexes.Count == 0)
        {
            return null;
        }
        float distance = Vector3.Distance(this.transform.position, SurfaceGenerator.Instance.NodesMapFront[indexes[0].i, indexes[0].j].transform.position);
        int nearestIndex = 0;
        for (int i = 1; i < indexes.Count; i++)
        {
            float distBuf = Vector3.Distance(this.transform.position, SurfaceGenerator.Instance.NodesMapFront[indexes[i].i, indexes[i].j].transform.position);
            if (distance > distBuf)
            {
                distance = distBuf;
                nearestIndex = i;
            }
        }
        return SurfaceGenerator.Instance.NodesMapFront[indexes[nearestIndex].i, indexes[nearestIndex].j];
    }

    /// <summary>
    /// Touching the animal makes it run, but only from Normal or Slow, as SetRunState's guard
    /// allows.
    /// </summary>
    private void OnTouchDown()
    {
        if (IsPressed(InputController.ActiveObjects))
        {
            SetRunState();
        }
    }

    private bool IsPressed(GameObject[] objectsArray)
    {
        for (int i = 0; i < objectsArray.Length; i++)
        {
            if (objectsArray[i] == gameObject)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Each of these methods plays one named clip through AudioController.
    /// </summary>
    private void WaterSplashStart()
    {
        AudioController.Instance.PlayAudio("WaterSplash");
    }

    private void BearRunSoundStart()
    {
        AudioController.Instance.PlayAudio("BearRun");
    }

    private void SealRunSoundStart()
    {
        AudioController.Instance.PlayAudio("SealRun");
    }

    private void BearWalk()
    {
        AudioController.Instance.PlayAudio("BearWalk");
    }

    private void FoxRun()
    {
        AudioController.Instance.PlayAudio("ArcticFoxRun");
    }

    private void PenguinRun()
    {
        AudioController.Instance.PlayAudio("PenguinReadyToRun");
    }

    private void PenguinRun1()
    {
        AudioController.Instance.PlayAudio("PenguinRun");
    }

    private void PenguinWalk()
    {
        AudioController.Instance.PlayAudio("PenguinWalk");
    }

    private void SealWalk()
    {
        AudioController.Instance.PlayAudio("SealWalk");
    }

    private void FoxWalk()
    {
        AudioController.Instance.PlayAudio("ArcticFoxWalk");
    }
}
