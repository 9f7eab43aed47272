/*
 * Sends an analytics event through the analytics template. Two arguments give a category and an
 * action with value 0. Three arguments add a value that is converted to an integer. Other argument
 * counts log an error.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ExpressionCommandAnalyticsLog : ExpressionCommand
{
    /// <summary>
    /// When expression executing
    /// </summary>
    protected override void OnExecute(IEnumerable<IParameter> input, IParameter result)
    {
        switch (input.Count())
        {
            case 2:
                AnalyticsLog(input.ElementAt(0).ValueAsString, input.ElementAt(1).ValueAsString);
                break;
            case 3:
                // The third value is passed as an object, not a string, so its runtime type
                // decides the conversion below.
                AnalyticsLog(input.ElementAt(0).ValueAsString, input.ElementAt(1).ValueAsString, input.ElementAt(2).Value);
                break;
			default:
				Debug.LogError(string.Format("ExpressionCommandAnalyticsLog '{0}' has incorrect parameters", name));
				break;
        }
    }

	TemplateAnalytics mAnalytics;
    public void AnalyticsLog(string category, string action)
    {
		// Both overloads share this cache, so whichever runs first performs the lookup.
		if (mAnalytics == null)
		{
			mAnalytics = TemplateRoot.Instance.FindTemplate<TemplateAnalytics>();
		}
		if (mAnalytics != null)
		{
            mAnalytics.Log(category, action, 0);
		}
		else
		{
            Debug.LogErrorFormat("ExpressionCommandAnalyticsLog - please define 'TemplateAnalytics' in Templates Configuration file");
		}
    }

    public void AnalyticsLog(string category, string action, object value)
    {
        if (mAnalytics == null)
        {
            mAnalytics = TemplateRoot.Instance.FindTemplate<TemplateAnalytics>();
        }
        if (mAnalytics != null)
        {
            // Only int, float and bool are accepted. A float is rounded, so 1.6 becomes 2, and
            // true becomes 1. Any other type, including a string or null, logs an error and sends
            // nothing.
            if (value is int)
            {
                mAnalytics.Log(category, action, (int)value);
            }
            else if (value is float)
            {
                mAnalytics.Log(category, action, Mathf.RoundToInt((float)value));
            }
            else if (value is bool)
            {
                mAnalytics.Log(category, action, (bool)value ? 1 : 0);
            }
            else
            {
                Debug.LogErrorFormat("ExpressionCommandAnalyticsLog - incorect value: category={0}, action={1}, value={2};", category, action, value);
            } 
        }
        else
        {
            Debug.LogErrorFormat("ExpressionCommandAnalyticsLog - please define 'TemplateAnalytics' in Templates Configuration file");
        }
    }
}
