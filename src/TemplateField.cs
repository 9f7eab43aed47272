/*
 * Copies every attribute of its tag into a name-to-value dictionary at setup; a repeated name
 * keeps the last value, and Pairs exposes the live dictionary.
 */
using System;
using System.Collections.Generic;

public class TemplateField : TemplateBase
{
    private Dictionary<string, string> mPairs = new Dictionary<string, string>();

	public TemplateField()
	{
	}
	
	public override void OnSetup(UTXmlParser.Tag tag)
	{
		foreach(UTXmlParser.Attribute attribute in tag.Attributes)
		{ 
			mPairs[attribute.Name] = attribute.Value;
		}
	}

    public IDictionary<string, string> Pairs
    {
        get
        {
            return mPairs;
        }
    }
}
