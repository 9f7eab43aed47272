/*
 * With exactly one argument, passes it as an animation name to ExpressionCommandShowDialog's
 * static Hide. Other argument counts log an error.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ExpressionCommandHideDialog : ExpressionCommand
{
    /// <summary>
    /// When expression executing
    /// </summary>
    protected override void OnExecute(IEnumerable<IParameter> input, IParameter result)
    {
        switch (input.Count())
        {
            case 1:
                HideDialog(input.First().ValueAsString);
                break;
			default:
				Debug.LogError(string.Format("ExpressionCommandHideDialog '{0}' has incorrect parameters", name));
				break;
        }
    }

    public void HideDialog(string hideDialogAnimation)
    {
		ExpressionCommandShowDialog.Hide(hideDialogAnimation);
    }
}
