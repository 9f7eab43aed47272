using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Class of '$p' or '$p[a]' expression.
/// </summary>
public class ExpressionBaseParameter : ExpressionBase
{
    IParameter mParameter;

    /// <summary>
    /// When expression initializing
    /// </summary>
    protected override void OnParse(Expression.Interpreter interpreter)
    {
        // The parameter is bound once at parse time, and each execution reads its current value.
        mParameter = interpreter.AsParameter();
    }

    /// <summary>
    /// When expression executing
    /// </summary>
    protected override void OnExecute(IEnumerable<IParameter> input, IParameter result)
    {
        // The value is read fresh on every execution, so changes to the parameter show through.
        result.Value = mParameter.Value;
    }

    public override string ToString()
    {
        // Shows the bound parameter's current value rather than the last result.
        return string.Format("{0}({1})", GetType().Name, mParameter.Value ?? string.Empty);
    }
}
