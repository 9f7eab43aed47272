/*
 * Sells the bear item for sardines through the shared confirm flow. A click either writes the
 * purchase text into the confirmation dialog and attaches Buy to CheckBuyController.BuyEvent, or
 * opens a different dialog based on the bear flag and the cost. When the controller later fires
 * the event, it has already deducted the cost; Buy then sets the bear flag and hides the bear
 * container. Start hooks a notifier whose OnNotify removes Buy from the event.
 */
using UnityEngine;

public class ButtonBuyBear : MonoBehaviour 
{
	#region Public fields
	
	public string IssuePurchase;
	public UILabel LabelDialogCheck;
	public int CostSardines;
	public string URLNotofireUnsubscribe = "Unsubscribe.From.Buying";
	
	#endregion
	#region Non-public fields

	/// <summary>
	/// Label text from before any click, restored on each confirm so that IssuePurchase appears in
	/// the label once.
	/// </summary>
	private string mStandartString;
	private TemplateNotifier NotifireUnsubscribe;
	
	#endregion
	#region Public methods

    public virtual void Buy ()
    {
        AudioController.Instance.PlayAudio("Buy");
        GUIWrapper.Instance.ParameterVictimBear.Value = true;
        MarketContainerScrollController.Instance.ContainerButtonBear.SetActive(false);
        MarketContainerScrollController.Instance.Grid.Reposition();
        MarketSoldForAnalytics.Instance.SaveResult(GUIController.Instance.GetLevel().ToString(), "Bear",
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

        bool victimBear = GUIWrapper.Instance.ParameterVictimBear.ValueAsBoolean;

        // Example: 500 sardines and CostSardines 300 with the flag false open the confirm dialog;
        // once the flag is true, the slots dialog opens whatever the balance.
        if (sumSardines >= CostSardines && victimBear == false)
		{
			LabelDialogCheck.text = mStandartString;
			LabelDialogCheck.text = LabelDialogCheck.text + IssuePurchase;

            GUIWrapper.Instance.CommandDialogCheck.Execute();

            CheckBuyController.Instance.CurrentCost = CostSardines;
            CheckBuyController.Instance.BuyEvent += this.Buy;
        }

        else if (victimBear == true)
        {
            GUIWrapper.Instance.CommandDialogСheckSlots.Execute();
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

	/// <summary>
	/// Ignores its argument and detaches Buy from CheckBuyController.BuyEvent.
	/// </summary>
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
