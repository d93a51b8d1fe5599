using System.Globalization;
using System.IO;
using System.Xml;

namespace VECTOR
{
    /// <summary>
    /// Settings file as nested XML elements: Settings["a"]["b"].Value reads or writes the text of
    /// element a/b under the root, creating the elements on first use. Loading a missing file throws
    /// unless create is true, in which case an empty document is started.
    /// </summary>
    public class Xmlconfig
    {
        private readonly XmlDocument doc = new XmlDocument();

        public ConfigSetting Settings { get; }

        public Xmlconfig(string path, bool create)
        {
            if (!create || File.Exists(path))
                doc.Load(path);
            else
                doc.AppendChild(doc.CreateElement("Settings"));
            Settings = new ConfigSetting(doc.DocumentElement);
        }

        public void Save(string path)
        {
            doc.Save(path);
        }

        /// <summary>
        /// Tells whether the document holds a node at the given XPath (e.g. "//VNA//TRACE").
        /// </summary>
        public bool ExistNode(string xpath)
        {
            return doc.SelectSingleNode(xpath) != null;
        }
    }

    /// <summary>
    /// One element of an Xmlconfig. The typed values parse the element's text; an empty or missing
    /// entry reads as 0 or false (a settings file written before a key existed still loads).
    /// </summary>
    public class ConfigSetting
    {
        private readonly XmlElement node;

        public ConfigSetting(XmlElement node)
        {
            this.node = node;
        }

        public ConfigSetting this[string name]
        {
            get
            {
                XmlElement child = node[name] ?? (XmlElement)node.AppendChild(node.OwnerDocument.CreateElement(name));
                return new ConfigSetting(child);
            }
        }

        public string Value
        {
            get { return node.InnerText; }
            set { node.InnerText = value; }
        }

        public int intValue
        {
            get { return Value.Length == 0 ? 0 : int.Parse(Value, CultureInfo.InvariantCulture); }
            set { Value = value.ToString(CultureInfo.InvariantCulture); }
        }

        public bool boolValue
        {
            get { return Value.Length != 0 && bool.Parse(Value); }
            set { Value = value.ToString(); }
        }

        public float floatValue
        {
            get { return Value.Length == 0 ? 0 : float.Parse(Value, CultureInfo.InvariantCulture); }
            set { Value = value.ToString("R", CultureInfo.InvariantCulture); }
        }
    }
}
