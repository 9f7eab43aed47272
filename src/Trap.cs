/*
 * Eases a trap's animator between full speed and standstill, depending on whether its Node is
 * destroyed. On enable it enters the init state and schedules a randomized node check through
 * OtherPauseController; each check switches to Move or Stop and then reschedules itself. Entering
 * Move or Stop cancels the object's pending timers and starts a 0.2 s loop that nudges animator
 * speed toward 1 or 0. Rescue hands the trap to a pooled helicopter.
 */
using UnityEngine;
using System;

public class Trap : MonoBehaviour, IInit {

    public string BotHash;

    [HideInInspector]
    public NodeFront Node;

    [HideInInspector]
    public Collider MCollider;

    float mInvokeTimer = 0.2f;
    float mAnimationChangeK = 0.1f;
    public bool IsCanBeRescued = true;
    Animator mAnimator;
    public TrapStates State;


    public void OnEnable () {
        mAnimator = GetComponentInChildren<Animator>();
        mAnimator.enabled = true;
        if(MCollider != null)
            MCollider.enabled = true;
        SetStateInit();
    }


    public void OnDisable () {
        OtherPauseController.Instance.CancelInvokeTimer(gameObject);

        Transform child = transform.GetChild(0);
        // While the trap is inactive, its first child sits at world (0, -3, 0).
        child.position = new Vector3(0, -3, 0);

        Node = null;
    }

    public void Init () {
        mAnimator = GetComponentInChildren<Animator>();
        MCollider = GetComponent<Collider>();
    }

    #region BehaviourBot

    public void SetStateInit () {
        State = TrapStates.Init;
        OtherPauseController.Instance.CancelInvokeTimer(gameObject);
        // No Move or Stop loop runs in the init state; the first node check picks one.
        OtherPauseController.Instance.InvokeTimer(gameObject, NodeStateCheckProcess, Randomize(mInvokeTimer));
    }


    public void SetStateMove () {
        // This guard keeps repeated checks from cancelling and restarting a loop that is already
        // running.
        if(State == TrapStates.Move)
            return;

        State = TrapStates.Move;
        OtherPauseController.Instance.CancelInvokeTimer(gameObject);
        OtherPauseController.Instance.InvokeTimer(gameObject, NodeStateCheckProcess, Randomize(mInvokeTimer));
        OtherPauseController.Instance.InvokeTimer(gameObject, Move, 0.2f);
    }


    public void SetStateStop () {
        if(State == TrapStates.Stop)
            return;

        State = TrapStates.Stop;
        OtherPauseController.Instance.CancelInvokeTimer(gameObject);
        OtherPauseController.Instance.InvokeTimer(gameObject, NodeStateCheckProcess, Randomize(mInvokeTimer));
        OtherPauseController.Instance.InvokeTimer(gameObject, Stop, 0.2f);
    }


    protected void NodeStateCheckProcess () {
        // Without a Node the check returns without rescheduling, so checking ends until a state
        // setter runs again.
        if(Node == null)
            return;

        if(Node.IsDestroyed)
            SetStateMove();
        else
            SetStateStop();

        OtherPauseController.Instance.InvokeTimer(gameObject, NodeStateCheckProcess, Randomize(mInvokeTimer));
    }


    protected void Move () {
        // Each 0.2 s tick adds 0.067 to 0.133 speed, so from 0 it takes roughly 8 to 15 ticks to
        // reach the cap of 1.
        mAnimator.speed += Randomize(mAnimationChangeK);
        if(mAnimator.speed > 1)
            mAnimator.speed = 1;

        OtherPauseController.Instance.InvokeTimer(gameObject, Move, 0.2f);
    }


    protected void Stop () {
        mAnimator.speed -= Randomize(mAnimationChangeK);
        if(mAnimator.speed < 0)
            mAnimator.speed = 0;

        OtherPauseController.Instance.InvokeTimer(gameObject, Stop, 0.2f);
    }


    protected float Randomize (float value) {
        // Spreads a value by a third each way: 0.2 becomes 0.133 to 0.267.
        return UnityEngine.Random.Range(value-value/3, value+value/3);
    }

    #endregion

    #region Responce

    public void Rescue () {
        RescueHelicopterController helicopter = PoolManagerHelicopter.Instance.GetObject<RescueHelicopterController>();

        helicopter.VictimTargetTrap = gameObject;
        helicopter.Hash = BotHash;

        helicopter.Init();


        Perks.Instance.InvokeResetPerk();
    }

    #endregion

}
