/*
 * Reads the Occurrence and Length attributes of one XML node as ValueRange objects; both become
 * 0-0 when the element wraps a null node.
 */
namespace App.Storage
{
    using App.Contacts.Sim;
    using ConnectionModel;
    using System.Xml;

    public class SizedElement : XmlElementBase
    {
        // Methods
        public SizedElement(XmlNode xNodeTag)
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
