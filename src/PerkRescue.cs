/*
 * Target perk. After SetTarget it listens for touches, takes the first touched object whose
 * MonoBehaviour is a Trap, disables that trap's collider and calls Rescue on it before destroying
 * itself.
 */
using UnityEngine;

/// <summary>
/// Деактивация ловушки.
/// </summary>
public class PerkRescue : PerkGeneric {

	public override void Init(PerkSlot slot) 
	{
		mType = PerksTypes.Target;
		State = PerksStates.Init;
		mTarget = null;
		this.slot = slot;
		Wait();
	}
	public override void SetTarget()
	{
		State = PerksStates.SetTarget;
		InputController.Instance.OnTouchDown += OnTouchDown;
	}

	void OnTouchDown()
	{
		Trap trap = GetTrap();
		// A touch that hits no trap keeps the perk waiting for the next touch.
		if (trap == null)
			return;
		// A touch on an inactive trap ends the perk without a rescue.
		if (!trap.gameObject.activeSelf)
		{
			Destroy();
			return;
		}
		mTarget = trap;
		Activate();
		InputController.Instance.OnTouchDown -= OnTouchDown;
	}

	public override void Activate() 
	{
		AchievementsController.Instance.UpParameterUsedThePerksHelp();
		slot.SetUsingState();
		State = PerksStates.Activate;
        mTarget.GetComponent<Trap>().Rescue();
		Destroy();
	}

	private Trap GetTrap()
	{
		if (InputController.ActiveObjects == null)
			return null;
		for (int i = 0; i < InputController.ActiveObjects.Length; i++)
		{
			// Looks at the MonoBehaviour on the GameObject that owns each touched object's
			// collider.
			MonoBehaviour mono = InputController.ActiveObjects[i].GetComponent<Collider>().gameObject.GetComponent<MonoBehaviour>();
			if (mono is Trap)
			{
				Trap trap = mono as Trap;
				trap.MCollider.enabled = false;
				return trap;
			}
		}
		return null;
	}

	void OnDisable()
	{

		InputController.Instance.OnTouchDown -= OnTouchDown;
	}
	
}
