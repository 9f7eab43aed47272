/*
 * Drives a cage that stands on the ice grid. Enabling it resets it to Init and then straight to
 * Normal. In Normal it registers with the front node under it and starts a timer loop that checks
 * for a fall. CheckFall is reached from that loop, or from Drown when the node begins breaking. It
 * moves the cage to Sink when its position is off the grid or over a destroyed node, which fires
 * the CellSinks trigger and disables its collider. Exemption instead releases a BotVictim and a
 * Cell at the cage's pose, awards the bot's bonus and hides the cage.
 */
using System;
using UnityEngine;

public class Cage : MonoBehaviour, IDrown, IInit
{
    /// <summary>
    /// Key passed to PoolManagerVictim in Exemption to get the bot that appears when the cage is
    /// opened.
    /// </summary>
    public string HashBot;

    /// <summary>
    /// Key passed to PoolManagerTrap in CreateIceTrap.
    /// </summary>
    public string HashIceBlock;

    [HideInInspector]
    public CageStates mState;

    /// <summary>
    /// Seconds before the first fall check; later checks use Lib.RandomizeTimer of this value.
    /// </summary>
    public float FallDelay = 0.2f;

    /// <summary>
    /// Called by FixedUpdate on every unpaused physics step; each state setter swaps it to that
    /// state's method.
    /// </summary>
    private CageBehaviorDelegate mCageBehavior;

    private Animator mAnimator;

    /// <summary>
    /// Node found destroyed under the cage by CheckFall. CreateIceTrap places the trap on it, or at
    /// the cage itself while this is still null.
    /// </summary>
    private NodeFront mNodeSink;

    public void Init()
    {
        // Clears any timer already registered for this object before the state is reset.
        OtherPauseController.Instance.CancelInvokeTimer(base.gameObject);
        this.mAnimator = base.gameObject.GetComponent<Animator>();
        this.mAnimator.enabled = true;
        this.mCageBehavior = new CageBehaviorDelegate(this.InitBehavior);
    }

    /// <summary>
    /// Sets mState to Init first so that the guard in SetStateNormal passes and the cage ends this
    /// call in Normal.
    /// </summary>
    public void SetStateInit()
    {
        OtherPauseController.Instance.CancelInvokeTimer(base.gameObject);
        this.mState = CageStates.Init;
        this.mCageBehavior = new CageBehaviorDelegate(this.InitBehavior);
        this.mAnimator = base.gameObject.GetComponent<Animator>();
        this.mAnimator.enabled = true;
        // Undoes the collider disable done by SetStateSink.
        base.gameObject.GetComponent<Collider>().enabled = true;
        this.SetStateNormal();
    }

    public void SetStateNormal()
    {
        // Only a cage in the Init state moves to Normal. This keeps the node
        // registration and the fall-check timer from being added twice.
        if (this.mState != CageStates.Init)
        {
            return;
        }
        // If the position lies outside the grid the cage is registered with no node, but the fall
        // loop still starts and its first check sinks it.
        NodeIndex nodeIndex = SurfaceGenerator.Instance.GetNodeIndexByPosition(base.gameObject.transform.position);
        if (NodeFront.IsNodeValid(nodeIndex))
        {
            SurfaceGenerator.Instance.NodesMapFront[nodeIndex.i, nodeIndex.j].AddInsideObject(base.gameObject);
        }
        OtherPauseController.Instance.CancelInvokeTimer(base.gameObject);
        this.mState = CageStates.Normal;
        this.mCageBehavior = new CageBehaviorDelegate(this.NormalBehavior);
        // Starts the fall-check loop; CheckFallProcess schedules itself again each time it runs.
        OtherPauseController.Instance.InvokeTimer(base.gameObject, new Action(this.CheckFallProcess), this.FallDelay);
        base.Invoke("CheckFallProcess", this.FallDelay);
    }

    public void SetStateSink()
    {
        // Sink and Destroy end the cage's life: neither setter acts from them until SetStateInit
        // resets mState.
        if (this.mState == CageStates.Sink || this.mState == CageStates.Destroy)
        {
            return;
        }
        // Stops the fall-check loop so a sinking cage is not checked again.
        OtherPauseController.Instance.CancelInvokeTimer(base.gameObject);
        // Clearing the trigger before setting it leaves exactly one pending CellSinks trigger.
        this.mAnimator.ResetTrigger("CellSinks");
        this.mAnimator.SetTrigger("CellSinks");
        this.mState = CageStates.Sink;
        this.mCageBehavior = new CageBehaviorDelegate(this.SinkBehavior);
        base.gameObject.GetComponent<Collider>().enabled = false;
    }

    public void SetStateDestroy()
    {
        if (this.mState == CageStates.Sink || this.mState == CageStates.Destroy)
        {
            return;
        }
        OtherPauseController.Instance.CancelInvokeTimer(base.gameObject);
        this.mState = CageStates.Destroy;
        this.mCageBehavior = new CageBehaviorDelegate(this.DestroyBehavior);
    }

