/*
 * Starts a timer template named by the single argument; any other argument count only logs an
 * error. The timer is cached after the first successful lookup and reused by later runs.
 */
using System;
using System.Linq;
using UnityEngine;

public class ExpressionCommandTimerRun : ExpressionCommand
{
	private TemplateTimer mTemplateTimer;

	
	public ExpressionCommandTimerRun() {}  

	protected override void OnExecute(System.Collections.Generic.IEnumerable<IParameter> input, IParameter result)
	{
		if(input.Count() != 1)
		{
			Debug.LogError(string.Format("ExpressionCommandTimerRun '{0}' has incorrect parameters", name));
			return;
		}
		
		TimerRun(input.ElementAt(0).ValueAsString);
	}
	
	public void TimerRun(string name)
	{
		if(mTemplateTimer == null)
		{ 
			mTemplateTimer = TemplateRoot.Instance.FindTemplate<TemplateTimer>(name);
		}
		
		if(mTemplateTimer != null)
		{
			mTemplateTimer.Run();
		}
		else
		{
			// name is the parameter here, so the requested timer name is what gets logged.
			Debug.LogError(string.Format("ExpressionCommandTimerRun '{0}' can't find timer.", name));
		}
	}
}
