using UnityEngine;

/// <summary>
/// TemplateRoot - contains all children templates and controls the life cicle of the templates.
/// </summary>
public class TemplateRoot : TemplateBase
{
    /// <summary>
    /// Templates configuration
    /// </summary>
    public TextAsset Configuration;

	/// <summary>
	/// Root template instance
	/// </summary>
	private static TemplateBase mIntance;

	public TemplateRoot()
	{
	}

	private void Start()
	{
		// The instance is published before building so that children's OnSetup can call
		// TemplateRoot.Instance.FindTemplate.
		mIntance = this;
		
        // load templates
        var parser = new UTXmlParser();
        parser.Load(Configuration.text);
        // Order matters: every template is built before any is set up, and all are set up before
        // any is started, so lookups during setup find their targets.
        BuildChildren(parser.Root);
		
		// setup templates
		SetupChildren();

		// start templates
        StartChildren();
	}

	/// <summary>
	/// Gets the instance
	/// </summary>
	public static TemplateBase Instance
	{
		get
		{
			return mIntance;
		}
	}
}
