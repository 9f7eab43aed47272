/*
 * Stops music on a TemplateMusic that is looked up without a name, but only when the command gets
 * no arguments. The template found is cached in mTemplateMusic and reused by every later run; if
 * none is found, an error is logged instead.
 */
using System;
using System.Linq;
using UnityEngine;

public class ExpressionCommandStopMusic : ExpressionCommand
{
	private TemplateMusic mTemplateMusic;
	
	public ExpressionCommandStopMusic() {}  
	
	protected override void OnExecute(System.Collections.Generic.IEnumerable<IParameter> input, IParameter result)
	{
		if(input.Count() == 0)
		{
			StopMusic();
		}
		else
		{
			Debug.LogError(string.Format("ExpressionCommandStopMusic '{0}' has incorrect parameters", name));
		}
	}
	
	public void StopMusic()
	{
		if(mTemplateMusic == null)
		{ 
			mTemplateMusic = TemplateRoot.Instance.FindTemplate<TemplateMusic>();
		}
		
		if(mTemplateMusic != null)
		{
			mTemplateMusic.Stop();
		}
		else
		{
			Debug.LogError(string.Format("ExpressionCommandStopMusic '{0}' can't find any music.", name));
		}
	}
}
