/*
 * With no arguments, saves the leaderboard template and then the achievements template, each
 * looked up once and cached in its own field. Any argument logs an error.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ExpressionCommandMarketSave : ExpressionCommand
{
    /// <summary>
    /// When expression executing
    /// </summary>
    protected override void OnExecute(IEnumerable<IParameter> input, IParameter result)
    {
        switch (input.Count())
        {
            case 0:
                MarketSave();
                break;
			default:
				Debug.LogError(string.Format("ExpressionCommandMarketSave '{0}' has incorrect parameters", name));
				break;
        }
    }
	
	TemplateMarketLeaderboard mLeaderboard;
	TemplateMarketAchievements mAchievements;
    public void MarketSave()
    {
		if (mLeaderboard == null)
		{
			mLeaderboard = TemplateRoot.Instance.FindTemplate<TemplateMarketLeaderboard>();
		}
		// The two lookups are independent, so one template can be cached while the other is still
		// being searched for.
		if (mAchievements == null)
		{
			mAchievements = TemplateRoot.Instance.FindTemplate<TemplateMarketAchievements>();
		}
		mLeaderboard.Save();
		mAchievements.Save();
    }
}
