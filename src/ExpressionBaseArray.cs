using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Class of '[p1,p2...]' expression.
/// </summary>
public class ExpressionBaseArray : ExpressionBase
{
    /// <summary>
    /// When expression initializing
    /// </summary>
    protected override void OnParse(Expression.Interpreter interpreter)
    {
        // Steps past the opening bracket so the base loop starts on the first element.
        if (interpreter.IsArrayEnter())
        {
            interpreter.MoveNext();
        }
        base.OnParse(interpreter);
    }

    /// <summary>
    /// When expression executing
    /// </summary>
    protected override void OnExecute(IEnumerable<IParameter> input, IParameter result)
    {
        // Only the first element is the array's value; "[1,2]" yields 1.
        if (input.Any())
        {
            result.Value = input.First().Value;
        }
        else
        {
            // Unlike the base node, an empty array clears its result to null.
            result.Value = null;
        }
    }
}
