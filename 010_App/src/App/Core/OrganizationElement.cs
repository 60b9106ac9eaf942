/*
 * Reads organization-field limits from one XML node. Occurrence and SumLength come from the node's
 * own attributes, and the name, unit and other parts each take the Length attribute of a child
 * node.
 */
namespace App.Core
{
    using App.Contacts.Sim;
    using ConnectionModel;
    using System.Xml;

    public class OrganizationElement : XmlElementBase
    {
        // Methods
        public OrganizationElement(XmlNode xNodeTag)
            : base(xNodeTag)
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
        public ValueRange SumLength
        {
            get
            {
                return GetValueRange("SumLength");
            }
        }
        public ValueRange NameLength
        {
            get
            {
                // A missing ORGNAME child throws XPathException when the node exists; a null node
                // gives 0-0.
                return GetSubNodeRange("ORGNAME", "Length");
            }
        }
        public ValueRange UnitLength
        {
            get
            {
                return GetSubNodeRange("ORGUNIT", "Length");
            }
        }
        public ValueRange OtherLength
        {
            get
            {
                return GetSubNodeRange("ORGOTHER", "Length");
            }
        }
    }
}
