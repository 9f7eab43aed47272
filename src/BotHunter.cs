/*
 * Drives a hunter bot as a timed state machine: each SetState method first checks which states it
 * may be entered from, calls CancelInvokeTimer for this object, then records the new state, swaps
 * BotBehavior and the animator trigger, and schedules the polling loops that state needs.
 * FixedUpdate runs the current BotBehavior each physics step unless the game timer is paused, so
 * motion comes from that delegate while transitions come from timers and events. Targets are
 * spread over victims by follower count, then by distance. A CheckFall loop sends the bot into
 * Fall when the surface node under it is gone, and a static list of active hunters lets other code
 * query hunters by state.
 */
using UnityEngine;
using System.Collections.Generic;

public class BotHunter : BotGeneric, IDrown, IInit
{
	public int						CountSardinesForDeath = 10;
	public float                    MoveSpeedNormal = 5.0f;
	public float                    RotateSpeedNormal = 5.0f;
	public float                    MoveSpeedSlow = 2.0f;
	public float                    RotateSpeedSlow = 2.0f;
	public float                    PreCatchTargetDelay = 5.0f;
	public float                    MoveSpeedPreCatch = 3.0f;
	public float                    RotateSpeedPreCatch = 5.0f;
	/// <summary>
	/// Gap kept between hunter and victim while in the Catch state; see CatchBehavior.
	/// </summary>
	public float                    CatchDistance = 1.0f;
	public float                    MoveSpeedCatch = 20.0f;
	public float                    RotateSpeedCatch = 20.0f;
	public float 					TelephoneConversationDelay = 3.0f;
	/// <summary>
	/// These four delays are spread by ±20% through RandomizeTimer, so loops on different hunters
	/// drift apart.
	/// </summary>
	private float                   CatchingTargetDelay = 0.3f;
	private float                   FindTargetDelay = 0.3f;
	private float                   FallDelay = 0.2f;
	private float                   WinDelay = 0.5f;
	public string					HashIceBlock = "";
   
	[HideInInspector]
	public bool 					IsAbleToCatch = false;
	public HunterStates 			mState = HunterStates.Init;
	[HideInInspector]
	public SphereCollider           mCollider;
    /// <summary>
    /// Divides every Move speed; it stays 1.0 unless code outside this file changes it.
    /// </summary>
    private float                   mDivisionFactorSpeed = 1.0f;
    private BotVictim 				mTarget = null;
	/// <summary>
	/// Radius of the SphereCollider, read in Init; CatchingTarget switches to Catch once the target
	/// is this close.
	/// </summary>
	private float                   mSize;
	private float                   mTimerSlow;
    /// <summary>
    /// Grows by 0.1 each CatchBehavior step and is reset to 0 in SetStateCatch, so the pull toward
    /// the catch point starts gentle and speeds up.
    /// </summary>
    private float                   mFactorSlerpSpeed = 0; // костыль
	/// <summary>
	/// Destroyed node the bot sinks into; FallBehavior lerps toward it and CreateTrap places the
	/// trap there.
	/// </summary>
	private NodeFront 				mNodeSink = null;
	protected Animator 				mAnimator; // неудобно но что поделаешь
	/// <summary>
	/// Last trigger set on the animator; ChangeAnimation uses it to skip repeats and to reset the
	/// old trigger.
	/// </summary>
	protected string 				mTrigger = "Init";

