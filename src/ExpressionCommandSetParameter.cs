/*
 * Assigns a new value to a parameter found by name under TemplateRoot. The first input names the
 * parameter, and the second is text turned into a typed value by Parameter.Parse.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ExpressionCommandSetParameter : ExpressionCommand
{
    private IParameter mCurrentParameter;

    public ExpressionCommandSetParameter() { }

    protected override void OnExecute(IEnumerable<IParameter> input, IParameter result)
    {
        switch(input.Count())
        {
            case 2:
                SetParamete(input.ElementAt(0).ValueAsString, input.ElementAt(1).ValueAsString);
                break;
            default:
                Debug.LogError(string.Format("ExpressionCommandSetParameter '{0}' has incorrect parameters.", name));
                break;
        }
    }

    public void SetParamete(string parameterName, string parameterValue)
    {
        // The target is cached once found, so later calls write to that same parameter whatever
        // name they pass.
        if(mCurrentParameter == null)
            mCurrentParameter = TemplateRoot.Instance.FindTemplate<IParameter>(parameterName);
        if(mCurrentParameter != null)
            mCurrentParameter.Value = Parameter.Parse(parameterValue);
        else
            Debug.LogError(string.Format("ExpressionCommandSetParameter '{0}' can't find parameter: {1}", name, parameterName));
    }
}
