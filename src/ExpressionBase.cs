/*
 * Parses expression text into a tree of expression components and evaluates that tree on demand. A
 * root is built with the text form of Initialize, which creates the interpreter. Every node below
 * it shares that one interpreter cursor, and each subclass's OnParse consumes its own tokens and
 * creates children through AddExpression. Reading Result runs Execute, which reads each child's
 * Result in order and hands those results to OnExecute, which writes into this node's reused
 * result parameter.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public class ExpressionBase : MonoBehaviour, IExpression
{
    /// <summary>
    /// Reused on every execution. Subclasses write into it rather than return a new value, so if
    /// OnExecute makes no write, the previous value stays visible.
    /// </summary>
    IParameter mResult = new ParameterBase("Result");
    List<ExpressionBase> mChildren = new List<ExpressionBase>();

    protected List<ExpressionBase> Children
    {
        get { return mChildren; }
    }

    protected TemplateBase Owner
    {
        get; 
        set;
    }

    protected ExpressionBase Parent
    {
        get;
        set;
    }

    public void Initialize(TemplateBase owner, string expression)
    {
        Owner = owner;
        Parent = null;
        this.OnParse(new Expression.Interpreter(owner, expression));
    }

    /// <summary>
    /// Used for children. The shared interpreter lets parsing resume where the parent's cursor
    /// stands, and the child leaves the cursor on the last token it examined.
    /// </summary>
    public void Initialize(TemplateBase owner, ExpressionBase parent, Expression.Interpreter interpreter)
    {
        Owner = owner;
        Parent = parent;
        this.OnParse(interpreter);
    }

    public void Execute()
    {
        OnExecute(Children.Select(c => c.Result).ToArray(), mResult);
    }

    public IParameter Result
    {
        get
        {
            // Every read re-executes the whole subtree, so reading Result twice runs any command
            // in it twice.
            Execute();
            return mResult;
        }
    }

    public override string ToString()
    {
        // Each child's last result is shown without executing it, so logging a tree runs no commands.
        return string.Format("{0}({1})", GetType().Name, Children.Select(c => c.Parameter == null ? string.Empty : c.Parameter.Value == null ? string.Empty : c.Parameter.Value.ToString()).Join(","));
    }

    public void Log()
    {
        StringBuilder result = new StringBuilder();
        Log(result);
        Debug.Log(result.ToString());
    }

    /// <summary>
    /// When expression initializing
    /// </summary>
    protected virtual void OnParse(Expression.Interpreter interpreter)
    {
        // This is a do-while, so the current token, the one that made the parent create this node,
        // is examined before advancing. Each continue still falls through to MoveNext.
        do
        {
            if (interpreter.IsEmpty())
            {
                continue;
            }
            if (interpreter.IsArrayEnter())
            {
                AddExpression(interpreter, interpreter.CreateArray());
                continue;
            }
            if (interpreter.IsDelimiter())
            {
                continue;
            }
            if (interpreter.IsArrayExit())
            {
                // Stops on the closing bracket without moving past it; the parent's MoveNext then
                // steps over it.
                break;
            }
            if (interpreter.IsBoolean())
			{
				AddExpression(interpreter, interpreter.CreateBoolean());
				continue;
			}
			if (interpreter.IsInteger())
			{
				AddExpression(interpreter, interpreter.CreateInteger());
				continue;
			}
			if (interpreter.IsFloat())
			{
				AddExpression(interpreter, interpreter.CreateFloat());
				continue;
			}
			if (interpreter.IsString())
			{
				AddExpression(interpreter, interpreter.CreateString());
				continue;
			}
			if (interpreter.IsParameter())
			{
				AddExpression(interpreter, interpreter.CreateParameter());
				continue;
			}
			if (interpreter.IsCommand())
			{
				AddExpression(interpreter, interpreter.CreateCommand());
				continue;
			}
            if (interpreter.IsOperator())
            {
                continue;
            }
            // Any token that none of the checks above claims is parsed as a string expression.
            AddExpression(interpreter, interpreter.CreateString());
        }
        while (interpreter.MoveNext());
    }

    /// <summary>
    /// When expression executing
    /// </summary>
    protected virtual void OnExecute(IEnumerable<IParameter> input, IParameter result)
    {
        // With no children, the result keeps whatever value it last held.
        if (input.Any())
        {
            result.Value = input.First().Value;
        }
    }

    protected void AddExpression(Expression.Interpreter interpreter)
    {
        AddExpression(interpreter, gameObject.AddComponent<ExpressionBase>());
    }

    protected void AddExpression(Expression.Interpreter interpreter, ExpressionBase expression)
    {
        // Children keep parse order, which is also the order their results reach OnExecute.
        Children.Add(expression);
        expression.Initialize(Owner, this, interpreter);
    }

    IParameter Parameter
    {
        get { return mResult; }
    }

    void Log(StringBuilder result, int level = 0)
    {
        // Indents by two spaces per depth, so a node at level 2 gets 4 spaces.
        result.AppendLine(new string(' ', level << 1) + ToString());
        foreach (ExpressionBase e in Children)
        {
            e.Log(result, level + 1);
        }
    }
}
