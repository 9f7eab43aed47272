/*
 * Activates a panel template found by name, optionally playing an animation resource on it, when
 * the expression runs with one or two arguments; any other count only logs an error. The first
 * panel found is cached in mCurrentPanel, so later runs of the same command reuse it and ignore
 * the name they are given.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Синтаксис:
/// [ShowPanel panelName animationName]
/// </summary>
public class ExpressionCommandShowPanel : ExpressionCommand
{
	/// <summary>
	/// Set on the first successful lookup and never cleared; both ShowPanel overloads share it.
	/// </summary>
	private TemplatePanel	mCurrentPanel;

	public ExpressionCommandShowPanel() {}

	protected override void OnExecute(System.Collections.Generic.IEnumerable<IParameter> input, IParameter result)
	{
		switch(input.Count())
		{
		case 1:
			ShowPanel(input.ElementAt(0).ValueAsString);
			break;
		case 2:
			ShowPanel(input.ElementAt(0).ValueAsString, input.ElementAt(1).ValueAsString);
			break;
		default:
			Debug.LogError(string.Format("ExpressionCommandShowPanel '{0}' has incorrect parameters", name));
			break;
		}
	}

	public void ShowPanel(string showPanelName)
	{
		if (mCurrentPanel == null)
		{
			mCurrentPanel = TemplateRoot.Instance.FindTemplate<TemplatePanel>(showPanelName);
		}

		if (mCurrentPanel != null)
		{
			Debug.LogFormat("ExpressionCommandShowPanel: {0}", mCurrentPanel.gameObject.name);
			mCurrentPanel.gameObject.SetActive(true);
		}
		else
		{
			Debug.LogError(string.Format("ExpressionCommandShowPanel '{0}' can't find panel: {1}", name, showPanelName));
		}
	}
	public void ShowPanel(string showPanelName, string showPanelAnimation)
	{
		if (mCurrentPanel == null)
		{
			mCurrentPanel = TemplateRoot.Instance.FindTemplate<TemplatePanel>(showPanelName);
		}
		
		if (mCurrentPanel != null)
		{
			mCurrentPanel.gameObject.SetActive(true);
			// The panel is activated before the animation resource is played on its GameObject.
			mCurrentPanel.gameObject.Play(TemplateResource.FindResource(showPanelAnimation).AsAnimation);
		}
		else
		{
			Debug.LogError(string.Format("ExpressionCommandShowPanel '{0}' can't find panel: {1}", name, showPanelName));
		}
	}
}
