/*
 * Area perk that slows every hunter for the blizzard duration read at Init, then keeps renewing
 * the slow with the time that remains.
 */
using UnityEngine;

/// <summary>
/// Замедление охотников.
/// </summary>
public class PerkSlowDown : PerkGeneric 
{
	private float PerkDelay;
	private float timer;

    public override void Init(PerkSlot slot)
    {
        PerkDelay = BlizzardController.Instance.TimeDuration;
        mType = PerksTypes.Area;
        State = PerksStates.Init;
        this.slot = slot;
        Wait();
    }

	public override void Activate()
	{
		AchievementsController.Instance.UpParameterUsedThePerksBlizzard();
		BlizzardController.Instance.ShowBlizzard();
		slot.SetUsingState();
		State = PerksStates.Activate;
		var hunters = BotHunter.GetHunters();
		for (int i = 0; i < hunters.Count; i++)
            hunters[i].SetPerkSlow(PerkDelay);
		// Destroy runs after PerkDelay; Frozen first runs 0.5 s in, with PerkDelay - 0.5.
		PerksPauseController.Instance.InvokeTimer(gameObject, Destroy, PerkDelay);
		timer = PerkDelay - 0.5f;
		PerksPauseController.Instance.InvokeTimer(gameObject, Frozen, 0.5f);
	}

	/// <summary>
	/// Every 0.5 s, reapplies the slow with the time left and lowers it by 0.5. For PerkDelay 2 the
	/// values are 1.5, 1 and 0.5; then timer reaches 0 and the chain stops.
	/// </summary>
	private void Frozen()
	{
		if (timer == 0f)
			return;
		var hunters = BotHunter.GetHunters();
		for (int i = 0; i < hunters.Count; i++)
            hunters[i].SetPerkSlow(timer);
		timer -= 0.5f;
		PerksPauseController.Instance.InvokeTimer(gameObject, Frozen, 0.5f);
	}

	/// <summary>
	/// Cancels the pending Destroy and Frozen timers for this object.
	/// </summary>
	void OnDisable()
	{
		PerksPauseController.Instance.CancelInvokeTimer(gameObject);
	}
}
