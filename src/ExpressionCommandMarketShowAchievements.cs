/*
 * With no arguments, calls Show on the achievements template, which is found on first use and
 * cached. Any argument logs an error.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ExpressionCommandMarketShowAchievements : ExpressionCommand
{
    /// <summary>
    /// When expression executing
    /// </summary>
    protected override void OnExecute(IEnumerable<IParameter> input, IParameter result)
    {
        switch (input.Count())
        {
            case 0:
                MarketShowAchievements();
                break;
			default:
				Debug.LogError(string.Format("ExpressionCommandMarketShowAchievements '{0}' has incorrect parameters", name));
				break;
        }
    }
	
	TemplateMarketAchievements mAchievements;
    public void MarketShowAchievements()
    {
		// The cache field belongs to each instance, so every command node does its own first
		// lookup.
		if (mAchievements == null)
		{
			mAchievements = TemplateRoot.Instance.FindTemplate<TemplateMarketAchievements>();
		}
		mAchievements.Show();
    }
}
