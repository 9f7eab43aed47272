/*
 * Evaluates one arithmetic assignment given as text, such as "x++", "x += 2" or "a = b * c",
 * against template parameters. OnExecute passes the single input string to Math. On the first run
 * Parse splits that text, resolves each side through GetParameter and stores one of Add, Sub, Mul
 * or Div as the operation. Later runs reuse the cached operands and operation. Arithmetic is done
 * in double and written back in the target's own float or integer type.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class ExpressionCommandMath : ExpressionCommand
{
    private delegate void OperationDelegate(IParameter result, IParameter operandA, IParameter operandB);

    private IParameter mResult;
    private IParameter mOperandA;
    private IParameter mOperandB;
    private OperationDelegate mOperation;

    ///////////////////////////////////////////////////////////////////////////////
    // Unity Function
    ///////////////////////////////////////////////////////////////////////////////

    public ExpressionCommandMath() { }

    protected override void OnExecute(IEnumerable<IParameter> input, IParameter result)
    {
        switch(input.Count())
        {
            case 1:
                Math(input.FirstOrDefault().ValueAsString);
                break;
            default: 
                Debug.LogErrorFormat("ExpressionCommandMath - '{0}' has incorrect parameters", name);
                break;
        }
    }

    ///////////////////////////////////////////////////////////////////////////////
    // Private Function
    ///////////////////////////////////////////////////////////////////////////////

    public void Math(string expression)
    {
        // Parsing happens only while no operation is stored. Once it is set, the expression
        // argument is not read again, so a different string on a later call still runs the first
        // one.
        if(mOperation == null)
            Parse(expression);
        if(mOperation != null)
            mOperation(mResult, mOperandA, mOperandB);
        else
            Debug.LogErrorFormat("ExpressionCommandMath - '{0}' expression contains errors: {1}", name, expression);
    }

    /// <summary>
    /// Branches go from longest operator to shortest so "x += 1" is not split on "+" or "=" alone.
    /// Any exception, such as too few parts for the three-part form, is swallowed and leaves
    /// mOperation null, which Math then reports.
    /// </summary>
    private void Parse(string expression)
    {
        try
        {
            if(expression.Contains(new string[] { "++", "--" }))
            {
                string[] infix = expression.Split(new string[] { "++", "--" }, StringSplitOptions.RemoveEmptyEntries).ToArray();

                // "x++" splits to ["x"], so the one name is both the target and the left operand,
                // and the literal 1 is the right operand: x = x + 1.
                mResult = GetParameter(infix.FirstOrDefault());
                mOperandA = GetParameter(infix.FirstOrDefault());
                mOperandB = GetParameter("1");

                if(expression.Contains("++"))
                    mOperation += Add;
                else if(expression.Contains("--"))
                    mOperation += Sub;
            }
            else if(expression.Contains(new string[] { "+=", "-=", "*=", "/=" }))
            {
                string[] infix = expression.Split(new string[] { "+=", "-=", "*=", "/=" }, StringSplitOptions.RemoveEmptyEntries).ToArray();

                mResult = GetParameter(infix.FirstOrDefault());
                mOperandA = GetParameter(infix.FirstOrDefault());
                mOperandB = GetParameter(infix.LastOrDefault());

                if(expression.Contains("+="))
                    mOperation += Add;
                else if(expression.Contains("-="))
                    mOperation += Sub;
                else if(expression.Contains("*="))
                    mOperation += Mul;
                else if(expression.Contains("/="))
                    mOperation += Div;
            }
            else if(expression.Contains(new string[] { "+", "-", "*", "/", "=" }))
            {
                // "a = b + c" splits to ["a ", " b ", " c"]: index 0 is the target and 1 and 2 are
                // the operands. The operator is the first of "+", "-", "*", "/" found in the text,
                // checked in that order.
                string[] infix = expression.Split(new string[] { "+", "-", "*", "/", "=" }, StringSplitOptions.RemoveEmptyEntries).ToArray();

                mResult = GetParameter(infix[0]);
                mOperandA = GetParameter(infix[1]);
                mOperandB = GetParameter(infix[2]);

                if(expression.Contains("+"))
                    mOperation += Add;
                else if(expression.Contains("-"))
                    mOperation += Sub;
                else if(expression.Contains("*"))
                    mOperation += Mul;
                else if(expression.Contains("/"))
                    mOperation += Div;
            }
        }
        catch
        {
        }
    }

    private void Add(IParameter result, IParameter operandA, IParameter operandB)
    {
        SetValue(result, GetValue(operandA) + GetValue(operandB));
    }

    private void Sub(IParameter result, IParameter operandA, IParameter operandB)
    {
        SetValue(result, GetValue(operandA) - GetValue(operandB));
    }

    private void Mul(IParameter result, IParameter operandA, IParameter operandB)
    {
        SetValue(result, GetValue(operandA) * GetValue(operandB));
    }

    private void Div(IParameter result, IParameter operandA, IParameter operandB)
    {
        SetValue(result, GetValue(operandA) / GetValue(operandB));
    }

    private double GetValue(IParameter parameter)
    {
        double value = 0;
        if(parameter.IsFloat)
            value = parameter.ValueAsFloat;
        else if(parameter.IsInteger)
            value = parameter.ValueAsInteger;
        return value;
    }

    /// <summary>
    /// The target keeps its type: an integer holding 7 divided by 2 stores 3 after truncation. A
    /// target that is neither float nor integer is left unchanged.
    /// </summary>
    private void SetValue(IParameter parameter, double value)
    {
        if(parameter.IsFloat)
            parameter.Value = (float)value;
        else if(parameter.IsInteger)
            parameter.Value = (int)value;
    }

    /// <summary>
    /// Text is tried first as a parameter reference, then as a float literal, then as an integer
    /// literal wrapped in an unnamed ParameterBase. Anything else yields null.
    /// </summary>
    private IParameter GetParameter(string value)
    {
        Expression.Interpreter interpreter = new Expression.Interpreter(Owner, value);

        IParameter parameter = null;
        if(interpreter.IsParameter()) parameter = interpreter.AsParameter();
        else if(interpreter.IsFloat()) parameter = new ParameterBase(string.Empty, interpreter.AsFloat());
        else if(interpreter.IsInteger()) parameter = new ParameterBase(string.Empty, interpreter.AsInteger());

        return parameter;
    }
}
