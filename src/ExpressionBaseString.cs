/*
 * Turns a run of tokens into a format string. Each bracketed array in the run becomes a numbered
 * placeholder and is parsed as a child. At execution, the placeholders are filled with the
 * children's values.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Class of 'c1 c2 {ca} cd' expression.
/// </summary>
public class ExpressionBaseString : ExpressionBase
{
    /// <summary>
    /// When expression initializing
    /// </summary>
    protected override void OnParse(Expression.Interpreter interpreter)
    {
        StringBuilder result = new StringBuilder();
        // Quoted form: the opening string token is skipped, and text runs until the next string
        // token. That token is left under the cursor, so the parent's MoveNext consumes it.
        if (interpreter.IsString())
        {
            interpreter.MoveNext();
            do
            {
                if (interpreter.IsArrayEnter())
                {
                    // Count is read before the child is added, so it equals the new child's index:
                    // the second array becomes {1}.
                    result.Append("{" + Children.Count().ToString() + "}");
                    AddExpression(interpreter, interpreter.CreateArray());
                    continue;
                }
                if (interpreter.IsArrayExit())
                {
                    // Steps back, so the parent's MoveNext lands on the bracket again and the
                    // enclosing array sees its own end.
                    interpreter.MovePrev();
                    break;
                }
                if (interpreter.IsString())
                {
                    break;
                }
                result.Append(interpreter.Current);
            }
            while (interpreter.MoveNext());
            mString = result.ToString();
        }
        else
        {
            // The unquoted form also stops at a delimiter, stepping back the same way so the
            // parent handles the delimiter.
            do
            {
                if (interpreter.IsArrayEnter())
                {
                    result.Append("{" + Children.Count().ToString() + "}");
                    AddExpression(interpreter, interpreter.CreateArray());
                    continue;
                }
                if (interpreter.IsArrayExit())
                {
                    interpreter.MovePrev();
                    break;
                }
                if (interpreter.IsDelimiter())
                {
                    interpreter.MovePrev();
                    break;
                }
                if (interpreter.IsString())
                {
                    break;
                }
                result.Append(interpreter.Current);
            }
            while (interpreter.MoveNext());
            mString = result.ToString();
        }
    }

    /// <summary>
    /// When expression executing
    /// </summary>
    protected override void OnExecute(IEnumerable<IParameter> input, IParameter result)
    {
        if (!string.IsNullOrEmpty(mString))
        {
            // Example: mString "Score: {0}" with one child whose value is 42 yields "Score: 42". A
            // null or empty template leaves the result unchanged.
            result.Value = input.Any() ?
                string.Format(mString, input.Select(i => i.Value).ToArray()) :
                mString;
        }
    }

    public override string ToString()
    {
        // Reads each child's Result, so building this text executes the children.
        return string.Format("{0}({1})", GetType().Name, string.Format(mString, Children.Select(c => c.Result == null ? string.Empty : c.Result.Value == null ? string.Empty : c.Result.Value.ToString()).ToArray()));
    }

	string mString;
}
