/*
 * Shows or hides a named panel by playing an animation resource forward or backward on alternating
 * runs, given exactly two arguments. The direction for each panel name lives in a static
 * dictionary shared by every instance; the panel itself is cached after the first lookup.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class ExpressionCommandTogglePanel : ExpressionCommand
{
	private TemplatePanel mCurrentPanel;
	
	public ExpressionCommandTogglePanel() {}

	static private Dictionary<string, PlayDirection> mPlayState = new Dictionary<string, PlayDirection>();
	
	protected override void OnExecute(System.Collections.Generic.IEnumerable<IParameter> input, IParameter result)
	{
		if(input.Count() != 2)
		{
			Debug.LogError(string.Format("ExpressionCommandTogglePanel '{0}' has incorrect parameters.", name));
			return;
		}
		
		TogglePanel(input.ElementAt(0).ValueAsString, input.ElementAt(1).ValueAsString);
	}
	
	public void TogglePanel(string togglePanelName, string toggleAnimationName)
	{
		if(mCurrentPanel == null)
		{
			mCurrentPanel = TemplateRoot.Instance.FindTemplate<TemplatePanel>(togglePanelName);
		}
		
		if(mCurrentPanel != null)
		{
			if(mPlayState.ContainsKey(togglePanelName) == false)
			{
				mPlayState[togglePanelName] = PlayDirection.Forward;
				// The first toggle plays forward and passes the Play result to ShownAfter.
				mCurrentPanel.ShownAfter(mCurrentPanel.gameObject.Play(TemplateResource.FindResource(toggleAnimationName).AsAnimation, PlayDirection.Forward));
			}
			else
			{
				// Later toggles flip the stored direction. Forward hands the Play result to
				// ShownAfter, and backward hands it to DisableAfter.
				mPlayState[togglePanelName] = (mPlayState[togglePanelName] == PlayDirection.Backward) ? PlayDirection.Forward : PlayDirection.Backward;
				if(mPlayState[togglePanelName] == PlayDirection.Forward)
				{
					mCurrentPanel.ShownAfter(mCurrentPanel.gameObject.Play(TemplateResource.FindResource(toggleAnimationName).AsAnimation, PlayDirection.Forward));
				}
				else
				{
					mCurrentPanel.DisableAfter(mCurrentPanel.gameObject.Play(TemplateResource.FindResource(toggleAnimationName).AsAnimation, PlayDirection.Backward));
				}
			}
		}
		else
		{
			Debug.LogError(string.Format("ExpressionCommandTogglePanel '{0}' can't find panel: {1}", name, togglePanelName));
		}
	}
}
