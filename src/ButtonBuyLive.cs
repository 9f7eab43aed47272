/*
 * Sells one extra life for sardines. OnClick first hides the open dialog, then reads the sardine
 * balance and GUIController.GetLives. It either fills the confirmation dialog and attaches Buy to
 * CheckBuyController.BuyEvent, or opens another dialog. Buy calls GUIController.UpLive once the
 * controller fires the event. Start hooks a notifier whose OnNotify detaches Buy.
 */
using UnityEngine;

public class ButtonBuyLive : MonoBehaviour 
{
	#region Public fields
	
	public string IssuePurchase;
	public UILabel LabelDialogCheck;
	/// <summary>
	/// Set by ControllerPricesInTheStore.Init from PriceHeart, which feeds two instances of this
	/// button.
	/// </summary>
	public int CostSardines;
	public string URLNotofireUnsubscribe = "Unsubscribe.From.Buying";
	
	#endregion
	#region Non-public fields
	
	private string mStandartString;
	private TemplateNotifier NotifireUnsubscribe;
	
	#endregion
	#region Public methods
	
    public virtual void Buy ()
    {
        GUIController.Instance.UpLive();
        AudioController.Instance.PlayAudio("Buy");
        MarketSoldForAnalytics.Instance.SaveResult(
            GUIController.Instance.GetLevel().ToString(),
            "Heart",
            ScoresController.Instance.GetTotalSardins().ToString()
        );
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
		GUIWrapper.Instance.CommandHideDialog.Execute();
		
		int sumSardines = ScoresController.Instance.GetTotalSardins();

		// A float compared with exact equality; a value of exactly 1 blocks the purchase and opens
		// the slots dialog, whatever the balance.
		float noLives = GUIController.Instance.GetLives();

		if (sumSardines >= CostSardines && noLives != 1)
		{
			LabelDialogCheck.text = mStandartString;
			LabelDialogCheck.text = LabelDialogCheck.text + IssuePurchase;

			GUIWrapper.Instance.CommandDialogCheck.Execute();

			CheckBuyController.Instance.CurrentCost = CostSardines;
			CheckBuyController.Instance.BuyEvent += this.Buy;
		}

		else if(noLives == 1)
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
