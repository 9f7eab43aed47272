/*
 * Sells ad removal for sardines. OnClick checks only the sardine balance: enough sardines open the
 * confirmation dialog and attach Buy to CheckBuyController.BuyEvent, while too few open a shortage
 * dialog picked by cost. Buy runs the advertiser timer command, sets ParameterOffADS, hides the
 * ad-removal container and re-lays out the grid. Start hooks a notifier whose OnNotify detaches
 * Buy.
 */
using UnityEngine;

public class ButtonBuyOffADS : MonoBehaviour 
{
	#region Public fields
	
	public string IssuePurchase;
	public UILabel LabelDialogCheck;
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
        GUIWrapper.Instance.CommandTimerAdvertizer.Execute();
        // RepositionMenuMarket reads this flag to keep the container hidden.
        GUIWrapper.Instance.ParameterOffADS.Value = true;
        MarketContainerScrollController.Instance.ContainerButtonOffADS.SetActive(false);
        // Grid is assigned in MarketContainerScrollController.Init, which must have run before
        // this call.
        MarketContainerScrollController.Instance.Grid.Reposition();
        AudioController.Instance.PlayAudio("Buy");
        MarketSoldForAnalytics.Instance.SaveResult(GUIController.Instance.GetLevel().ToString(), "OffADS",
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

		// Unlike the bear and fox buttons, no bought flag is checked here.
		if (sumSardines >= CostSardines)
		{
			LabelDialogCheck.text = mStandartString;
			LabelDialogCheck.text = LabelDialogCheck.text + IssuePurchase;

            GUIWrapper.Instance.CommandDialogCheck.Execute();

            CheckBuyController.Instance.CurrentCost = CostSardines;
            CheckBuyController.Instance.BuyEvent += this.Buy;
        }

        else if (1000 >= CostSardines)
        {
            GUIWrapper.Instance.CommandDialogManey1.Execute();
        }
        
        else if (10000 >= CostSardines)
        {
            GUIWrapper.Instance.CommandDialogManey2.Execute();
        }
        
        else if (100000 >= CostSardines)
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
