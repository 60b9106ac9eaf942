/*
 * Reads name-field limits from one XML node. Occurrence comes from the node itself, and each name
 * part's Length range comes from a child named FAMILY, GIVEN, OTHER, PREFIX or SUFFIX.
 */
namespace CiscoVpn
{
    using App.Contacts.Sim;
    using ConnectionModel;
    using System.Xml;

    public class PersonNameElement : XmlElementBase
    {
        // Methods
        public PersonNameElement(XmlNode xNodeTag) : base(xNodeTag)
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
        public ValueRange FamilyLength
        {
            get
            {
                // With a node present, a missing child throws XPathException; with no node at all,
                // every part length is 0-0.
                return GetSubNodeRange("FAMILY", "Length");
            }
        }
        public ValueRange GivenLength
        {
            get
            {
                return GetSubNodeRange("GIVEN", "Length");
            }
        }
        public ValueRange OtherLength
        {
            get
            {
                return GetSubNodeRange("OTHER", "Length");
            }
        }
        public ValueRange PrefixLength
        {
            get
            {
                return GetSubNodeRange("PREFIX", "Length");
            }
        }
        public ValueRange SuffixLength
        {
            get
            {
                return GetSubNodeRange("SUFFIX", "Length");
            }
        }
    }
}
