/// <summary>
/// A TemplateMenu reachable under the Dialog tag, adding nothing itself.
/// </summary>
public class TemplateDialog : TemplateMenu
{
    public TemplateDialog()
    {
    }
}
