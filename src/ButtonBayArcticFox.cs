/*
 * Sells the fox item for sardines in two steps. OnClick either fills the confirmation dialog and
 * subscribes Buy to the shared CheckBuyController.BuyEvent, or opens another dialog chosen by the
 * fox flag and the cost. Buy runs when that controller fires BuyEvent, after the cost has already
 * been taken. The notifier found in Start by URLNotofireUnsubscribe detaches Buy again when it
 * fires.
 */
using UnityEngine;

public class ButtonBayArcticFox : MonoBehaviour 
{
	#region Public fields
	
	public string IssuePurchase;
	public UILabel LabelDialogCheck;
	public int CostSardines;
	public string URLNotofireUnsubscribe = "Unsubscribe.From.Buying";
	
	#endregion
	#region Non-public fields

	/// <summary>
	/// Label text captured in Start; OnClick rebuilds the label from it so repeated clicks don't
	/// stack IssuePurchase onto the text.
	/// </summary>
	private string mStandartString;
	private TemplateNotifier NotifireUnsubscribe;
	
	#endregion
	#region Public methods

    public virtual void Buy ()
    {
        AudioController.Instance.PlayAudio("Buy");
        // Once true, later clicks go to the CommandDialogСheckSlots branch, and
        // RepositionMenuMarket also hides this container.
        GUIWrapper.Instance.ParameterVictimFox.Value = true;
        MarketContainerScrollController.Instance.ContainerButtonPolarFox.SetActive(false);
        MarketContainerScrollController.Instance.Grid.Reposition();
        MarketSoldForAnalytics.Instance.SaveResult(GUIController.Instance.GetLevel().ToString(), "Fox",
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

        bool victimFox = GUIWrapper.Instance.ParameterVictimFox.ValueAsBoolean;

        if (sumSardines >= CostSardines && victimFox == false)
		{
			LabelDialogCheck.text = mStandartString;
			LabelDialogCheck.text = LabelDialogCheck.text + IssuePurchase;

            GUIWrapper.Instance.CommandDialogCheck.Execute();

            CheckBuyController.Instance.CurrentCost = CostSardines;
            CheckBuyController.Instance.BuyEvent += this.Buy;
        }

        else if (victimFox == true)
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
	/// The parameter is not read; the handler just detaches Buy from the shared purchase event.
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
