/*
 * Hides market entries that were already bought, based on the shared bear, fox and ad-removal
 * flags. Init caches the scroll view and grid from View; with RestartView set, it clears all three
 * flags so that every entry shows again.
 */
using UnityEngine;

public class MarketContainerScrollController : MonoBehaviour {

    public static MarketContainerScrollController Instance;
    public GameObject ContainerButtonBear;
    public GameObject ContainerButtonPolarFox;
    public GameObject ContainerButtonOffADS;
    public GameObject View;
    public bool RestartView;
	[HideInInspector]
	public UIGrid Grid;
	private UIScrollView mView;
	public void Init()
	{
		mView = View.gameObject.GetComponent<UIScrollView>();
		// Grid must be set here before any button's Buy calls Grid.Reposition.
		Grid = View.gameObject.GetComponent<UIGrid>();
		if(RestartView)
		{
			GUIWrapper.Instance.ParameterVictimBear.Value = false;
			GUIWrapper.Instance.ParameterVictimFox.Value = false;
			GUIWrapper.Instance.ParameterOffADS.Value = false;
		}
	}
	void Awake()
	{
		Instance = this;
	}
	
    /// <summary>
    /// Only deactivates containers; a false flag leaves a container as it is and does not
    /// re-activate it.
    /// </summary>
    public void RepositionMenuMarket()
    {
        bool victimBear = GUIWrapper.Instance.ParameterVictimBear.ValueAsBoolean;
		bool victimFox = GUIWrapper.Instance.ParameterVictimFox.ValueAsBoolean;
		bool offADS = GUIWrapper.Instance.ParameterOffADS.ValueAsBoolean;

		if(offADS)
		{
			ContainerButtonOffADS.SetActive(false);
		}

		if(victimBear)
		{
			ContainerButtonBear.SetActive(false);
		}
		
		if(victimFox)
		{
			ContainerButtonPolarFox.SetActive(false);
		}
    }
}
