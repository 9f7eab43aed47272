/*
 * Holds a boolean, integer or float literal read from the current token and returns it unchanged
 * on every execution, ignoring inputs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExpressionBaseConstant : ExpressionBase
{
    IParameter mParameter = new ParameterBase();

    /// <summary>
    /// When expression initializing
    /// </summary>
    protected override void OnParse(Expression.Interpreter interpreter)
    {
        // The checks run in the same order as the base dispatch. The cursor is not advanced here;
        // the parent's loop steps past the literal. Any other kind of token leaves the value
        // unset.
        if (interpreter.IsBoolean())
        {
            mParameter.Value = interpreter.AsBoolean();
        }
        else if (interpreter.IsInteger())
        {
            mParameter.Value = interpreter.AsInteger();
        }
        else if (interpreter.IsFloat())
        {
            mParameter.Value = interpreter.AsFloat();
        }
    }

    /// <summary>
    /// When expression executing
    /// </summary>
    protected override void OnExecute(IEnumerable<IParameter> input, IParameter result)
    {
        result.Value = mParameter.Value;
    }
}
