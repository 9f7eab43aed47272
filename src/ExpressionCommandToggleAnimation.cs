/*
 * Plays an animation resource on a template, alternating direction on each run. With one argument
 * the target is the owner template; with two it is a template found by name. Direction is kept in
 * a static dictionary shared by every instance of this command, so commands toggling the same key
 * share one forward/backward sequence.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Синтаксис:
/// [ToggleAnimation animationName] - анимация на текущем объекте (проигрывается вперед, потом назад...)
/// [ToggleAnimation gameObjectName animationName] - анимация на объекте"gameObjectName"(проигрывается вперед, потом назад...)
/// </summary>
public class ExpressionCommandToggleAnimation : ExpressionCommand
{
	/// <summary>
	/// Cached after the first lookup and shared by both overloads, so the first template resolved
	/// is the one animated from then on.
	/// </summary>
	private TemplateBase mCurrentTemplate = null;

	public ExpressionCommandToggleAnimation() {}
	
	/// <summary>
	/// Maps a template name to the direction last played. The key is the owner's name in one
	/// overload and the templateName argument in the other.
	/// </summary>
	static private Dictionary<string, PlayDirection> mPlayState = new Dictionary<string, PlayDirection>();
	
	protected override void OnExecute(System.Collections.Generic.IEnumerable<IParameter> input, IParameter result)
	{
		switch(input.Count())
		{
		case 1:
			ToggleAnimation(input.ElementAt(0).ValueAsString);
			break;
		case 2:
			ToggleAnimation(input.ElementAt(0).ValueAsString, input.ElementAt(1).ValueAsString);
			break;
		default:
			Debug.LogError(string.Format("ExpressionCommandToggleAnimation '{0}' has incorrect parameters.", name));
			break;
		}
	}

	//Анимация на текущем объекте(проигрывается вперед, потом назад...)
	public void ToggleAnimation(string animationName)
	{
		if(mCurrentTemplate == null)
		{
			mCurrentTemplate = this.Owner;  
		}
		
		if(mCurrentTemplate != null)
		{
			if(mPlayState.ContainsKey(mCurrentTemplate.name) == false)
			{
				mPlayState[mCurrentTemplate.name] = PlayDirection.Forward;
			}
			else
			{
				// The first call stores Forward and each later call flips it, so three calls play
				// Forward, Backward, Forward.
				mPlayState[mCurrentTemplate.name] = (mPlayState[mCurrentTemplate.name] == PlayDirection.Backward) ? PlayDirection.Forward : PlayDirection.Backward;
			}
			
			mCurrentTemplate.gameObject.Play(TemplateResource.FindResource(animationName).AsAnimation, mPlayState[mCurrentTemplate.name]);
		}
		else
		{
			Debug.LogError(string.Format("ExpressionCommandToggleAnimation '{0}' can't find parent template", name));
		}
	}
	
	//Анимация на объекте"templateName"(проигрывается вперед, потом назад...)
	public void ToggleAnimation(string templateName, string animationName)
	{
		if(mCurrentTemplate == null)
		{
			mCurrentTemplate = TemplateRoot.Instance.FindTemplate<TemplateBase>(templateName);
		}
		
		if(mCurrentTemplate != null)
		{
			// Keyed by the argument, not by the cached template's name.
			if(mPlayState.ContainsKey(templateName) == false)
			{
				mPlayState[templateName] = PlayDirection.Forward;
			}
			else
			{
				mPlayState[templateName] = (mPlayState[templateName] == PlayDirection.Backward) ? PlayDirection.Forward : PlayDirection.Backward;
			}
			
			mCurrentTemplate.gameObject.Play(TemplateResource.FindResource(animationName).AsAnimation, mPlayState[templateName]);
		}
		else
		{
			Debug.LogError(string.Format("ExpressionCommandToggleAnimation '{0}' can't find template: {1}", name, templateName));
		}
	}
}