    /// <summary>
    /// Shared by all hunters; every reader refreshes it through BotsGenerator.GetActiveObjects
    /// before use.
    /// </summary>
    private static List<BotHunter> mBotsHunters = new List<BotHunter>();
	/// <summary>
	/// Must run before the object is enabled, because OnEnable and OnDisable use mAnimator, which
	/// is assigned only here.
	/// </summary>
	public void Init()
	{
		mAnimator = gameObject.GetComponent<Animator>();
		GetSize();
		RandomizeAnimation();
	}
	public void OnEnable()
	{
		BotsPauseControll.Instance.CancelInvokeTimer(gameObject);
		InputController.Instance.OnTouchDown += OnTouchDown;
		// SetWinState is hooked to the level's OnLoose event, so every active hunter reacts when
		// the player loses.
		LevelGenerator.Instance.OnLoose += SetWinState;
		mAnimator.enabled = true;
		AddHunter(this);
		SetStateInit();

	}
	public void OnDisable()
	{
		InputController.Instance.OnTouchDown -= OnTouchDown;
		LevelGenerator.Instance.OnLoose -= SetWinState;
		BotsPauseControll.Instance.CancelInvokeTimer(gameObject);
		mAnimator.enabled = false;
		// Resets to Init so a later SetFallState is ignored until the bot is set up again, and
		// drops this hunter from its target's followers.
		mState = HunterStates.Init;
		if (mTarget == null) return;
		mTarget.RemoveBotFollower(this);
	}

	public void SetStateInit(Vector3 position)
	{
		transform.position = position;
		SetStateInit();
	}
	/// <summary>
	/// Makes the bot a trigger for 0.04 s with victim collisions ignored, then MonoBehaviour.Invoke
	/// turns the trigger off and enters Normal; those two calls are not pause timers, so
	/// CancelInvokeTimer does not stop them.
	/// </summary>
	public void SetStateInit()
	{
		AddHunter(this);
        GetCollider().enabled = true;
        IgnoreCollisionsVictims();
		OnTrigger();
		BotsPauseControll.Instance.CancelInvokeTimer(gameObject);
		IsAbleToCatch = true;
		mState = HunterStates.Init;
		mTarget	= null;
		ChangeAnimation("Init");
		RandomizeAnimation();
		BotBehavior = InitBehavior;
		Invoke("OffTrigger", 0.04f);
        Invoke("SetStateNormal", 0.04f);
		CheckFallProcess();

		if (mTarget == null) return;
		mTarget.RemoveBotFollower(this);
	}
	/// <summary>
	/// Normal is the hub: Init, Slow, TelephoneConversation, Catching and Catch all return here,
	/// while PreCatch, Win and Fall cannot. It searches for a target at once and then about every
	/// 0.3 s.
	/// </summary>
	public void SetStateNormal()
	{
		if (mState != HunterStates.Slow && mState != HunterStates.TelephoneConversation && 
		    mState != HunterStates.Catching && mState != HunterStates.Catch && mState != HunterStates.Init) return;
        BotsPauseControll.Instance.CancelInvokeTimer(gameObject);
       
        IsAbleToCatch = true;
		ChangeAnimation("Walk");
		mState = HunterStates.Normal;
		BotBehavior = NormalBehavior;

		CheckFallProcess();
        BotsPauseControll.Instance.InvokeTimer(gameObject, FindTargetProcess, 0.1f);
        FindTarget();
	}
	/// <summary>
	/// Only reachable from Normal or TelephoneConversation; after mTimerSlow seconds a timer brings
	/// the bot back to Normal.
	/// </summary>
	public void SetStateSlow()
	{
		if (mState != HunterStates.Normal && mState != HunterStates.TelephoneConversation) return;

        BotsPauseControll.Instance.CancelInvokeTimer(gameObject);

		IsAbleToCatch = true;
		ChangeAnimation("Slow");
		mState = HunterStates.Slow;
		BotBehavior = SlowBehavior;
		
		CheckFallProcess();
        BotsPauseControll.Instance.InvokeTimer(gameObject, FindTargetProcess, Lib.RandomizeTimer(0.1f));
        BotsPauseControll.Instance.InvokeTimer(gameObject, SetStateNormal, mTimerSlow);
	}
	/// <summary>
	/// From Normal or Slow; after PreCatchTargetDelay seconds (5 by default) the scheduled
	/// SetStateCatching fires unless another transition cancelled it.
	/// </summary>
	public void SetStatePreCatch()
	{
		if (mState != HunterStates.Slow && mState != HunterStates.Normal) return;
		AngrySoundStart();
		TutorialsController.Instance.ShowWatchOut();
        BotsPauseControll.Instance.CancelInvokeTimer(gameObject);
		IsAbleToCatch = false;
		mState = HunterStates.PreCatch;
		BotBehavior = PreCatchBehavior;
		ChangeAnimation("PreCatch");
		
		CheckFallProcess();
        BotsPauseControll.Instance.InvokeTimer(gameObject, FindTargetProcess, 0.1f);
        BotsPauseControll.Instance.InvokeTimer(gameObject, SetStateCatching, PreCatchTargetDelay);
		AngrySoundStart();
	}
	/// <summary>
	/// Starts the CatchingProcess loop instead of target search, so the target is locked from here
	/// on.
	/// </summary>
	public void SetStateCatching()
	{
		if (mState != HunterStates.PreCatch) return;
        BotsPauseControll.Instance.CancelInvokeTimer(gameObject);
		IsAbleToCatch = false;
		mState = HunterStates.Catching;
		BotBehavior = CatchingBehavior;
		ChangeAnimation("Catching");

        CatchingProcess();
		CheckFallProcess();
	}

