/*
 * Describes an address field through one XML node. Occurrence, SumLength and the Type attribute
 * come from the node itself, while each address part's Length range is read from a named child
 * node. AddressList builds one AddressElement per node of an XmlNodeList, in list order.
 */
namespace App.Contacts.Phone
{
    using App.Contacts.Sim;
    using ConnectionModel;
    using System;
    using System.Collections.Generic;
    using System.Xml;

    public class AddressElement : XmlElementBase
    {
        // Methods
        public AddressElement(XmlNode xNodeTag) :
            base(xNodeTag)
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
                // Gives an empty string when the element wraps a null node.
                return GetAttributeValue("Type");
            }
        }
        public ValueRange SumLength
        {
            get
            {
                return GetValueRange("SumLength");
            }
        }
        public ValueRange PostOfficeBox_Length
        {
            get
            {
                // When the node exists but has no POBOX child, GetSubNodeRange throws
                // XPathException; when the node itself is null, the range is 0-0. The other part
                // lengths below behave the same way.
                return GetSubNodeRange("POBOX", "Length");
            }
        }

        public ValueRange ExtendedAddress_Length
        {
            get
            {
                return GetSubNodeRange("EXTADD", "Length");
            }
        }

        public ValueRange StreetAddress_Length
        {
            get
            {
                return GetSubNodeRange("STREET", "Length");
            }
        }

        public ValueRange Locality_Length
        {
            get
            {
                return GetSubNodeRange("LOCALITY", "Length");
            }
        }

        public ValueRange Region_Length
        {
            get
            {
                return GetSubNodeRange("REGION", "Length");
            }
        }

        public ValueRange PostalCode_Length
        {
            get
            {
                return GetSubNodeRange("PCODE", "Length");
            }
        }

        public ValueRange Country_Length
        {
            get
            {
                return GetSubNodeRange("COUNTRY", "Length");
            }
        }
    }

    public class AddressList : List<AddressElement>
    {
        // Methods
        public AddressList(XmlNodeList xNodeList)
        {
            foreach (XmlNode xml in xNodeList)
            {
                base.Add(new AddressElement(xml));
            }
        }
    }
}