    /// <summary>
    /// Runs the fall check at once instead of waiting for the next timer tick.
    /// </summary>
    public void Drown()
    {
        this.CheckFall();
    }

    private void FixedUpdate()
    {
        // While Timer is paused the state delegate is skipped.
        if (Timer.Instance.Pause)
        {
            return;
        }
        this.mCageBehavior();
    }

    private void NormalBehavior()
    {
    }

    private void SinkBehavior()
    {
    }

    private void DestroyBehavior()
    {
    }

    private void InitBehavior()
    {
    }

    protected void OnEnable()
    {
        this.SetStateInit();
        // The cage starts as a trigger; the level's OnLoose event later makes it solid through
        // SetCollider.
        base.GetComponent<Collider>().isTrigger = true;
        LevelGenerator.Instance.OnLoose += new LevelGenerator.EventHandler(this.SetCollider);
    }

    private void OnDisable()
    {
        OtherPauseController.Instance.CancelInvokeTimer(base.gameObject);
        // Removing a new delegate instance works because C# delegates compare equal by target and
        // method.
        LevelGenerator.Instance.OnLoose -= new LevelGenerator.EventHandler(this.SetCollider);
    }

    private void SetCollider()
    {
        base.GetComponent<Collider>().isTrigger = false;
    }

    public void Exemption()
    {
        // The bot and the cell both appear at the cage's position. The bot copies the cage's
        // rotation, while the cell is tipped 90 degrees on x and keeps only the cage's yaw.
        BotVictim botVictim = (BotVictim)PoolManagerVictim.Instance.GetObjectByHash(this.HashBot);
        botVictim.transform.position = base.transform.position;
        botVictim.transform.rotation = base.transform.rotation;
        this.AddSardines(botVictim);
        Cell cell = (Cell)PoolManagerCell.Instance.GetObjectByHash("Cell");
        cell.transform.position = base.transform.position;
        cell.transform.rotation = Quaternion.Euler(90f, base.transform.rotation.eulerAngles.y, 0f);
        Perks.Instance.InvokeResetPerk();
        // Deactivation runs OnDisable, which cancels the cage's timers and unsubscribes from
        // OnLoose.
        base.gameObject.SetActive(false);
    }

    private void AddSardines(BotVictim bot)
    {
        bot.SetSardin(bot.ForfeitBonus);
        GUICountControllerSardines sardinesCount = (GUICountControllerSardines)PoolManagerGUICouneSardines.Instance.GetObjectByHash("CountAddSardines");
        // The label keeps its own height and takes the bot's x and z.
        sardinesCount.transform.position = new Vector3(bot.transform.position.x, sardinesCount.transform.position.y, bot.transform.position.z);
        // The label shows the same ForfeitBonus value that was just passed to SetSardin.
        sardinesCount.text.text = bot.ForfeitBonus.ToString();
        AudioController.Instance.PlayAudio("Scores");
    }

    private void CreateIceTrap()
    {
        Trap trap = PoolManagerTrap.Instance.GetObjectByHash(this.HashIceBlock) as Trap;
        if (this.mNodeSink != null)
        {
            // Each GetSinkPosition call offsets toward the next side of the node, so repeated
            // traps on one node land apart. The height comes from the cage.
            Vector2 sinkPosition = this.mNodeSink.GetSinkPosition();
            trap.gameObject.transform.position = new Vector3(sinkPosition.x, base.transform.position.y, sinkPosition.y);
            trap.gameObject.transform.rotation = base.transform.rotation;
            trap.Node = this.mNodeSink;
        }
        else
        {
            trap.gameObject.transform.position = base.transform.position;
            trap.gameObject.transform.rotation = base.transform.rotation;
            trap.Node = null;
        }
        base.gameObject.SetActive(false);
    }

    /// <summary>
    /// Each reschedule uses a fresh randomized delay; the loop ends only when a state setter or
    /// OnDisable cancels the object's timer.
    /// </summary>
    private void CheckFallProcess()
    {
        this.CheckFall();
        OtherPauseController.Instance.InvokeTimer(base.gameObject, new Action(this.CheckFallProcess), Lib.RandomizeTimer(this.FallDelay));
    }

    private void CheckFall()
    {
        NodeIndex nodeIndex = SurfaceGenerator.Instance.GetNodeIndexByPosition(base.gameObject.transform.position);
        if (!NodeFront.IsNodeValid(nodeIndex))
        {
            // Off the grid, the cage sinks and mNodeSink keeps whatever value it had.
            this.SetStateSink();
        }
        else if (SurfaceGenerator.Instance.NodesMapFront[nodeIndex.i, nodeIndex.j].IsDestroyed)
        {
            // The node is stored before SetStateSink so a later trap can be placed on it.
            this.mNodeSink = SurfaceGenerator.Instance.NodesMapFront[nodeIndex.i, nodeIndex.j];
            this.SetStateSink();
        }
    }

    private delegate void CageBehaviorDelegate();
}
