/// <summary>
/// Configures GoogleAnalytics from the tag's account attribute during setup and forwards Log calls
/// to it as events; without an account, Settings is never called.
/// </summary>
public class TemplateAnalytics : TemplateBase
{
    public TemplateAnalytics()
    {
    }

    public override void OnSetup(UTXmlParser.Tag tag)
    {
        UTXmlParser.Attribute attrAccount = tag.FindAttribute("account");
        if (attrAccount != null)
        {
            GoogleAnalytics.Settings(attrAccount.Value, "https://studio.example", string.Empty, string.Empty);
        }
    }

    public void Log(string category, string action, int value = 0)
    {
        GoogleAnalytics.LogEvent(category, action, value);
    }
}
