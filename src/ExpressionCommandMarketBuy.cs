/*
 * With exactly one argument, asks the market template to buy the item named by that argument's
 * string value. The template is found on the first call and cached in mMarket. Other argument
 * counts log an error.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ExpressionCommandMarketBuy : ExpressionCommand
{
    /// <summary>
    /// When expression executing
    /// </summary>
    protected override void OnExecute(IEnumerable<IParameter> input, IParameter result)
    {
        switch (input.Count())
        {
            case 1:
                MarketBuy(input.First().ValueAsString);
                break;
			default:
				Debug.LogError(string.Format("ExpressionCommandMarketBuy '{0}' has incorrect parameters", name));
				break;
        }
    }
	
	TemplateMarket mMarket;
    public void MarketBuy(string name)
    {
		if (mMarket == null)
		{
			mMarket = TemplateRoot.Instance.FindTemplate<TemplateMarket>();
		}
		mMarket.Buy(name);
    }
}