	/// <summary>
	/// Interrupts any of the three catch states and returns to Normal after
	/// TelephoneConversationDelay seconds.
	/// </summary>
	public void SetTelephoneConversationState()
	{
		if (mState != HunterStates.PreCatch && mState != HunterStates.Catching && mState != HunterStates.Catch) return;
        BotsPauseControll.Instance.CancelInvokeTimer(gameObject);
		IsAbleToCatch = false;
		mState = HunterStates.TelephoneConversation;
		BotBehavior = TelephoneConversationBehavior;
		ChangeAnimation("Phone");
		
		CheckFallProcess();
        BotsPauseControll.Instance.InvokeTimer(gameObject, FindTargetProcess, 0.1f);
        BotsPauseControll.Instance.InvokeTimer(gameObject, SetStateNormal, TelephoneConversationDelay);
	}
	/// <summary>
	/// Schedules no target or catching loop, only the fall check; CatchBehavior leaves the state
	/// itself when the target stops being catchable.
	/// </summary>
	void SetStateCatch()
	{
		if (mState != HunterStates.Catching) return;
        BotsPauseControll.Instance.CancelInvokeTimer(gameObject);
		IsAbleToCatch = false;
		mState = HunterStates.Catch;
		ChangeAnimation("Catch");
		mFactorSlerpSpeed = 0;
		BotBehavior = CatchBehavior;
		
		CheckFallProcess();
	}
	/// <summary>
	/// CheckFallProcess reschedules itself after CheckFall returns, so this keeps being called
	/// while falling; the Fall guard makes those repeat calls do nothing.
	/// </summary>
	void SetFallState()
	{
       if (mState == HunterStates.Fall || mState == HunterStates.Init) return;

        AudioController.Instance.StopAudio("PoacherCatchByCage");
        AudioController.Instance.StopAudio("PoacherAngrySound");
        AudioController.Instance.StopAudio("GrandmaAngry");
		AchievementsController.Instance.UpParameterDeathPoachers();

        BotsPauseControll.Instance.CancelInvokeTimer(gameObject);
		IsAbleToCatch = false;
        WaveGenerator.Instance.CountBotFall++;
		#region BURPirate.Begin
		// Marks that all bots have landed once falls reach max plus start count and every bot was
		// generated; for example with max 8 and start 2 it needs the 10th fall and 8 generated
		// bots.
		if (WaveGenerator.Instance.CountBotFall >= WaveGenerator.Instance.GetMaxBotCount() + WaveGenerator.Instance.StartBotCount &&
		    WaveGenerator.Instance.CountBotWasGenerate >= (WaveGenerator.Instance.GetMaxBotCount()))
		{
			WaveGenerator.Instance.AllBotWasLanding = true;

		}
		#endregion BURPirate.End
		mState = HunterStates.Fall;
		BotBehavior = FallBehavior;
		ChangeAnimation("Death");
        GetCollider().enabled = false;
        // Fires the Death trigger again after 3 s through AnywayChangeAnimationFall, which
        // bypasses ChangeAnimation's repeat check.
        BotsPauseControll.Instance.InvokeTimer(gameObject, AnywayChangeAnimationFall, 3.0f);
	}
	void SetWinState()
	{
		if (mState != HunterStates.Normal && mState != HunterStates.Catching && mState != HunterStates.Catch && mState != HunterStates.PreCatch
		    && mState != HunterStates.Slow && mState != HunterStates.TelephoneConversation
		    ) return;
        // When the game status is Exit, pending timers of this bot are left running.
        if (LevelGenerator.Instance.StatusGame != GameStatus.Exit)
        {
            BotsPauseControll.Instance.CancelInvokeTimer(gameObject);
        }
		mState = HunterStates.Win;
		BotBehavior = WinBehavior;
		IsAbleToCatch = false;
		LevelGenerator.Instance.StatusGame = GameStatus.Loose;
		// Integer Random.Range excludes the upper bound, so this picks 0 or 1 and each win
		// animation has even odds.
		if(Random.Range(0,2) == 0){
			ChangeAnimation("Win");
		}
		else{
			ChangeAnimation("Win2");
		}
		CheckFallProcess();
	    
	}
    /// <summary>
    /// Each of these three loops runs its check and then schedules itself again; they stop only
    /// when a state setter cancels this object's timers.
    /// </summary>
    void FindTargetProcess()
    {
        FindTarget();
        BotsPauseControll.Instance.InvokeTimer(gameObject, FindTargetProcess, RandomizeTimer(FindTargetDelay));
    }
    void CatchingProcess()
    {
        CatchingTarget();
        BotsPauseControll.Instance.InvokeTimer(gameObject, CatchingProcess, RandomizeTimer(CatchingTargetDelay));
    }
    void CheckFallProcess()
    {
        CheckFall();
        BotsPauseControll.Instance.InvokeTimer(gameObject, CheckFallProcess, RandomizeTimer(FallDelay));
    }
    /// <summary>
    /// Init does nothing per step; the bot stays still until the 0.04 s Invoke moves it to Normal.
    /// </summary>
    protected void InitBehavior()
	{

	}
	protected override void NormalBehavior()
	{
		Move(MoveSpeedNormal);
		Rotate(RotateSpeedNormal);
	}
	protected void SlowBehavior()
	{
		Move(MoveSpeedSlow);
		Rotate(RotateSpeedSlow);
	}

