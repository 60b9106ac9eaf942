/*
 * TlvList reads the Occurrence, Type and Length attributes of one XML node, giving 0-0 ranges and
 * an empty Type when the node is null. TypedElementList wraps each node of an XmlNodeList in a
 * TlvList, in order.
 */
namespace CiscoVpn
{
    using App.Contacts.Sim;
    using ConnectionModel;
    using System;
    using System.Collections.Generic;
    using System.Xml;

    public class TlvList : XmlElementBase
    {
        // Methods
        public TlvList(XmlNode xNodeTag) : base(xNodeTag)
        {
        }

        // Properties
        public ValueRange Occurrence
        {
            get
            {
                return GetValueRange("Occurrence");
            }
        }
        public string Type
        {
            get
            {
                return GetAttributeValue("Type");
            }
        }
        public ValueRange Length
        {
            get
            {
                return GetValueRange("Length");
            }
        }
    }

    public class TypedElementList : List<TlvList>
    {
        // Methods
        public TypedElementList(XmlNodeList xNodeList)
        {
            foreach (XmlNode xml in xNodeList)
            {
                base.Add(new TlvList(xml));
            }
        }
    }
}
