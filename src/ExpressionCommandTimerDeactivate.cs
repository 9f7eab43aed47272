/*
 * Switches off one named activity on a timer template when given exactly two arguments: timer
 * name, then activity name. The timer is looked up once and cached in mTemplateTimer, so later
 * runs act on it whatever timer name they pass.
 */
using System;
using System.Linq;
using UnityEngine;

public class ExpressionCommandTimerDeactivate : ExpressionCommand
{
	private TemplateTimer mTemplateTimer;

	public ExpressionCommandTimerDeactivate() {}  

	protected override void OnExecute(System.Collections.Generic.IEnumerable<IParameter> input, IParameter result)
	{
		if(input.Count() != 2)
		{
			Debug.LogError(string.Format("ExpressionCommandTimerDeactivate '{0}' has incorrect parameters", name));
			return;
		}

		TimerDeactivate(input.ElementAt(0).ValueAsString, input.ElementAt(1).ValueAsString);
	}

	public void TimerDeactivate(string name, string activityName)
	{
		if(mTemplateTimer == null)
		{ 
			mTemplateTimer = TemplateRoot.Instance.FindTemplate<TemplateTimer>(name);
		}
		
		if(mTemplateTimer != null)
		{
			mTemplateTimer.SetActivity(activityName, false);
		}
		else
		{
			// Here name is the method parameter, so the message shows the requested timer name
			// rather than the command's own.
			Debug.LogError(string.Format("ExpressionCommandTimerDeactivate '{0}' can't find timer.", name));
		}
	}
}
