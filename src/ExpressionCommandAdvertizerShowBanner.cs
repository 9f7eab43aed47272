/*
 * Runs only with zero arguments and asks the advertiser template to show a banner. Any other
 * argument count logs an error.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ExpressionCommandAdvertizerShowBanner : ExpressionCommand
{
    /// <summary>
    /// When expression executing
    /// </summary>
    protected override void OnExecute(IEnumerable<IParameter> input, IParameter result)
    {
        switch (input.Count())
        {
            case 0:
                AdvertizerShowBanner();
                break;
            default:
                // name is this component's GameObject name, identifying which node failed.
                Debug.LogErrorFormat("ExpressionCommandAdvertizerShowBanner - '{0}' has incorrect parameters", name);
                break;
        }
    }
	
	TemplateAdvertiserInitialize mAdvertiserInitialize;
    public void AdvertizerShowBanner()
    {
        // The template is cached after the first successful lookup. While it is missing, each call
        // searches again and logs an error.
        if (mAdvertiserInitialize == null)
        {
            mAdvertiserInitialize = TemplateRoot.Instance.FindTemplate<TemplateAdvertiserInitialize>();
        }
        if (mAdvertiserInitialize != null)
        {
            mAdvertiserInitialize.ShowBanner();
        }
        else
        {
            Debug.LogErrorFormat("ExpressionCommandAdvertizerShowBanner - please define 'TemplateAdvertiserInitialize' in Templates Configuration file");
        }
    }
}
