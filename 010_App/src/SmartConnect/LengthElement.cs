/*
 * Reads the Occurrence and Length attributes of one XML node as ValueRange objects, both 0-0 when
 * the node is null.
 */
namespace SmartConnect
{
    using App.Contacts.Sim;
    using ConnectionModel;
    using System.Xml;

    public class LengthElement : XmlElementBase
    {
        // Methods
        public LengthElement(XmlNode xNodeTag) : base(xNodeTag)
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
