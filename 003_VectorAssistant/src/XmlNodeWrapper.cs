/*
 * Wraps one non-null XmlNode, rejecting null in the public constructor; the private parameterless
 * constructor throws, so every instance holds a node.
 */
using System;
using System.Xml;
using System.Reflection;

[DefaultMember("Item")]
public sealed class XmlNodeWrapper
{
    public XmlNodeWrapper(XmlNode xmlNode)
    {
        if (xmlNode == null)
            throw new Exception("The parameter 'xmlNode' cannot be null.");

        _xmlNode = xmlNode;
    }

    private XmlNodeWrapper()
    {
        throw new Exception("Parameterless constructors are not supported on this class.");
    }

    private XmlNode _xmlNode = null;
}
