// Stand-in for the small XML reader: a stream over one element, built on System.Xml.Linq.
using System;
using System.Xml.Linq;

public class XMLInStream
{
    readonly XElement element;

    public XMLInStream(string text) { element = XDocument.Parse(text).Root; }
    XMLInStream(XElement element) { this.element = element; }

    /// <summary>Calls back with a stream over each element of that name, in document order.</summary>
    public XMLInStream List(string tag, Action<XMLInStream> callback)
    {
        foreach (XElement child in element.Descendants(tag)) callback(new XMLInStream(child));
        return this;
    }

    public XMLInStream Attribute(string name, out string value)
    {
        XAttribute attribute = element.Attribute(name);
        value = attribute == null ? null : attribute.Value;
        return this;
    }

    public bool HasAttribute(string name) { return element.Attribute(name) != null; }
}
