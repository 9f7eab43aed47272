/// <summary>
/// Reads the iOS application id and name from its tag at setup and builds the NativeXiOS settings
/// object that TemplateAdvertiserInitialize passes to NativeXCore.initialization alongside the
/// Android one.
/// </summary>
public class TemplateAdvertiserIos : TemplateBase
{
    public TemplateAdvertiserIos()
    {
    }

    public NativeXiOS NativeXiOS
    {
        get;
        private set;
    }

    public override void OnSetup(UTXmlParser.Tag tag)
    {
        // Missing attributes leave the id at 0 and the name empty.
        int applicationId = 0;
        string applicationName = string.Empty;
        
        UTXmlParser.Attribute attributeApplicationId = tag.FindAttribute("applicationid");
        if (attributeApplicationId != null)
        {
            applicationId = attributeApplicationId.Value.AsInteger().Value;
        }
        
        UTXmlParser.Attribute attributeApplicationName = tag.FindAttribute("applicationname");
        if (attributeApplicationName != null)
        {
            applicationName = attributeApplicationName.Value;
        }

        NativeXiOS = new NativeXiOS(applicationId, applicationName);
    }
}
