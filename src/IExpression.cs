/// <summary>
/// Compiled expression from a template attribute; Expression.Create builds it.
/// </summary>
public interface IExpression
{
    void Execute();
}
