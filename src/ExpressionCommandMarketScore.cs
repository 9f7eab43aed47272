/*
 * With exactly one argument, posts that argument's integer value as a score to the leaderboard
 * template, which is found on first use and cached.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ExpressionCommandMarketScore : ExpressionCommand
{
    /// <summary>
    /// When expression executing
    /// </summary>
    protected override void OnExecute(IEnumerable<IParameter> input, IParameter result)
    {
        switch (input.Count())
        {
            case 1:
                // The integer value is passed to MarketScore's long parameter.
                MarketScore(input.First().ValueAsInteger);
                break;
			default:
				Debug.LogError(string.Format("ExpressionCommandMarketScore '{0}' has incorrect parameters", name));
				break;
        }
    }
	
	TemplateMarketLeaderboard mLeaderboard;
    public void MarketScore(long score)
    {
		if (mLeaderboard == null)
		{
			mLeaderboard = TemplateRoot.Instance.FindTemplate<TemplateMarketLeaderboard>();
		}
		mLeaderboard.Post(score);
    }
}