    /// <summary>
    /// Moves the hunter to a point CatchDistance away from the target on the line between them, at
    /// its own height. Example: hunter at (3,0,0), target at the origin, distance 1 gives the point
    /// (1,0,0), and the lerp fraction is deltaTime times the growing factor.
    /// </summary>
    void CatchBehavior()
    {
        if (!mTarget.IsCatcheable)
        {
            SetStateNormal();
            return;
        }
        mFactorSlerpSpeed = mFactorSlerpSpeed + 0.1f;
        Rotate(50);
        Vector3 point = (transform.position - mTarget.transform.position);
        point.Normalize();
        point *= CatchDistance;
        point = mTarget.transform.position + point;
        point = new Vector3(point.x, transform.position.y, point.z);
        Debug.DrawLine(mTarget.transform.position, point, Color.green);
        transform.position = Vector3.Lerp(transform.position, point, (Time.deltaTime*mFactorSlerpSpeed));
    }
	void TelephoneConversationBehavior()
	{
		Move(MoveSpeedNormal);
		Rotate(RotateSpeedNormal);
	}
	void CatchingBehavior()
	{
		Move(MoveSpeedCatch);
		Rotate(RotateSpeedCatch);
	}
	void PreCatchBehavior()
	{
		Move(MoveSpeedPreCatch);
		Rotate(RotateSpeedPreCatch);
	}
	/// <summary>
	/// Slides toward the sink node on x and z only, covering deltaTime*2 of the remaining gap each
	/// step.
	/// </summary>
	protected override void FallBehavior ()
	{
		if (mNodeSink == null) 
		{
			Debug.LogError("Shit happening");
			return;
		}
		transform.position = Vector3.Lerp(transform.position, 
		                                  new Vector3(mNodeSink.transform.position.x, transform.position.y, mNodeSink.transform.position.z), 
		                                  Time.deltaTime*2 );
	}
	/// <summary>
	/// Snaps x and z onto the node and keeps the height, then sets the base-class speed fields to
	/// the normal values.
	/// </summary>
	public void SetPosition(NodeFront node)
	{
		transform.position = new Vector3(node.transform.position.x, transform.position.y, node.transform.position.z);
		mMoveSpeed = MoveSpeedNormal;
		mRotateSpeed = RotateSpeedNormal;
	}
	/// <summary>
	/// The timer is stored even when SetStateSlow refuses the change, in which case it only matters
	/// for a later slow state.
	/// </summary>
	public void SetPerkSlow(float timer)
	{
		mTimerSlow = timer;
		SetStateSlow();
	}
	// работает
	public void SetTarget(BotVictim victim)
	{
		if (victim == null) return;
		if(HasTarget())
		{
			mTarget.RemoveBotFollower(this);
		}
		mTarget = victim;
		mTarget.AddBotFollower(this);

	}
	public static List<BotHunter> GetHunters()
	{
		mBotsHunters = BotsGenerator.GetActiveObjects<BotHunter>(mBotsHunters);
		return mBotsHunters;
	}
	/// <summary>
	/// Returns a new list, so callers may change it without touching the shared one.
	/// </summary>
	public static List<BotHunter> GetHunters(HunterStates state)
	{
        
        mBotsHunters = BotsGenerator.GetActiveObjects<BotHunter>(mBotsHunters);
        
		List<BotHunter> huntersInState = new List<BotHunter>();
		for (int i = 0; i < mBotsHunters.Count; i++) 
		{
			if (mBotsHunters[i].GetState () != state) continue; 
			huntersInState.Add (mBotsHunters [i]);
		}
		return huntersInState;
	}
	public static List<BotHunter> GetHunters(List<HunterStates> states)
	{
		mBotsHunters = BotsGenerator.GetActiveObjects<BotHunter>(mBotsHunters);
		
		List<BotHunter> huntersInStates = new List<BotHunter>();
		for (int i = 0; i < mBotsHunters.Count; i++) 
		{
			if (!states.Contains(mBotsHunters [i].GetState ())) continue; 
			huntersInStates.Add (mBotsHunters [i]);
		}
		return huntersInStates;
	}
	public static List<BotHunter> GetHuntersAbleToCatch()
	{
        List<BotHunter> hunters = GetHunters();

		List<BotHunter> ableHunters = new List<BotHunter>();

		foreach (BotHunter hunter in hunters) 
		{
			if (hunter.IsAbleToCatch) 
			{
				ableHunters.Add (hunter);
			}
		}
		return ableHunters;
	}
	/// <summary>
	/// Refreshes the shared list before checking it, so a hunter is added at most once.
	/// </summary>
	public static void AddHunter(BotHunter hunter)
	{
		mBotsHunters = BotsGenerator.GetActiveObjects<BotHunter>(mBotsHunters);
		 
		if (mBotsHunters.Contains(hunter)) return;
		mBotsHunters.Add(hunter);
	}

