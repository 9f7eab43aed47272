using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Reads XML text into a tree of tags. Only elements and attributes are kept, both in document
/// order; text, comments and the declaration are skipped. Root is the document element.
/// </summary>
public class UTXmlParser
{
    public class Attribute
    {
        public Attribute(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }
        public string Value { get; private set; }
    }

    public class Tag
    {
        public Tag(string name)
        {
            Name = name;
            Children = new List<Tag>();
            Attributes = new List<Attribute>();
        }

        public string Name { get; private set; }
        public List<Tag> Children { get; private set; }
        public List<Attribute> Attributes { get; private set; }

        /// <summary>
        /// First attribute with this name, or null.
        /// </summary>
        public Attribute FindAttribute(string name)
        {
            return Attributes.Find(a => a.Name == name);
        }
    }

    public UTXmlParser()
    {
    }

    public Tag Root { get; private set; }

    public void Load(string xmlText)
    {
        XmlDocument document = new XmlDocument();
        document.LoadXml(xmlText);
        Root = Read(document.DocumentElement);
    }

    /// <summary>
    /// First tag with this name, depth-first from Root, or null.
    /// </summary>
    public Tag FindTag(string name)
    {
        return Find(Root, name);
    }

    // Private

    Tag Read(XmlElement element)
    {
        Tag tag = new Tag(element.LocalName);
        foreach (XmlAttribute attribute in element.Attributes)
        {
            tag.Attributes.Add(new Attribute(attribute.Name, attribute.Value));
        }
        foreach (XmlNode node in element.ChildNodes)
        {
            if (node is XmlElement)
            {
                tag.Children.Add(Read((XmlElement)node));
            }
        }
        return tag;
    }

    Tag Find(Tag tag, string name)
    {
        if (tag == null || tag.Name == name)
            return tag;

        foreach (Tag child in tag.Children)
        {
            Tag found = Find(child, name);
            if (found != null)
                return found;
        }
        return null;
    }
}
