/*
 * Hides a panel template found by name. One argument deactivates it at once. Two arguments play a
 * named animation and disable the panel after the clip's length. Other argument counts log an
 * error.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ExpressionCommandHidePanel : ExpressionCommand
{
	/// <summary>
	/// Set by the first successful lookup and reused afterwards, so later calls act on that same
	/// panel whatever name they pass.
	/// </summary>
	TemplatePanel mCurrentPanel;

	/// <summary>
	/// When expression executing
	/// </summary>
	protected override void OnExecute(IEnumerable<IParameter> input, IParameter result)
	{
		switch (input.Count())
		{
			case 1:
				HidePanel(input.ElementAt(0).ValueAsString);
				break;
			case 2:
				HidePanel(input.ElementAt(0).ValueAsString, input.ElementAt(1).ValueAsString);
				break;
			default:
				Debug.LogError(string.Format("ExpressionCommandHidePanel '{0}' has incorrect parameters", name));
				break;
		}
	}
	
    public void HidePanel(string hidePanelName)
    {
        if (mCurrentPanel == null)
        {
            mCurrentPanel = TemplateRoot.Instance.FindTemplate<TemplatePanel> (hidePanelName);
        }
        if (mCurrentPanel != null)
        {
            Debug.LogFormat ("ExpressionCommandHidePanel: {0}", mCurrentPanel.gameObject.name) ;
            mCurrentPanel.gameObject.SetActive (false);
        }
        else
        {
            // While no panel has been found, each call repeats the search.
            Debug.LogError(string.Format("ExpressionCommandHidePanel '{0}' can't find panel: {1}", name, hidePanelName));
        }
    }
    
	public void HidePanel(string hidePanelName, string hidePanelAnimation)
	{
		if (mCurrentPanel == null)
        {
            mCurrentPanel = TemplateRoot.Instance.FindTemplate<TemplatePanel> (hidePanelName);
        }
		if (mCurrentPanel != null)
		{
            // Activated first, because an inactive object cannot play the animation.
            mCurrentPanel.gameObject.SetActive(true);
            mCurrentPanel.DisableAfter(UTGameObject.Play(mCurrentPanel.gameObject, TemplateResource.FindResource(hidePanelAnimation).AsAnimation).length);
        }
		else
		{
			Debug.LogError(string.Format("ExpressionCommandHidePanel '{0}' can't find panel: {1}", name, hidePanelName));
		}
	}
}