	public HunterStates GetState ()
	{
		return mState;
	}
	/// <summary>
	/// Only hunters in these states count as followers when FindTarget balances victims; hunters in
	/// catch states are not counted.
	/// </summary>
	public static List<HunterStates> GetAwailableStates()
	{
		List<HunterStates> states = new List<HunterStates>();
		states.Add(HunterStates.Normal);
		states.Add(HunterStates.Slow);
		return states;
	}
	public static List<HunterStates> GetCatchStates()
	{
		List<HunterStates> states = new List<HunterStates>();
        states.Add(HunterStates.PreCatch);
		states.Add(HunterStates.Catching);
		states.Add(HunterStates.Catch);
		return states;
	}
	// движуха
	void FixedUpdate()
	{
        if (Timer.Instance.Pause) return;
		BotBehavior();
	}
	/// <summary>
	/// Moves along the bot's own forward axis; in FixedUpdate deltaTime is the fixed step, so speed
	/// 5 with a 0.02 s step moves 0.1 units.
	/// </summary>
	void Move(float moveSpeed)
	{
	   
	    transform.Translate(transform.forward*Time.deltaTime*moveSpeed/mDivisionFactorSpeed, Space.World);
	}
	/// <summary>
	/// Without a live target the bot keeps its heading. Zeroing the x and z parts of the look
	/// rotation keeps only the turn about the vertical axis.
	/// </summary>
	void Rotate(float rotateSpeed)
	{

		if (!HasTarget()) return;
		Quaternion rotation = new Quaternion();
		rotation = Quaternion.LookRotation(-(transform.position - mTarget.transform.position), Vector3.back);    
		rotation.x = 0;
		rotation.z = 0;
		transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * rotateSpeed);
	}
	// найти постоянную жертву
	void FindTarget()
	{
		if (HasTarget() && mTarget.IsTargetable) 
			return;

		List<BotVictim> victims = BotVictim.GetVictims();
        if (victims.Count == 0) return;
        BotVictim victim = victims[0];

		// поиск минимального количества последователей
		List<BotVictim> victimsMinFollowers = GetBotsMinFollowers(victims);

		// среди минимального количества қ последователей поиск ближайщего к
		if (GetBotsMinDistance(victimsMinFollowers) != null) {
			victim = GetBotsMinDistance (victimsMinFollowers);
		}

		// присвоить цель
		SetTarget(victim);
	}
    /// <summary>
    /// The minimum is taken over all victims but only targetable ones are kept, so counts [2,0,0]
    /// where only the first is targetable yields an empty list. Returns null, not an empty list,
    /// when no victims exist.
    /// </summary>
    public static List<BotVictim> GetBotsMinFollowers(List<BotVictim> victims)
	{
        if (victims.Count == 0) return null;
        List<BotVictim> victimsMinFollowers = new List<BotVictim>();
	    int[] followersCounts = new int[victims.Count];
		for (int i = 0; i < victims.Count; i++)
		{
			followersCounts[i] = victims [i].GetBotsFollowers (GetAwailableStates ()).Count;
		}
		// поиск коэф = минимуму
		int minFollowers = followersCounts[0];
		for (int i = 0; i < followersCounts.Length; i++)
		{
			if(minFollowers > followersCounts[i])
			{
				minFollowers = followersCounts[i];
			}
		}
		for (int i = 0; i < victims.Count; i++)
		{
			if(followersCounts[i] == minFollowers && victims[i].IsTargetable )
			{
				victimsMinFollowers.Add(victims[i]);
			}
		}
        return victimsMinFollowers;
	}
	public void Drown()
	{
		CheckFall();
	}
    /// <summary>
    /// On equal distances the earlier victim wins because only a strictly smaller distance replaces
    /// it.
    /// </summary>
    BotVictim GetBotsMinDistance(List<BotVictim> victimsMinFollowers)
	{
	    if (victimsMinFollowers.Count == 0) return null;
		int nearestIndex = 0;
		float minDistance = Lib.GetDistance(this, victimsMinFollowers[0]);
		for (int i = 1; i < victimsMinFollowers.Count; i++)
		{
			float distance = Lib.GetDistance(this, victimsMinFollowers[i]);
			if(minDistance > distance)
			{
				nearestIndex = i;
				minDistance = distance;
			}
		}
		return victimsMinFollowers[nearestIndex];
	}
	/// <summary>
	/// Three cases: outside the grid the bot is snapped to the nearest destroyed node and falls; on
	/// a destroyed single node it steps to the nearest path neighbour, or falls if there is none;
	/// on a destroyed node that is not single it falls at once.
	/// </summary>
	void CheckFall()
	{
        NodeIndex index = SurfaceGenerator.Instance.GetNodeIndexByPosition(transform.position);
        if (!NodeFront.IsNodeValid(index))
        {
            NodeFront destNode = NodeFront.GetNearestNodeDestroyed(transform.position);
            if (destNode != null)
            {
                transform.position = new Vector3(destNode.transform.position.x, transform.position.y, destNode.transform.position.z);
                mNodeSink = destNode;
            }
            SetFallState();
            return;
        }
        if (SurfaceGenerator.Instance.NodesMapFront[index.i, index.j].IsDestroyed && SurfaceGenerator.Instance.NodesMapFront[index.i, index.j].IsSingle)
		{
			
			NodeFront node = GetNearestNodePath(index);
			if(node != null)
			{
				transform.position = new Vector3(node.transform.position.x, transform.position.y, node.transform.position.z);
			}
			else
			{
                mNodeSink = SurfaceGenerator.Instance.NodesMapFront[index.i, index.j];
                SetFallState();
				return;
			}
			
		}
        // After a step to a neighbour this reads the same node again, which is still single, so
        // that case does not fall here.
        if (SurfaceGenerator.Instance.NodesMapFront[index.i, index.j].IsDestroyed && (SurfaceGenerator.Instance.NodesMapFront[index.i, index.j].IsSingle == false))
		{
            mNodeSink = SurfaceGenerator.Instance.NodesMapFront[index.i, index.j];
            SetFallState();
			return;
		}
	}
	/// <summary>
	/// Picks the neighbour path node closest to the bot, or null when the node has no neighbours.
	/// </summary>
	NodeFront GetNearestNodePath(NodeIndex index)
	{
        List<NodeIndex> neighbours = SurfaceGenerator.Instance.NodesMapFront[index.i, index.j].GetNeigbourNodesPath();
        if (neighbours.Count == 0) return null;

        float minDistance = Vector3.Distance(transform.position, SurfaceGenerator.Instance.NodesMapFront[neighbours[0].i, neighbours[0].j].transform.position);
		int nearestIndex = 0;
		
		for (int i = 1; i < neighbours.Count; i++) 
		{
            float distance = Vector3.Distance(transform.position, SurfaceGenerator.Instance.NodesMapFront[neighbours[i].i, neighbours[i].j].transform.position);
			if(minDistance > distance)
			{
				minDistance = distance;
				nearestIndex = i;
			}
		}
        return SurfaceGenerator.Instance.NodesMapFront[neighbours[nearestIndex].i, neighbours[nearestIndex].j];
		
	}
	void DestroyMe()
	{
		OnDestroy();
	}
	/// <summary>
	/// Deactivates instead of destroying, so enabling the object again runs OnEnable and
	/// SetStateInit.
	/// </summary>
	void OnDestroy()
	{
	
        gameObject.SetActive(false);
	}
	/// <summary>
	/// Only acts in Catching; the loop keeps calling it after a change of state, and this check
	/// makes those calls no-ops.
	/// </summary>
	void CatchingTarget()
	{
		if (mState != HunterStates.Catching) return;
		if (!HasTarget() || !mTarget.IsCatcheable) 
		{
			SetStateNormal();
			return;
		}
		float delta = Lib.GetDistance(this, mTarget);
	    if (delta > mSize) return;
		SetStateCatch();
	}
	/// <summary>
	/// Adds up to ±20%: a 0.3 s delay becomes a value between 0.24 and 0.36 s.
	/// </summary>
	float RandomizeTimer (float timer)
	{
        float spread = timer / 5f;
		return timer + Random.Range (-spread, spread);

	}
	void RandomizeAnimation()
	{
		mAnimator.ForceStateNormalizedTime ( Random.Range (0.0f, 1.0f) );
	}
    void GetSize()
    {
        mSize = gameObject.GetComponent<SphereCollider>().radius;
    }
    /// <summary>
    /// Skips pairs where either object is inactive or either collider is disabled, since those are
    /// not set up here.
    /// </summary>
    void IgnoreCollisionsVictims()
    {
        List<BotVictim> victims = BotVictim.GetVictims();
        for (int i = 0; i < victims.Count; i++)
        {
            if (victims[i].gameObject.activeSelf == false || gameObject.activeSelf == false) continue;
            if (victims[i].mCollider.enabled == false || GetCollider().enabled == false) continue;
            Physics.IgnoreCollision(victims[i].GetCollider(), GetCollider());
        }
    }
	/// <summary>
	/// An inactive target counts as no target, even though mTarget still holds it.
	/// </summary>
	bool HasTarget()
	{
		if (mTarget == null) return false;
		if (mTarget.gameObject.activeSelf == false)
			return false;

        return true;
	}
	void OnTrigger()
	{
		GetComponent<Collider>().isTrigger = true;
	}
	void OffTrigger()
	{
		GetComponent<Collider>().isTrigger = false;
	}
	/// <summary>
	/// Takes a trap from the pool by HashIceBlock and puts it at the sink node's position, mapping
	/// its Vector2 x and y onto world x and z, or at the bot's own spot; then adds sardines and
	/// deactivates the bot.
	/// </summary>
	void CreateTrap()
	{
		TrapPoacher trap = PoolManagerTrap.Instance.GetObjectByHash(HashIceBlock) as TrapPoacher;
		if (mNodeSink != null) 
		{
			Vector2 pos = mNodeSink.GetSinkPosition();
			trap.gameObject.transform.position = new Vector3(pos.x, 
			                                                transform.position.y, 
			                                                pos.y);
			trap.gameObject.transform.rotation = transform.rotation;
			trap.Node = mNodeSink;
		}
		else
		{
			trap.gameObject.transform.position = transform.position;
			trap.gameObject.transform.rotation = transform.rotation;
			trap.Node = null;
		}
		AddSardines();
		OnDestroy();
		
	}
	void AddSardines ()
	{

		SardinesController victimSardines = (SardinesController)PoolManagerSardines.Instance.GetObjectByRandom();
		victimSardines.SetPosition(gameObject.transform.position);
		ScoresController.Instance.AddSardinesForPouchers(CountSardinesForDeath); // количество сардин
		GUICountControllerSardines guiTempController = (GUICountControllerSardines)PoolManagerGUICouneSardines.Instance.GetObjectByHash("CountAddSardines");
		guiTempController.gameObject.transform.position = new Vector3(transform.position.x, guiTempController.gameObject.transform.position.y,transform.position.z);
		guiTempController.text.text = CountSardinesForDeath.ToString();
	}
	void MarkInCage()
	{
		CameraCatchingController.Instance.RotateCamera();
		mTarget.Catch();
	}
	/// <summary>
	/// Resetting the previous trigger keeps it from firing later after a quick state change.
	/// </summary>
	protected void ChangeAnimation(string nameTrigger)
	{
		if(nameTrigger == mTrigger) return;
		if (mTrigger != string.Empty) 
		{
			mAnimator.ResetTrigger (mTrigger);
		}
       
		mAnimator.SetTrigger (nameTrigger);
		mTrigger = nameTrigger;
	}
    public SphereCollider GetCollider()
    {
        if (mCollider == null)
        {
            mCollider = gameObject.GetComponent<SphereCollider>();
        }
        return mCollider;
    }
    /// <summary>
    /// A touch on this bot slows it for one second, if its state allows Slow.
    /// </summary>
    void OnTouchDown()
    {
        if (IsPressed(InputController.ActiveObjects))
        {
            SetPerkSlow(1.0f);
        }
    }
   
    bool IsPressed(GameObject[] objectsArray)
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
    void AnywayChangeAnimationFall()
    {
        mAnimator.SetTrigger("Death");
    }
	/// <summary>
	/// Each of these plays one named clip; SetFallState stops three of them by the same names.
	/// </summary>
	void AngrySoundStart(){
        AudioController.Instance.PlayAudio("PoacherAngrySound");
	}
	void CatchVictimSoundStart(){
          AudioController.Instance.PlayAudio("PoacherCatchByCage");
		  
	}
	void RunSoundStart(){
          AudioController.Instance.PlayAudio("PoacherRun");
		
	}
	void SlowDownSoundStart(){
		AudioController.Instance.PlayAudio("PoacherSlowDown");
    }
	void SpeakSoundStart(){
		AudioController.Instance.PlayAudio("GrandmaAngry");	
	}
	void TakePhoneSoundStart(){
        AudioController.Instance.PlayAudio("PoacherTakePhone");
	}
	void WaterSplashStart(){
          AudioController.Instance.PlayAudio("WaterSplash");
		
	}
    void PoacherWalk()
    {
        AudioController.Instance.PlayAudio("PoacherWalk");
    }
}
