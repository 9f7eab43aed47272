/*
 * Area perk that, on activation, marks its slot as in use, puts every hunter returned for the
 * catch states into the telephone conversation state, then destroys itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class PerkPhone : PerkGeneric {

	public override void Init(PerkSlot slot) 
	{
		mType = PerksTypes.Area;
		State = PerksStates.Init;
		this.slot = slot;
		Wait();
	}

	public override void Activate()
	{
		AchievementsController.Instance.UpParameterUsedThePerksDivert();
		slot.SetUsingState();
		State = PerksStates.Activate;
		List<BotHunter> hunters = BotHunter.GetHunters(BotHunter.GetCatchStates());
		for (int i = 0; i < hunters.Count; i++)
			hunters[i].SetTelephoneConversationState();
		Destroy();
	}
}
