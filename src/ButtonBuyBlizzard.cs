/*
 * Sells the SlowDown perk for sardines and puts it into a free perk slot. OnClick asks the
 * PerkManager on MyPerkManager for an empty slot and keeps it in mSlot. If there is a slot and the
 * balance covers CostSardines, it fills the confirmation dialog and attaches Buy to
 * CheckBuyController.BuyEvent. Buy later fills the stored slot, so it uses whatever the latest
 * click found. Start hooks a notifier whose OnNotify detaches Buy.
 */
using UnityEngine;

public class ButtonBuyBlizzard : MonoBehaviour 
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
	/// Reassigned on every click; null when the PerkManager reports no free slot.
	/// </summary>
	private GameObject mSlot;
    
	#endregion
	#region Public methods

	public void Buy()
	{
		PerkSlot perkSlot = mSlot.GetComponent<PerkSlot>();
		
		// The slot and PerksSaveController receive the same perk string, so the two must be kept
		// in step.
		perkSlot.AddPerk("SlowDown");
		
		PerksSaveController.Instance.RecordPerkInMemory ("SlowDown");
		
		perkSlot.SetFullState ();
       	AudioController.Instance.PlayAudio ("Buy");
        MarketSoldForAnalytics.Instance.SaveResult(GUIController.Instance.GetLevel().ToString(), "Blizzard",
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

	
		// A missing slot takes priority over a short balance: with no slot, the slots dialog opens
		// and ButtonClick3 plays before any cost tier is checked.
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
