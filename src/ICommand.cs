/// <summary>
/// Action run later by TemplateBase.ExecuteAfter.
/// </summary>
public interface ICommand
{
    void Execute();
}
