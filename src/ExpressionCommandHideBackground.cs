/*
 * Hides a background template found by name. With one argument it calls the template's Hide at
 * once. With two, it plays the named animation resource and disables the object after the length
 * that Play reports. Other argument counts log an error.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ExpressionCommandHideBackground : ExpressionCommand
{
	/// <summary>
	/// Cached per instance: once set, later calls hide this same background whatever name they pass.
	/// </summary>
	TemplateBackground mCurrentBackground = null;

	/// <summary>
	/// When expression executing
	/// </summary>
	protected override void OnExecute(IEnumerable<IParameter> input, IParameter result)
	{
		switch (input.Count())
		{
			case 1:
				HideBackground(input.ElementAt(0).ValueAsString);
				break;
			case 2:
				HideBackground(input.ElementAt(0).ValueAsString, input.ElementAt(1).ValueAsString);
				break;
			default:
				Debug.LogError(string.Format("ExpressionCommandHideBackground '{0}' has incorrect parameters", name));
				break;
		}
	}

    public void HideBackground(string hideBackgroundName)
    {
        if (mCurrentBackground == null)
        {
            // While no background has been found, each call repeats the search and logs an error
            // on failure.
            mCurrentBackground = TemplateRoot.Instance.FindTemplate<TemplateBackground> (hideBackgroundName);
        }
        if (mCurrentBackground != null)
        {
			mCurrentBackground.gameObject.SetActive(true);
			mCurrentBackground.Hide();
        }
        else
        {
            Debug.LogError(string.Format("ExpressionCommandHideBackground '{0}' can't find background: {1}", name, hideBackgroundName));
        }
    }

    public void HideBackground(string hideBackgroundName, string hideBackgroundAnimation)
    {
        if (mCurrentBackground == null)
        {
            mCurrentBackground = TemplateRoot.Instance.FindTemplate<TemplateBackground> (hideBackgroundName);
        }
        if (mCurrentBackground != null)
        {
            // An inactive GameObject cannot play an animation, so the background is activated
            // before the clip starts.
            mCurrentBackground.gameObject.SetActive(true);
            // The length reported by Play becomes the delay passed to DisableAfter, so the object
            // is disabled when the animation ends.
            mCurrentBackground.DisableAfter(UTGameObject.Play(mCurrentBackground.gameObject, TemplateResource.FindResource(hideBackgroundAnimation).AsAnimation).length);
        }
        else
        {
            Debug.LogError(string.Format("ExpressionCommandHideBackground '{0}' can't find background: {1}", name, hideBackgroundName));
        }
    }
}
