/*
 * Loads an XML text asset from Resources into a UTXmlParser, and gives access to its root and to
 * tags found by name.
 */
using UnityEngine;

public class UTConfigurator
{
    UTXmlParser mXmlParser = new UTXmlParser();

    // Public

    public UTConfigurator()
    {
    }

    public UTConfigurator(string fileName)
    {
        Load(fileName);
    }

    public UTXmlParser.Tag Root { get { return mXmlParser.Root; } }

    public void Load(string fileName)
    {
        // fileName is a Resources path, written without a file extension.
        TextAsset textAsset = Resources.Load<TextAsset>(fileName);
        mXmlParser.Load(textAsset.text);
    }

    public UTXmlParser.Tag Find(string tag)
    {
        return mXmlParser.FindTag(tag);
    }
}
