/*
 * Shows leaderboards through the leaderboard template. With no arguments it calls ShowAll; with
 * one it calls Show, using the argument as a leaderboard id. Other argument counts log an error.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ExpressionCommandMarketShowLeaderboard : ExpressionCommand
{
    /// <summary>
    /// When expression executing
    /// </summary>
    protected override void OnExecute(IEnumerable<IParameter> input, IParameter result)
    {
        switch (input.Count())
        {
            case 0:
                MarketShowLeaderboard();
                break;
            case 1:
                MarketShowLeaderboard(input.First().ValueAsString);
                break;
			default:
				Debug.LogError(string.Format("ExpressionCommandMarketShowLeaderboard '{0}' has incorrect parameters", name));
				break;
        }
    }
	
	TemplateMarketLeaderboard mLeaderboard;
    public void MarketShowLeaderboard()
    {
		// Both overloads share the mLeaderboard cache, so whichever runs first performs the
		// lookup.
		if (mLeaderboard == null)
		{
			mLeaderboard = TemplateRoot.Instance.FindTemplate<TemplateMarketLeaderboard>();
		}
		mLeaderboard.ShowAll();
	}
    public void MarketShowLeaderboard(string leaderboardid)
    {
		if (mLeaderboard == null)
		{
			mLeaderboard = TemplateRoot.Instance.FindTemplate<TemplateMarketLeaderboard>();
		}
		mLeaderboard.Show(leaderboardid);
	}
}
