/*
 * Reads the Occurrence and Length attributes of one XML node as ValueRange objects; both are 0-0
 * when the node is null.
 */
namespace CountedFields
{
    using App.Contacts.Sim;
    using ConnectionModel;
    using System.Xml;

    public class CountedElement : XmlElementBase
    {
        // Methods
        public CountedElement(XmlNode xNodeTag)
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
        public ValueRange Length
        {
            get
            {
                return GetValueRange("Length");
            }
        }
    }
}
