/*
 * Builds a NativeXAndroid from the template's XML tag, reading the applicationid and publishername
 * attributes and falling back to 0 and an empty string when either attribute is absent.
 */
using System;
using System.Security.Cryptography;
using UnityEngine;

public class TemplateAdvertiserAndroid : TemplateBase
{
	public NativeXAndroid	NativeXAndroid { get; private set; }
	
	public override void OnSetup(UTXmlParser.Tag tag)
	{
		int					applicationid	= 0;
		string				publisherName	= string.Empty;
		UTXmlParser.Attribute attribute;

		attribute = tag.FindAttribute("applicationid");
		if(attribute != null)
		{
			applicationid = attribute.Value.AsInteger().Value;
		}
		attribute = tag.FindAttribute("publishername");
		if(attribute != null)
		{
			publisherName = attribute.Value;
		}
		
		NativeXAndroid = new NativeXAndroid(applicationid, publisherName);
	}
}
