/*
 * A targeted perk that waits for a touch on a Cage and then calls the cage's Exemption. Init
 * clears the target and calls Wait, which, finding no target, subscribes OnTouchDown through
 * SetTarget. A touch on an active cage activates and destroys the perk. A touch on an inactive
 * cage destroys it unused, and a touch without a cage leaves it waiting.
 */
using UnityEngine;

public class PerkExemption : PerkGeneric 
{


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
		Cage cage = GetCage ();

		if (cage == null) 
		{
			return;
		}

		if (!cage.gameObject.activeSelf) 
		{
			Destroy ();
			return;
		}
		mTarget = cage;
		Activate ();
		// By this point Activate has already called Destroy, which deactivated the object.
		InputController.Instance.OnTouchDown -= OnTouchDown;
	}
    
    public override void Activate()
    {
        AchievementsController.Instance.UpParameterUsedThePerksKey();
        slot.SetUsingState();
        State = PerksStates.Activate;
        mTarget.GetComponent<Cage>().Exemption();
        Destroy();

    }


	Cage GetCage()
	{
		if (InputController.ActiveObjects == null) 
		{
			return null;
		}
		for (int i = 0; i < InputController.ActiveObjects.Length; i++) 
		{
			// Only the first MonoBehaviour on each touched object is tested for being a Cage.
			MonoBehaviour behaviour = InputController.ActiveObjects [i].GetComponent<Collider> ().gameObject.GetComponent<MonoBehaviour> ();

			if (behaviour is Cage) 
			{
				return behaviour as Cage;
			}
		}
		return null;
	}

	/// <summary>
	/// Covers every deactivation, including Destroy, so the handler never stays attached.
	/// </summary>
	void OnDisable()
	{
		InputController.Instance.OnTouchDown -= OnTouchDown;
	}
		
}
