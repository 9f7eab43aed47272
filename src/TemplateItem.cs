/*
 * Adds nothing to TemplateBase; its setup ignores the tag's attributes.
 */
using UnityEngine;

public class TemplateItem : TemplateBase
{
	public TemplateItem() 
	{
	}

    public override void OnSetup(UTXmlParser.Tag tag)
    {
    }
}
