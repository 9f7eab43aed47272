/*
 * Sells the perk stored as "Rescue" for sardines and places it into the first free perk slot. On
 * click, the PerkManager on MyPerkManager is asked for an empty slot, which is kept in mSlot. If
 * both a slot and enough sardines exist, the click fills the confirmation dialog and hooks Buy
 * onto CheckBuyController.BuyEvent. Buy runs when that event fires and fills the slot saved by the
 * most recent click. Start's notifier unhooks Buy when it fires.
 */
using UnityEngine;

public class ButtonBuyHelp : MonoBehaviour 
{
	#region Public fields

	public GameObject MyPerkManager;

	public string IssuePurchase;
	public UILabel LabelDialogCheck;
	public int CostSardines;
	public string URLNotofireUnsubscribe = "Unsubscribe.From.Buying";
	
	#endregion
	#region Non-public fields

	private string mStandartString;
	private TemplateNotifier NotifireUnsubscribe;
	/// <summary>
	/// Refreshed by every click and read by Buy; null when the PerkManager has no empty slot.
	/// </summary>
	private GameObject mSlot;
    
	#endregion
	#region Public methods

	public void Buy()
	{
		PerkSlot perkSlot = mSlot.GetComponent<PerkSlot>();
		
		// The same perk string goes to the slot and to PerksSaveController; keep the two calls
		// matching.
		perkSlot.AddPerk("Rescue");
		
		PerksSaveController.Instance.RecordPerkInMemory ("Rescue");
		
		perkSlot.SetFullState ();
       	AudioController.Instance.PlayAudio ("Buy");
        MarketSoldForAnalytics.Instance.SaveResult(GUIController.Instance.GetLevel().ToString(), "Help",
                                                   ScoresController.Instance.GetTotalSardins().ToString());
	}

	#endregion
	#region Unity lifecicle
	
	void Start()
	{
		mStandartString = LabelDialogCheck.text;
		
		NotifireUnsubscribe = TemplateRoot.Instance.FindTemplate<TemplateNotifier>(this.URLNotofireUnsubscribe);
		
		NotifireUnsubscribe.OnNotify += this.Unsubscribe;
	}
    
	void OnClick()
	{
		int sumSardines = ScoresController.Instance.GetTotalSardins();
		
		mSlot = MyPerkManager.GetComponent<PerkManager> ().GetEmptySlot ();

	
		// The slot check runs before the cost tiers, so a full set of slots shows the slots dialog
		// and plays ButtonClick3 even when sardines are short.
		if (sumSardines >= CostSardines && mSlot != null)
		{
			LabelDialogCheck.text = mStandartString;
			LabelDialogCheck.text = LabelDialogCheck.text + IssuePurchase;
			GUIWrapper.Instance.CommandDialogCheck.Execute();

			CheckBuyController.Instance.CurrentCost = CostSardines;
			CheckBuyController.Instance.BuyEvent += this.Buy;
		}

		else if (mSlot == null)
		{
			GUIWrapper.Instance.CommandDialogСheckSlots.Execute();
			AudioController.Instance.PlayAudio("ButtonClick3");
		}

		else if(1000 >= CostSardines)
		{
			GUIWrapper.Instance.CommandDialogManey1.Execute();
		}

		else if(10000 >= CostSardines)
		{
			GUIWrapper.Instance.CommandDialogManey2.Execute();
		}

		else if(100000 >= CostSardines)
		{
			GUIWrapper.Instance.CommandDialogManey3.Execute();
		}

		else
		{
			GUIWrapper.Instance.CommandDialogManey1.Execute();
		}
    }
    
	private void Unsubscribe(IParameter parameter)
	{
		CheckBuyController.Instance.BuyEvent -= this.Buy;
	}
	
	void OnDestroy()
	{
		if (NotifireUnsubscribe != null)
		{
			NotifireUnsubscribe.OnNotify -= this.Unsubscribe;
		}
	}
    
	#endregion
}
