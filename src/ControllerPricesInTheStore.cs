/*
 * Central price table for the market. Init writes each price both to its label and to the matching
 * button's CostSardines, so the shown price and the charged cost come from one field. Buttons copy
 * CostSardines into CheckBuyController.CurrentCost at click time, so Init must run before the
 * first click; otherwise the buttons keep their inspector values.
 */
using UnityEngine;

public class ControllerPricesInTheStore : MonoBehaviour {

    public static ControllerPricesInTheStore Instance;
    public ButtonBuyDivert ButtonDivert;
    public ButtonBuyHit ButtonHit;
    public ButtonBuyKey ButtonKey;
    public ButtonBuyBlizzard ButtonBlizzard;
    public ButtonBuyHelp ButtonHelp;
    public ButtonBuyLive ButtonLive;
    public ButtonBuyLive ButtonLive2;
    public ButtonBuyOffADS ButtonOffADS;
    public ButtonBuyBear ButtonBear;
    public ButtonBayArcticFox ButtonFox;
    public UILabel LabelDivert;
    public UILabel LabelHit;
    public UILabel LabelKey;
    public UILabel LabelBlizzard;
    public UILabel LabelHelp;
    public UILabel LabelHeart;
    public UILabel LabelHeart2;
    public UILabel LabelOffAds;
    public UILabel LabelBear;
	public UILabel LabelFox;
    public int PriceDivert;
    public int PriceHit;
    public int PriceKey;
    public int PriceBlizzard;
    public int PriceHelp;
    public int PriceHeart;
    public int PriceOffAds;
    public int PriceBear;
	public int PriceFox;

	public void Init ()
	{
		LabelDivert.text = PriceDivert.ToString();
		LabelHit.text = PriceHit.ToString();
		LabelKey.text = PriceKey.ToString();
		LabelBlizzard.text = PriceBlizzard.ToString();
		LabelHelp.text = PriceHelp.ToString();
		LabelHeart.text = PriceHeart.ToString();
		// PriceHeart feeds two labels and two ButtonBuyLive instances, so both heart offers cost
		// the same.
		LabelHeart2.text = PriceHeart.ToString();
		LabelOffAds.text = PriceOffAds.ToString();
		LabelBear.text = PriceBear.ToString();
		LabelFox.text = PriceFox.ToString();

		// Example: PriceKey 300 makes LabelKey show "300" and ButtonKey charge 300 through
		// CheckBuyController.
		ButtonDivert.CostSardines = PriceDivert;
		ButtonHit.CostSardines = PriceHit;
		ButtonKey.CostSardines = PriceKey;
		ButtonBlizzard.CostSardines = PriceBlizzard;
		ButtonHelp.CostSardines = PriceHelp;
		ButtonLive.CostSardines = PriceHeart;
		ButtonLive2.CostSardines = PriceHeart;
		ButtonOffADS.CostSardines = PriceOffAds;
		ButtonBear.CostSardines = PriceBear;
		ButtonFox.CostSardines = PriceFox;
	}

    void Awake()
    {
        Instance = this;
    }
}
