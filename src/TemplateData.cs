/*
 * Adds nothing to TemplateBase; its setup ignores the tag's attributes.
 */
using UnityEngine;

public class TemplateData : TemplateBase
{
	public TemplateData() 
	{
	}

	public override void OnSetup(UTXmlParser.Tag tag)
	{	
	}
}
