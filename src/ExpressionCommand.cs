/*
 * Base for command expressions. Parsing steps past the command token and an optional opening
 * bracket. A delimiter right after them means there are no arguments; otherwise the arguments
 * become children.
 */
using UnityEngine;

public class ExpressionCommand : ExpressionBase
{
    /// <summary>
    /// When expression initializing
    /// </summary>
    protected override void OnParse(Expression.Interpreter interpreter)
    {
        interpreter.MoveNext();
        if (interpreter.IsArrayEnter())
        {
            interpreter.MoveNext();
        }
        if (interpreter.IsDelimiter())
        {
            return;
        }
        base.OnParse(interpreter);
    }
}
