/*
 * Ignores its arguments and passes the fixed name "Apply" to the inherited Message method.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExpressionCommandApply : ExpressionCommandMessage
{
    /// <summary>
    /// When expression executing
    /// </summary>
    protected override void OnExecute(IEnumerable<IParameter> input, IParameter result)
    {
        Message("Apply");
    }
}
