/// <summary>
/// A tree node adding nothing to TemplateBase beyond holding child templates.
/// </summary>
public class TemplateGroup : TemplateBase
{
    public TemplateGroup()
    {
    }
}
