/*
 * Holds the pending cost for the confirm step. Buy deducts CurrentCost before raising BuyEvent, so
 * subscribers' analytics record the sardine total after payment.
 */
using UnityEngine;

public class CheckBuyController : MonoBehaviour
{
	#region Public fields

	public static CheckBuyController Instance;

	[HideInInspector]
	public int CurrentCost;

	public delegate void EventHandler();
	public event EventHandler BuyEvent;

	#endregion
	#region Unity lifecycle

	void Awake()
	{
		Instance = this;
	}

	#endregion
	#region Public methods

	public void Buy()
	{
		ScoresController.Instance.TakeSardines(CurrentCost);

		BuyEvent();
	}

	#endregion
}
