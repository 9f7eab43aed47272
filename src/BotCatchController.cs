/*
 * Hands one catchable victim bot at a time to the nearest available hunter. Init cancels pending
 * timers on this object and starts CatchProcess, which reschedules itself every 0.2 seconds
 * through the bots' pause controller. A tick waits while any hunter is in a catch state or a
 * victim is already chosen. Otherwise it chooses a victim and schedules CatchVictim after that
 * victim's LifeTime seconds. mNextVictim is the shared state: SetNextVictim sets it, and
 * CatchVictim, Init, OnEnable and ResetProces clear it.
 */
using UnityEngine;
using System.Collections.Generic;

public class BotCatchController : MonoBehaviour {

	public static BotCatchController Instance;

	const float TIME_BETWEEN_ITERATIONS = 0.2f;

	BotVictim mNextVictim;

	List<BotHunter> mHunters;

	#region Public Methods

	public void Init(){

		//reset catch process
		BotsPauseControll.Instance.CancelInvokeTimer(gameObject);
		mNextVictim = null;

		CatchProcess();

	}

	#endregion // Public Methods

	void OnEnable(){

		mNextVictim = null;

	}

	#region Unity Methods

	void Awake(){

		Instance = this;

	}

	#endregion // Unity Methods

	#region Private Methods

	void CatchProcess(){

		//repeat process after a fifth of a second
		BotsPauseControll.Instance.InvokeTimer (gameObject, CatchProcess, TIME_BETWEEN_ITERATIONS);

		mHunters = BotHunter.GetHunters(BotHunter.GetCatchStates());
		if(mHunters.Count > 0 || mNextVictim != null){
			return;
		}

		//check if we have victims to catch
		if(BotVictim.GetVictimsCatcheable().Count > 0)
		{
			SetNextVictim();

			if(mNextVictim == null){
				return;
			}

			BotsPauseControll.Instance.InvokeTimer (gameObject, CatchVictim, mNextVictim.LifeTime);
		}


	}

	void CatchVictim(){

		// The victim may have stopped being catchable during the wait. Clearing it lets a later
		// tick choose again.
		if(mNextVictim == null || !mNextVictim.IsCatcheable){
			mNextVictim = null;
			return;
		}

		List<BotHunter> awailableHunters = BotHunter.GetHunters(BotHunter.GetAwailableStates());
		if(awailableHunters.Count == 0){
			mNextVictim = null;
			return;
		}

		// Chooses the hunter closest to the victim. Because the comparison is strict, a tie keeps
		// the hunter that appears earlier in the list.
		BotHunter hunter = awailableHunters[0];
		float minDistance = Lib.GetDistance(hunter, mNextVictim);
		for (int i = 1; i < awailableHunters.Count; i++) {
			if(minDistance > Lib.GetDistance(awailableHunters[i], mNextVictim)){
				minDistance = Lib.GetDistance(awailableHunters[i], mNextVictim);
				hunter = awailableHunters[i];
			}
		}
		
		hunter.SetTarget(mNextVictim);
		hunter.SetStatePreCatch();

		mNextVictim = null;

	}
	#endregion // Private Methods

	#region Helper methods

	//choose next victim by lifetime and distance to hunters
	void SetNextVictim(){

		mNextVictim = GetNextVictim();

	}

	BotVictim GetNextVictim(){

		List<BotVictim> victims = BotVictim.GetVictimsCatcheable();
		
		if(victims.Count == 0){
			return null;
		}


		//keep victims with the longest lifetime

		List<BotVictim> victimsLongestLived = new List<BotVictim>();

		// Keeps every victim tied for the largest LifeTime: lifetimes 3, 5 and 5 keep both victims
		// with 5.
		float maxTime = 0f;
		for (int i = 0; i < victims.Count; i++) {
			if(victims[i].LifeTime > maxTime){
				maxTime = victims[i].LifeTime;
			}
		}
		
		foreach(BotVictim victim in victims){
			
			if(victim.LifeTime == maxTime){
				victimsLongestLived.Add(victim);
			}
			
		}


		// This candidate list comes from GetHuntersAbleToCatch, unlike CatchVictim, which uses the
		// hunters in available states.
		List<BotHunter> awailableHunters = BotHunter.GetHuntersAbleToCatch();
		if(awailableHunters.Count == 0){
			return null;
		}

		// Among the longest-lived victims, chooses the one closest to any hunter. For example, if
		// victim 0 is 4 units from its nearest hunter and victim 1 is 2 units away, index 1 wins.
		float minDistance = Lib.GetDistance(awailableHunters[0],victimsLongestLived[0]);
		int indexVictimWithMinDistance = 0;
		for (int i = 0; i < victimsLongestLived.Count; i++) {
			for (int j = 0; j < awailableHunters.Count; j++) {
				if(minDistance > Lib.GetDistance(awailableHunters[j],victimsLongestLived[i])){
					minDistance = Lib.GetDistance(awailableHunters[j],victimsLongestLived[i]);
					indexVictimWithMinDistance = i;
				}
			}
		}

		return victimsLongestLived[indexVictimWithMinDistance];

	}

	#endregion //Helper methods

	/// <summary>
	/// Stops the loop and drops the chosen victim. Unlike Init, it does not start CatchProcess
	/// again.
	/// </summary>
	public void ResetProces(){

		BotsPauseControll.Instance.CancelInvokeTimer(gameObject);
		mNextVictim = null;

	}

}
