/*
 * Base state machine for perks, moving through Init, Wait, SetTarget, Activate and Destroy.
 * Subclasses set mType and the target and override SetTarget and Activate.
 */
using UnityEngine;

public class PerkGeneric : MonoBehaviour 
{
	protected MonoBehaviour mTarget;
	protected PerksTypes mType;
	public PerksStates State;
	public bool CanCrashIce;
	protected PerkSlot slot;

	public virtual void Init() 
	{
		
    }
    public virtual void Init(PerkSlot slot)
    {
        
    }

    public virtual void Wait()
	{
		State = PerksStates.Wait;
		// Generic perks activate here without the target check.
		if (mType == PerksTypes.Generic) 
		{
			Activate();
			return;
		}
		// A targeted perk with no target asks for one; one that already has a target activates at
		// once.
		if (mTarget == null) 
		{
			SetTarget();
		} else 
		{
			Activate();
		}
    }
    public virtual void SetTarget()
    {
		State = PerksStates.SetTarget;
    }

    public virtual void Activate()
    {
        State = PerksStates.Activate;
    }

    /// <summary>
    /// Frees the slot, deactivates the object and cancels its timers in both PerksPauseController
    /// and OtherPauseController. The slot field must already have been set by Init(PerkSlot).
    /// </summary>
    public  void Destroy()
    {
        slot.CleanSlot();
		State = PerksStates.Destroy;
        gameObject.SetActive(false);
        PerksPauseController.Instance.CancelInvokeTimer (gameObject);
        OtherPauseController.Instance.CancelInvokeTimer (gameObject);
    }
}
