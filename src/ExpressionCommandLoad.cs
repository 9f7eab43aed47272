/*
 * With exactly one argument, loads the level of that name additively through
 * Application.LoadLevelAdditive, so objects already in the scene are kept. Other argument counts
 * log an error.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ExpressionCommandLoad : ExpressionCommand
{
    /// <summary>
    /// When expression executing
    /// </summary>
    protected override void OnExecute(IEnumerable<IParameter> input, IParameter result)
    {
        switch (input.Count())
        {
            case 1:
                Load(input.First().ValueAsString);
                break;
			default:
				Debug.LogError(string.Format("ExpressionCommandLoad '{0}' has incorrect parameters", name));
				break;
        }
    }

    public void Load(string levelToLoad)
    {
        Application.LoadLevelAdditive(levelToLoad);
    }
}
