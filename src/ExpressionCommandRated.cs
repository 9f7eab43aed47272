/// <summary>
/// Ignores its inputs and marks the TemplateRate found from the owning template as rated, doing
/// nothing when there is none.
/// </summary>
public class ExpressionCommandRated : ExpressionCommandMessage
{
    public ExpressionCommandRated() { }

    protected override void OnExecute(System.Collections.Generic.IEnumerable<IParameter> input, IParameter result)
    {
        TemplateRate templateRate = Owner.FindTemplate<TemplateRate>();
        if(templateRate != null)
            templateRate.IsRated = true;
    }
}
