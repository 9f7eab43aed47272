/*
 * Reads the required productid from its stored Tag at setup, logging an error when it is missing
 * or empty, and keeps a copy with only letters and digits.
 */
using UnityEngine;
using System.Text;
using System;

public class TemplateIdentity : TemplateBase
{
    public TemplateIdentity()
    {
    }
	
	public override void OnSetup(UTXmlParser.Tag tag)
	{
		UTXmlParser.Attribute attrProductId = Tag.FindAttribute("productid");
		if (attrProductId != null)
		{
			ProductId = attrProductId.Value;
			
            // When the value is empty, ProductIdNormalized stays null rather than empty.
            if (string.IsNullOrEmpty(ProductId))
            {
                Debug.LogError("TemplateIdentity - please specify correct parameter: productid");
            }
            else
            {
                ProductIdNormalized = NormalizeString(ProductId);
            }
		}
		else
		{
            Debug.LogError("TemplateIdentity - parameter reqired: productid");
		}
	}

    public string ProductId
    {
        get;
        private set;
    }

	public string ProductIdNormalized
    {
        get;
        private set;
    }

    /// <summary>
    /// Drops every character that is not a letter or digit, so "com.my-game_2" becomes
    /// "commygame2"; null or empty input gives an empty string.
    /// </summary>
    private string NormalizeString(string source)
    {
        if (!string.IsNullOrEmpty(source))
        {
            StringBuilder builder = new StringBuilder();
            foreach (char character in source)
            {
                if (char.IsLetterOrDigit(character))
                {
                    builder.Append(character);
                }
            }

            return builder.ToString();
        }

        return string.Empty;
    }
}
