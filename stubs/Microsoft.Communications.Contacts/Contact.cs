// Stands in for Microsoft.Communications.Contacts, the managed library over Windows Contacts
// (the user's Contacts folder of .contact files), which only Windows provides and no package
// registry serves. Only the members that 012_VistaContacts calls are here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace Microsoft.Communications.Contacts
{
    /// <summary>
    /// One contact: a set of nodes, each in a collection ("PhoneNumberCollection/PhoneNumber[2]"),
    /// with labels and named string or binary properties ("PhoneNumberCollection/PhoneNumber[2]/Number").
    /// A property outside any collection ("Notes") has no node. The contact is kept in an XML
    /// file: &lt;contact&gt; with &lt;node name&gt;&lt;label/&gt;&lt;/node&gt;, &lt;property name&gt;text&lt;/property&gt;
    /// and &lt;binary name type&gt;base64&lt;/binary&gt; elements.
    /// </summary>
    public class Contact : IDisposable
    {
        private readonly List<string> nodes = new List<string>();
        private readonly Dictionary<string, List<string>> labels = new Dictionary<string, List<string>>();
        private readonly SortedDictionary<string, string> strings = new SortedDictionary<string, string>(StringComparer.Ordinal);
        private readonly SortedDictionary<string, byte[]> binaries = new SortedDictionary<string, byte[]>(StringComparer.Ordinal);
        private readonly Dictionary<string, string> binaryTypes = new Dictionary<string, string>();
        private string path;

        /// <summary>
        /// A new contact with a new id.
        /// </summary>
        public Contact()
        {
            SetStringProperty(string.Format(PropertyNames.ContactIdValueFormat, 1), Guid.NewGuid().ToString("B"));
        }

        /// <summary>
        /// Loads the contact kept in a file.
        /// </summary>
        public Contact(string fileName)
        {
            path = System.IO.Path.GetFullPath(NativePath(fileName));
            XmlDocument document = new XmlDocument();
            document.Load(path);
            foreach (XmlNode child in document.DocumentElement.ChildNodes)
            {
                XmlElement element = child as XmlElement;
                if (element == null)
                {
                    continue;
                }
                string name = element.GetAttribute("name");
                switch (element.LocalName)
                {
                    case "node":
                        EnsureNode(name);
                        foreach (XmlElement label in element.GetElementsByTagName("label"))
                        {
                            labels[name].Add(label.InnerText);
                        }
                        break;
                    case "property":
                        SetStringProperty(name, element.InnerText);
                        break;
                    case "binary":
                        EnsureNode(NodeOf(name));
                        binaries[name] = Convert.FromBase64String(element.InnerText);
                        binaryTypes[name] = element.GetAttribute("type");
                        break;
                }
            }
        }

        /// <summary>
        /// The contact's id (its first ContactID value).
        /// </summary>
        public string Id
        {
            get { return GetStringProperty(string.Format(PropertyNames.ContactIdValueFormat, 1)) ?? ""; }
        }

        /// <summary>
        /// The file the contact was loaded from or saved to; null before that.
        /// </summary>
        public string Path
        {
            get { return path; }
        }

        public string Notes
        {
            get { return GetStringProperty(PropertyNames.Notes) ?? ""; }
            set { SetStringProperty(PropertyNames.Notes, value); }
        }

        public NameCollection Names
        {
            get { return new NameCollection(this); }
        }

        public PersonCollection People
        {
            get { return new PersonCollection(this); }
        }

        public PositionCollection Positions
        {
            get { return new PositionCollection(this); }
        }

        public DateCollection Dates
        {
            get { return new DateCollection(this); }
        }

        public PhysicalAddressCollection Addresses
        {
            get { return new PhysicalAddressCollection(this); }
        }

        public PhoneNumberCollection PhoneNumbers
        {
            get { return new PhoneNumberCollection(this); }
        }

        public UrlCollection Urls
        {
            get { return new UrlCollection(this); }
        }

        public EmailAddressCollection EmailAddresses
        {
            get { return new EmailAddressCollection(this); }
        }

        public PhotoCollection Photos
        {
            get { return new PhotoCollection(this); }
        }

        /// <summary>
        /// Value of a string property; null when it is not set.
        /// </summary>
        public string GetStringProperty(string propertyName)
        {
            string value;
            return strings.TryGetValue(propertyName, out value) ? value : null;
        }

        /// <summary>
        /// Sets a string property, creating its node. A null value removes it.
        /// </summary>
        public void SetStringProperty(string propertyName, string value)
        {
            if (value == null)
            {
                strings.Remove(propertyName);
                return;
            }
            EnsureNode(NodeOf(propertyName));
            strings[propertyName] = value;
        }

        /// <summary>
        /// Value of a binary property as a new stream, its MIME type appended to type; null when
        /// it is not set.
        /// </summary>
        public Stream GetBinaryProperty(string propertyName, StringBuilder type)
        {
            byte[] value;
            if (!binaries.TryGetValue(propertyName, out value))
            {
                return null;
            }
            if (type != null)
            {
                type.Append(binaryTypes[propertyName]);
            }
            return new MemoryStream(value, false);
        }

        /// <summary>
        /// Sets a binary property to the whole content of a stream, creating its node.
        /// </summary>
        public void SetBinaryProperty(string propertyName, Stream value, string type)
        {
            if (value.CanSeek)
            {
                value.Position = 0;
            }
            MemoryStream copy = new MemoryStream();
            value.CopyTo(copy);
            EnsureNode(NodeOf(propertyName));
            binaries[propertyName] = copy.ToArray();
            binaryTypes[propertyName] = type ?? "";
        }

        /// <summary>
        /// Removes a property, or a node or a whole collection with everything under it.
        /// </summary>
        public void RemoveProperty(string propertyName)
        {
            string prefix = propertyName + "/";
            foreach (string key in new List<string>(strings.Keys))
            {
                if (key == propertyName || key.StartsWith(prefix, StringComparison.Ordinal))
                {
                    strings.Remove(key);
                }
            }
            foreach (string key in new List<string>(binaries.Keys))
            {
                if (key == propertyName || key.StartsWith(prefix, StringComparison.Ordinal))
                {
                    binaries.Remove(key);
                    binaryTypes.Remove(key);
                }
            }
            foreach (string node in new List<string>(nodes))
            {
                if (node == propertyName || node.StartsWith(prefix, StringComparison.Ordinal))
                {
                    nodes.Remove(node);
                    labels.Remove(node);
                }
            }
        }

        /// <summary>
        /// Adds a node to a collection ("PhotoCollection" gets "PhotoCollection/Photo[n]") and
        /// returns its name. Without appendNode the collection's first node is given when it has
        /// one.
        /// </summary>
        public string AddNode(string collectionName, bool appendNode)
        {
            List<string> existing = GetNodes(collectionName);
            if (!appendNode && existing.Count > 0)
            {
                return existing[0];
            }
            int index = existing.Count == 0 ? 1 : IndexOf(existing[existing.Count - 1]) + 1;
            string elementName = collectionName.EndsWith("Collection", StringComparison.Ordinal)
                ? collectionName.Substring(0, collectionName.Length - "Collection".Length) : collectionName;
            string node = string.Format(CultureInfo.InvariantCulture, "{0}/{1}[{2}]", collectionName, elementName, index);
            EnsureNode(node);
            return node;
        }

        /// <summary>
        /// The labels of a node, to read or add to.
        /// </summary>
        public ICollection<string> GetLabelCollection(string nodeName)
        {
            EnsureNode(nodeName);
            return labels[nodeName];
        }

        /// <summary>
        /// Writes the contact to a file (a Windows path is taken as given) and keeps that path.
        /// </summary>
        public void Save(string fileName)
        {
            string fullName = System.IO.Path.GetFullPath(NativePath(fileName));
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            using (XmlWriter writer = XmlWriter.Create(fullName, settings))
            {
                writer.WriteStartElement("contact");
                foreach (string node in nodes)
                {
                    writer.WriteStartElement("node");
                    writer.WriteAttributeString("name", node);
                    foreach (string label in labels[node])
                    {
                        writer.WriteElementString("label", label);
                    }
                    writer.WriteEndElement();
                }
                foreach (KeyValuePair<string, string> property in strings)
                {
                    writer.WriteStartElement("property");
                    writer.WriteAttributeString("name", property.Key);
                    writer.WriteString(property.Value);
                    writer.WriteEndElement();
                }
                foreach (KeyValuePair<string, byte[]> property in binaries)
                {
                    writer.WriteStartElement("binary");
                    writer.WriteAttributeString("name", property.Key);
                    writer.WriteAttributeString("type", binaryTypes[property.Key]);
                    writer.WriteString(Convert.ToBase64String(property.Value));
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
            path = fullName;
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// The nodes of a collection, in index order.
        /// </summary>
        internal List<string> GetNodes(string collectionName)
        {
            string prefix = collectionName + "/";
            List<string> found = new List<string>();
            foreach (string node in nodes)
            {
                if (node.StartsWith(prefix, StringComparison.Ordinal) && node.IndexOf('/', prefix.Length) < 0)
                {
                    found.Add(node);
                }
            }
            found.Sort((a, b) => IndexOf(a).CompareTo(IndexOf(b)));
            return found;
        }

        /// <summary>
        /// The first node of a collection that has every label asked for (any node when none is
        /// asked for); null when there is none.
        /// </summary>
        internal string FindNode(string collectionName, string[] wanted)
        {
            foreach (string node in GetNodes(collectionName))
            {
                bool all = true;
                foreach (string label in wanted)
                {
                    if (!labels[node].Exists(l => string.Equals(l, label, StringComparison.OrdinalIgnoreCase)))
                    {
                        all = false;
                        break;
                    }
                }
                if (all)
                {
                    return node;
                }
            }
            return null;
        }

        private void EnsureNode(string node)
        {
            if (node.Length > 0 && !labels.ContainsKey(node))
            {
                nodes.Add(node);
                labels[node] = new List<string>();
            }
        }

        private static string NodeOf(string propertyName)
        {
            int slash = propertyName.LastIndexOf('/');
            return slash < 0 ? "" : propertyName.Substring(0, slash);
        }

        private static int IndexOf(string node)
        {
            int open = node.LastIndexOf('[');
            return int.Parse(node.Substring(open + 1, node.Length - open - 2), CultureInfo.InvariantCulture);
        }

        private static string NativePath(string fileName)
        {
            return fileName.Replace('\\', System.IO.Path.DirectorySeparatorChar);
        }
    }
}
